//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestPurchaseGacha
[BRIVONOR.Packet(PID_C2G.RequestPurchaseGacha, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestPurchaseGacha
{
//--- 45 line : int theme_idx;
	public int theme_idx;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
