using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestVisitorLevelUpAck
[BRIVONOR.Packet(PID_G2C.RequestVisitorLevelUpAck, BRIVONOR.PacketLogType.None)]
public class G2C_RequestVisitorLevelUpAck
{
//--- 45 line : Int32/int result_gold;
	public int result_gold;
//--- 45 line : eResultCode result_code;
	public eResultCode result_code;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
