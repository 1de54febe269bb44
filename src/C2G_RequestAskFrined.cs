//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestAskFrined
[BRIVONOR.Packet(PID_C2G.RequestAskFrined, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestAskFrined
{
//--- 45 line : string nickname;
	public string nickname;
//--- 45 line : Int64 nickname_no;
	public long nickname_no;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
