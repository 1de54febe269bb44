using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestPurchaseGameItem
[BRIVONOR.Packet(PID_C2G.RequestPurchaseGameItem, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestPurchaseGameItem
{
//--- 45 line : List<L_purchaseGameItem> purchase_list;
	public List<L_purchaseGameItem> purchase_list;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
