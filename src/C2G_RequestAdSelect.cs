//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestAdSelect
[BRIVONOR.Packet(PID_C2G.RequestAdSelect, BRIVONOR.PacketLogType.None)]
public class C2G_RequestAdSelect
{
}
//<<-- 45 line : ;
