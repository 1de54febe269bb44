using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The song list of the music list popup: the songs of the current theme (DataManager.themeIdx),
/// one line each with level and title; rebuilt when the theme carousel settles on another theme.
/// </summary>
public class MusicStaticScrollController : MonoBehaviour
{
	/// <summary>A touch area: centre and size, with the half sizes for bounds tests.</summary>
	public class ColliderTransform
	{
		public Vector3 center;
		public float width;
		public float height;

		public float widthHalf
		{
			get { return width * 0.5f; }
		}

		public float heightHalf
		{
			get { return height * 0.5f; }
		}
	}

	public UnityEngine.UI.Text txtMusicList;

	public List<MusicData> musics = new List<MusicData>();

	void Start()
	{
		UpdateList();
	}

	/// <summary>Called when the carousel moved to the next (isRight) or previous theme.</summary>
	public void OnSuccessScrollHandler(bool isRight)
	{
		Debug.Log("MusicStaticScrollController.OnSuccessScrollHandler() - " + (isRight ? "right" : "left") + ", theme " + DataManager.inst.themeIdx);
		UpdateList();
	}

	private void UpdateList()
	{
		musics.Clear();
		foreach (MusicData md in ReceivedData.inst.gameConfig.music_data)
		{
			if (md != null && md.theme_idx == DataManager.inst.themeIdx)
				musics.Add(md);
		}

		string lines = string.Empty;
		foreach (MusicData md in musics)
		{
			string level = md.level != null && md.level.Count > 0 ? "Lv." + md.level[0] + " " : string.Empty;
			lines += level + md.title + "\n";
		}
		if (txtMusicList != null)
			txtMusicList.text = lines;
	}
}
