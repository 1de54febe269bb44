//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestGetFriendData
[BRIVONOR.Packet(PID_C2G.RequestGetFriendData, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestGetFriendData
{
}
//<<-- 45 line : ;
