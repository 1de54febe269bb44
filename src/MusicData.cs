/*
 * Mirrors a music packet into a serializable object and tracks whether the player owns the music's
 * theme. Ownership is looked up in ReceivedData.inst.myData by theme_idx, so ReceivedData must be
 * loaded before SetData or IsPurchased is called. IsExist checks the theme against the loaded game
 * config instead.
 */
using UnityEngine;
using System;


[Serializable]
public class MusicData : L_MusicData 
{
	public bool isPurchased = false;
	public int bpmShowOnly = -1;

	public MusicData()
	{
	}

	/// <summary>
	/// Copies the packet fields, starts bpmShowOnly at the same value as bpm, and caches
	/// isPurchased from the player's themes.
	/// </summary>
	public void SetData( L_MusicData packet)
	{
		this.music_idx = packet.music_idx;
		this.title = packet.title;
		this.image_asset = packet.image_asset;
		this.file_asset = packet.file_asset;
		
		this.bpm = packet.bpm;
		this.bpmShowOnly = this.bpm;
		this.level = packet.level;
		this.theme_idx = packet.theme_idx;
        
        if( ReceivedData.inst.myData.getTheme(theme_idx) != null )
        {
            isPurchased = true;
        }
        else if(ReceivedData.inst.myData.getTheme(theme_idx) == null)
        {
            isPurchased = false;
        }

	}

	// 곡해금하면 이거 false로 바꿔줄때 사용 
	public bool IsPurchased()
	{

        // Recomputes ownership on every call and refreshes the cached isPurchased field, so a
        // theme acquired after SetData shows up here.
        if (ReceivedData.inst.myData.getTheme(theme_idx) != null)
        {
            isPurchased = true;
            return isPurchased;
        }

        else if (ReceivedData.inst.myData.getTheme(theme_idx) == null)
        {
            isPurchased = false;
            return isPurchased;
        }
        return isPurchased;
		
	}
	public bool IsExist()
	{
		// Returns true when the game config knows theme_idx, whether or not the player owns it.
		ThemeData data = ReceivedData.inst.gameConfig.getThemeFromIdx(theme_idx);
		
		if( data == null)
		{
			return false;
		}
		return true;
	}
}
