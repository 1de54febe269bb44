using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_M2C.SendMessageAck
[BRIVONOR.Packet(PID_M2C.SendMessageAck, BRIVONOR.PacketLogType.Always)]
public class M2C_SendMessageAck
{
//--- 45 line : String nickname;
	public string nickname;
//--- 45 line : String message;
	public string message;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
