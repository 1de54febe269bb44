//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestPurchasePaymentAck
[BRIVONOR.Packet(PID_G2C.RequestPurchasePaymentAck, BRIVONOR.PacketLogType.None)]
public class G2C_RequestPurchasePaymentAck
{
//--- 45 line : int return_code;
	public int return_code;
//--- 45 line : int result_ruby;
	public int result_ruby;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
