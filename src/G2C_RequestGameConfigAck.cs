using System.Collections.Generic;
using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestGameConfigAck
[BRIVONOR.Packet(PID_G2C.RequestGameConfigAck, BRIVONOR.PacketLogType.None)]
public class G2C_RequestGameConfigAck
{
//--- 45 line : Int16/short max_oxygen;
	public short max_oxygen;
//--- 45 line : Int16/short recharge_second;
	public short recharge_second;
//--- 45 line : short replay_cost;
	public short replay_cost;
//--- 45 line : Int16/short music_version;
	public short music_version;
//--- 45 line : String music_file_name;
	public string music_file_name;
//--- 45 line : Int16/short theme_version;
	public short theme_version;
//--- 45 line : Vector<L_ThemeData> theme_data;
	public List<L_ThemeData> theme_data;
//--- 45 line : String theme_sound;
	public string theme_sound;
//--- 45 line : String theme_ui;
	public string theme_ui;
//--- 45 line : Int16/short struct_version;
	public short struct_version;
//--- 45 line : String struct_file_name;
	public string struct_file_name;
//--- 45 line : Int16/short visitor_version;
	public short visitor_version;
//--- 45 line : String visitor_file_name;
	public string visitor_file_name;
//--- 45 line : Int16/short shop_version;
	public short shop_version;
//--- 45 line : Vector<L_ShopItemInfo> shop_data;
	public List<L_ShopItemInfo> shop_data;
//--- 45 line : Vector<L_ShopPackageItemInfo> shop_package_data;
	public List<L_ShopPackageItemInfo> shop_package_data;
//--- 45 line : Int16/short gameitem_version;
	public short gameitem_version;
//--- 45 line : Vector<L_GameItemData> normal_item_data;
	public List<L_GameItemData> normal_item_data;
//--- 45 line : short roulett_version;
	public short roulett_version;
//--- 45 line : Vector<L_RoulettData> roulett_data;
	public List<L_RoulettData> roulett_data;
//--- 45 line : Vector<L_NotifyInfo> notify_data;
	public List<L_NotifyInfo> notify_data;
//--- 45 line : Vector<L_langData> lang_data;
	public List<L_langData> lang_data;
//--- 45 line : boolean isReview;
	public bool isReview;
//--- 45 line : eModeType selected_mode;
	public eModeType selected_mode;
//--- 45 line : eGameMoneyType gacha_cost_type;
	public eGameMoneyType gacha_cost_type;
//--- 45 line : int gacha_cost_value;
	public int gacha_cost_value;
//--- 45 line : Date count_end_time;
	public DateTime count_end_time;
//--- 45 line : int reward_count_goal;
	public int reward_count_goal;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
