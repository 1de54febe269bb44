//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestPurchaseStoveIAPAck
[BRIVONOR.Packet(PID_G2C.RequestPurchaseStoveIAPAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestPurchaseStoveIAPAck
{
	/// <summary>
	/// result_code and result_message report the outcome; result_ruby arrives in the same ack.
	/// </summary>
	public int result_code;
	public string result_message;
	public int result_ruby;
}
//<<-- 45 line : ;
