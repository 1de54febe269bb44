using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestGameStartAck
[BRIVONOR.Packet(PID_G2C.RequestGameStartAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestGameStartAck
{
//--- 45 line : int ticket;
	public int ticket;
//--- 45 line : Date ticket_at;
	public DateTime ticket_at;
//--- 45 line : int gold;
	public int gold;
//--- 45 line : eResultCode result_code;
	public eResultCode result_code;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
