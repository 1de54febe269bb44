using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestPurchasablePackageAck
[BRIVONOR.Packet(PID_G2C.RequestPurchasablePackageAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestPurchasablePackageAck
{
	/// <summary>
	/// result_code reports the outcome; package_purchase_info answers the product_id_list of the
	/// request.
	/// </summary>
	public int result_code;
	public List<L_package_purchase_info> package_purchase_info;
}
//<<-- 45 line : ;
