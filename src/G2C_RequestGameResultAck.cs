using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestGameResultAck
[BRIVONOR.Packet(PID_G2C.RequestGameResultAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestGameResultAck
{
//--- 45 line : Char rankchar;
	public char rankchar;
//--- 45 line : eChangeTier change_tier;
	public eChangeTier change_tier;
//--- 45 line : Int32/int tier;
	public int tier;
//--- 45 line : Int32/int gold;
	public int gold;
//--- 45 line : Int32/int total_gold;
	public int total_gold;
//--- 45 line : int today_play_count;
	public int today_play_count;
//--- 45 line : int total_play_count;
	public int total_play_count;
//--- 45 line : int total_allcombo;
	public int total_allcombo;
//--- 45 line : int total_jackpot;
	public int total_jackpot;
//--- 45 line : int total_awesome;
	public int total_awesome;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
