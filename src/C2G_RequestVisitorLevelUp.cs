using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestVisitorLevelUp
[BRIVONOR.Packet(PID_C2G.RequestVisitorLevelUp, BRIVONOR.PacketLogType.None)]
public class C2G_RequestVisitorLevelUp
{
//--- 45 line : Int32/int visitor_idx;
	public int visitor_idx;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
