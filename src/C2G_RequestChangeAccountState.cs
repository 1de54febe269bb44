//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestChangeAccountState
[BRIVONOR.Packet(PID_C2G.RequestChangeAccountState, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestChangeAccountState
{
}
//<<-- 45 line : ;
