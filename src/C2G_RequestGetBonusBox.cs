//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestGetBonusBox
[BRIVONOR.Packet(PID_C2G.RequestGetBonusBox, BRIVONOR.PacketLogType.NameOnly)]
public class C2G_RequestGetBonusBox
{
}
//<<-- 45 line : ;
