using System.Collections.Generic;
using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_M2C.ConnectToChannelServerAck
[BRIVONOR.Packet(PID_M2C.ConnectToChannelServerAck, BRIVONOR.PacketLogType.Always)]
public class M2C_ConnectToChannelServerAck
{
//--- 45 line : String[] user_nickname;
	public List<string> user_nickname;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
