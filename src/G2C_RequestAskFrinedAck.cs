//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestAskFrinedAck
[BRIVONOR.Packet(PID_G2C.RequestAskFrinedAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestAskFrinedAck
{
//--- 45 line : int result_code;
	public int result_code;
//--- 45 line : string result_message;
	public string result_message;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
