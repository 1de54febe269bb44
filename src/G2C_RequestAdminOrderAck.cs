using System;
using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestAdminOrderAck
[BRIVONOR.Packet(PID_G2C.RequestAdminOrderAck, BRIVONOR.PacketLogType.None)]
public class G2C_RequestAdminOrderAck
{
//--- 45 line : eResultCode result_code;
	public eResultCode result_code;
//--- 45 line : int diamond;
	public int diamond;
//--- 45 line : int gold;
	public int gold;
//--- 45 line : int ticket;
	public int ticket;
//--- 45 line : Date ticket_recharged_at;
	public DateTime ticket_recharged_at;
//--- 45 line : int min_level;
	public int min_level;
//--- 45 line : int max_level;
	public int max_level;
//--- 45 line : int today_play_count;
	public int today_play_count;
//--- 45 line : Byte today_reward_count;
	public byte today_reward_count;
//--- 45 line : Byte friend_num_reward_state;
	public byte friend_num_reward_state;
//--- 45 line : boolean is_already_recommend_friend;
	public bool is_already_recommend_friend;
//--- 45 line : Date last_play_at;
	public DateTime last_play_at;
//--- 45 line : boolean is_create_new;
	public bool is_create_new;
//--- 45 line : boolean is_get_login_reward;
	public bool is_get_login_reward;
//--- 45 line : Vector<L_MyTheme> theme_info;
	public List<L_MyTheme> theme_info;
//--- 45 line : Vector<L_MyStruct> struct_info;
	public List<L_MyStruct> struct_info;
//--- 45 line : Vector<L_MailInfo> mail_info;
	public List<L_MailInfo> mail_info;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
