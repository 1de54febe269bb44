//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestFindFriend
[BRIVONOR.Packet(PID_C2G.RequestFindFriend, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestFindFriend
{
//--- 45 line : string nickname;
	public string nickname;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
