using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestPurchaseItemAck
[BRIVONOR.Packet(PID_G2C.RequestPurchaseItemAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestPurchaseItemAck
{
//--- 45 line : int result_code;
	public int result_code;
//--- 45 line : string result_message;
	public string result_message;
//--- 45 line : int result_ruby;
	public int result_ruby;
//--- 45 line : int result_gold;
	public int result_gold;
//--- 45 line : int result_total_gold;
	public int result_total_gold;
//--- 45 line : int result_ticket;
	public int result_ticket;
//--- 45 line : Date ticket_at;
	public DateTime ticket_at;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
