//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestPurchaseStoveIAP
[BRIVONOR.Packet(PID_C2G.RequestPurchaseStoveIAP, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestPurchaseStoveIAP
{
	/// <summary>
	/// order_id and signature go up as one pair; the answer comes back in
	/// G2C_RequestPurchaseStoveIAPAck.
	/// </summary>
	public string order_id;
	public string signature;
}
//<<-- 45 line : ;
