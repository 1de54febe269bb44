//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestPurchaseItem
[BRIVONOR.Packet(PID_C2G.RequestPurchaseItem, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestPurchaseItem
{
//--- 45 line : string item_id;
	public string item_id;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
