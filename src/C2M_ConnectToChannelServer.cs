using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2M.ConnectToChannelServer
[BRIVONOR.Packet(PID_C2M.ConnectToChannelServer, BRIVONOR.PacketLogType.Always)]
public class C2M_ConnectToChannelServer
{
//--- 45 line : Int32/int channel_idx;
	public int channel_idx;
//--- 45 line : String my_nickname;
	public string my_nickname;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
