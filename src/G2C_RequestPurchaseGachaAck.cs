using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestPurchaseGachaAck
[BRIVONOR.Packet(PID_G2C.RequestPurchaseGachaAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestPurchaseGachaAck
{
//--- 45 line : Boolean is_exist;
	public bool is_exist;
//--- 45 line : Int32/int struct_idx;
	public int struct_idx;
//--- 45 line : Int32/int item_idx;
	public int item_idx;
//--- 45 line : Int32/int result_gold;
	public int result_gold;
//--- 45 line : Int32/int result_gacha_coupon;
	public int result_gacha_coupon;
//--- 45 line : Int32/int total_try_gacha;
	public int total_try_gacha;
//--- 45 line : eResultCode result_code;
	public eResultCode result_code;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
