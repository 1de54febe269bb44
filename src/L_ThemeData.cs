// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_ThemeData
{
	public int event_idx;
	public int theme_idx;
	public bool is_separate_theme;
	public string name;
	public string asset_name;
	/// <summary>
	/// purchase_type and gacha_type use the same eGameMoneyType as L_BonusBoxRewardData and
	/// L_PackageData, and each is followed by an int value; the record checks no range or pairing
	/// itself.
	/// </summary>
	public eGameMoneyType purchase_type;
	public int purchase_value;
	public eGameMoneyType gacha_type;
	public int gacha_value;
	public int slot_count;
	public string thumbnail_image;
	public string mascot_image;
	public string atlas_image;
	public string animation_file;
	public string default_slot;
	public string slot_uv;
	public string bg_uv;
	public DateTime created_at;
}
