//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RankTestPacketAck
[BRIVONOR.Packet(PID_G2C.RankTestPacketAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RankTestPacketAck
{
}
//<<-- 45 line : ;
