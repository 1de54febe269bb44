using System.Collections.Generic;
using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestGameStart
[BRIVONOR.Packet(PID_C2G.RequestGameStart, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestGameStart
{
//--- 45 line : boolean is_replay;
	public bool is_replay;
//--- 45 line : Int32/int music_idx;
	public int music_idx;
//--- 45 line : Int32/int theme_idx;
	public int theme_idx;
//--- 45 line : eGameItemType[] use_item_list;
	public List<eGameItemType> use_item_list;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
