using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestPurchaseStructAck
[BRIVONOR.Packet(PID_G2C.RequestPurchaseStructAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestPurchaseStructAck
{
//--- 45 line : eResultCode result_code;
	public eResultCode result_code;
//--- 45 line : Int32/int result_gold;
	public int result_gold;
//--- 45 line : Int32/int result_ruby;
	public int result_ruby;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
