using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What PlayRewardInfo and the touch process ask of the play-reward production.
/// </summary>
public interface PlayRewardProductionDelegate
{
	AudioClip GetPigClip();
	void OpenWindow(List<L_BonusBoxRewardData> datas);
	void SetPlayTime(int __time);
	void Touched();
}
