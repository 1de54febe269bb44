//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestPurchaseStovePackageItem
[BRIVONOR.Packet(PID_C2G.RequestPurchaseStovePackageItem, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestPurchaseStovePackageItem
{
	/// <summary>
	/// Same two fields as the IAP request, but this one carries its own packet id.
	/// </summary>
	public string order_id;
	public string signature;
}
//<<-- 45 line : ;
