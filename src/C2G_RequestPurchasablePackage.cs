using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestPurchasablePackage
[BRIVONOR.Packet(PID_C2G.RequestPurchasablePackage, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestPurchasablePackage
{
	/// <summary>
	/// The product ids to ask about; the answer is package_purchase_info in the ack.
	/// </summary>
	public List<string> product_id_list;
}
//<<-- 45 line : ;
