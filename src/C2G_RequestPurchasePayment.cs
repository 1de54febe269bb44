//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestPurchasePayment
[BRIVONOR.Packet(PID_C2G.RequestPurchasePayment, BRIVONOR.PacketLogType.None)]
public class C2G_RequestPurchasePayment
{
//--- 45 line : string data_field;
	public string data_field;
//--- 45 line : string signature;
	public string signature;
//--- 45 line : Boolean isFirstEvent;
	public bool isFirstEvent;
//--- 45 line : Boolean isChanceEvent;
	public bool isChanceEvent;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
