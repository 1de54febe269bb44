//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestMusicInfoList
[BRIVONOR.Packet(PID_C2G.RequestMusicInfoList, BRIVONOR.PacketLogType.None)]
public class C2G_RequestMusicInfoList
{
}
//<<-- 45 line : ;
