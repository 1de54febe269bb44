using UnityEngine;

/// <summary>
/// Empty holder that Init creates when no instance is assigned.
/// </summary>
[System.Serializable]
public class PlayRewardProductionRenderer
{
	// 렌더링 인터페이스
}
