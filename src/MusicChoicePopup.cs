using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The music choice popup (MUSIC_CHOICE_POPUP) of the game item shop: lists the songs of the owned
/// themes; OnClickMusic(i) picks song i for the next play (its first level) and tells the shop;
/// OnClickClose without a pick tells the shop too, which unselects the music choice slot.
/// </summary>
public class MusicChoicePopup : MonoBehaviour
{
	public UnityEngine.UI.Text txtMusicList;

	public List<MusicData> musics = new List<MusicData>();

	private GameItemShop owner;

	public void Init(GameItemShop _owner)
	{
		owner = _owner;

		musics.Clear();
		foreach (MusicData md in ReceivedData.inst.gameConfig.music_data)
		{
			if (md != null && md.IsPurchased())
				musics.Add(md);
		}

		string lines = string.Empty;
		for (int i = 0; i < musics.Count; i++)
			lines += i + ". " + musics[i].title + "\n";
		if (txtMusicList != null)
			txtMusicList.text = lines;
	}

	void OnClickMusic(int index)
	{
		if (index < 0 || index >= musics.Count)
			return;

		MusicData md = musics[index];
		GlobalVar.musicMessageIndex = md.music_idx;
		if (md.level != null && md.level.Count > 0)
			GlobalVar.musicLevel = (byte)md.level[0];
		GlobalVar.isMusicSelectEnabled = true;

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.MUSIC_CHOICE_POPUP);
		if (owner != null)
			owner.SelectedMusic();
	}

	void OnClickClose()
	{
		MainSystemManager.Instance.PlayEffect_Back();
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.MUSIC_CHOICE_POPUP);
		if (owner != null)
			owner.CloseMusicChoicePopup();
	}
}
