//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestFindFriendAck
[BRIVONOR.Packet(PID_G2C.RequestFindFriendAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestFindFriendAck
{
//--- 45 line : Int64 nickname_no;
	public long nickname_no;
//--- 45 line : string profile_img_url;
	public string profile_img_url;
//--- 45 line : int total_gold;
	public int total_gold;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
