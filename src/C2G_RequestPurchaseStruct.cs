//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestPurchaseStruct
[BRIVONOR.Packet(PID_C2G.RequestPurchaseStruct, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestPurchaseStruct
{
//--- 45 line : int struct_idx;
	public int struct_idx;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
