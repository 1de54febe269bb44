using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2M.SendMessage
[BRIVONOR.Packet(PID_C2M.SendMessage, BRIVONOR.PacketLogType.Always)]
public class C2M_SendMessage
{
//--- 45 line : String nickname;
	public string nickname;
//--- 45 line : String message;
	public string message;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
