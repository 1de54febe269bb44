//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestRecommendFriend
[BRIVONOR.Packet(PID_C2G.RequestRecommendFriend, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestRecommendFriend
{
//--- 45 line : string friend_nickname;
	public string friend_nickname;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
