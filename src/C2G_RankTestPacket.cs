//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RankTestPacket
[BRIVONOR.Packet(PID_C2G.RankTestPacket, BRIVONOR.PacketLogType.Always)]
public class C2G_RankTestPacket
{
}
//<<-- 45 line : ;
