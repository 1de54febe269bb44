using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestPermitFrinedAck
[BRIVONOR.Packet(PID_G2C.RequestPermitFrinedAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestPermitFrinedAck
{
//--- 45 line : int result_code;
	public int result_code;
//--- 45 line : string result_message;
	public string result_message;
//--- 45 line : int friend_count;
	public int friend_count;
//--- 45 line : Byte friend_num_reward_state;
	public byte friend_num_reward_state;
//--- 45 line : List<L_MailInfo> mails_info;
	public List<L_MailInfo> mails_info;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
