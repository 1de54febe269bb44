//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestUpdateNickNameAck
[BRIVONOR.Packet(PID_G2C.RequestUpdateNickNameAck, BRIVONOR.PacketLogType.NameOnly)]
public class G2C_RequestUpdateNickNameAck
{
//--- 45 line : int result_code;
	public int result_code;
//--- 45 line : string result_message;
	public string result_message;
//--- 45 line : string nickname;
	public string nickname;
//--- 45 line : int nickname_no;
	public int nickname_no;
//--- 45 line : int ruby;
	public int ruby;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
