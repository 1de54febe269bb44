using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ranking list: AddItem puts one row (a copy of the row template) under the content, one row height
/// below the last, with its rank, nickname and score texts filled in.
/// </summary>
public class RankScrollController : MonoBehaviour
{
	public RankItemTemplate prefabItem;
	public Transform content;
	public float rowHeight = 100f;

	public List<RankItemTemplate> items = new List<RankItemTemplate>();

	public RankItemTemplate AddItem(string nickname, long score)
	{
		RankItemTemplate item = Instantiate(prefabItem) as RankItemTemplate;
		item.gameObject.SetActive(true);
		item.transform.parent = content != null ? content : transform;
		item.transform.localPosition = new Vector3(0f, -rowHeight * items.Count, 0f);
		items.Add(item);

		if (item.rankText != null)
			item.rankText.text = items.Count.ToString();
		if (item.nicknameText != null)
			item.nicknameText.text = nickname;
		if (item.scoreText != null)
			item.scoreText.text = score.ToString("N0");
		return item;
	}

	public void Clear()
	{
		foreach (RankItemTemplate item in items)
		{
			if (item != null)
				Destroy(item.gameObject);
		}
		items.Clear();
	}
}
