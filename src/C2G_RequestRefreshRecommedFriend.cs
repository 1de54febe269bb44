//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestRefreshRecommedFriend
[BRIVONOR.Packet(PID_C2G.RequestRefreshRecommedFriend, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestRefreshRecommedFriend
{
}
//<<-- 45 line : ;
