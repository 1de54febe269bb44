using System;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestPurchaseStovePackageItemAck
[BRIVONOR.Packet(PID_G2C.RequestPurchaseStovePackageItemAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestPurchaseStovePackageItemAck
{
	/// <summary>
	/// One ack carries every currency this purchase can change, plus purchased_at as a
	/// System.DateTime.
	/// </summary>
	public int result_code;
	public string result_message;
	public int result_ruby;
	public int result_gold;
	public int total_gold;
	public int result_ticket;
	public int result_gacha_coupon;
	public System.DateTime purchased_at;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
