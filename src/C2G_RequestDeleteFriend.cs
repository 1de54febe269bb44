//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestDeleteFriend
[BRIVONOR.Packet(PID_C2G.RequestDeleteFriend, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestDeleteFriend
{
//--- 45 line : string nickname;
	public string nickname;
//--- 45 line : Int64 nickname_no;
	public long nickname_no;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
