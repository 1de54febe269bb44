/*
 * Activates the effect object at the result board's rank, after passing that rank through
 * RetroUtil.CheckInt with 0 and the last index.
 */
using UnityEngine;

public class EffectStageRank : MonoBehaviour
{
	public GameObject[] objEffects;

	public void ShowCurrentRank()
	{
		int curRank = ResultBoard.Instance.GetCalculateRankToAddress();

		curRank = RetroUtil.CheckInt(0, objEffects.Length - 1, curRank);
		objEffects[curRank].SetActive(true);
	}
}
