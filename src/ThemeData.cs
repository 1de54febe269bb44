/*
 * Copies a theme packet and derives two strings from it; isPurchased is not set here.
 */
using UnityEngine;
using System;

[Serializable]
public class ThemeData : L_ThemeData
{
	public bool isPurchased = false;

	public string strCreated_at = "";
	public string audioclip_file = "";

	public ThemeData()
	{

	}

	public void SetData( L_ThemeData packet)
	{
		event_idx = packet.event_idx;
		theme_idx = packet.theme_idx;
		is_separate_theme = packet.is_separate_theme;
		name = packet.name;
		asset_name = packet.asset_name;

		purchase_type = packet.purchase_type;
		purchase_value = packet.purchase_value;
		
		gacha_type = packet.gacha_type;
		gacha_value = packet.gacha_value;
		slot_count = packet.slot_count;

		thumbnail_image = packet.thumbnail_image;
		mascot_image = packet.mascot_image;
		atlas_image = packet.atlas_image;
		animation_file = packet.animation_file;
		
		default_slot = packet.default_slot;
		slot_uv = packet.slot_uv;
		bg_uv = packet.bg_uv;
		created_at = packet.created_at;
		
		// Stores created_at as text, and the audio clip name is theme_idx as text, so theme 7
		// gives "7".
		strCreated_at = created_at.ToString();
		audioclip_file = theme_idx.ToString();
    }
}
