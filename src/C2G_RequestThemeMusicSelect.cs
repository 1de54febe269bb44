using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestThemeMusicSelect
[BRIVONOR.Packet(PID_C2G.RequestThemeMusicSelect, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestThemeMusicSelect
{
//--- 45 line : Int32/int theme_idx;
	public int theme_idx;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
