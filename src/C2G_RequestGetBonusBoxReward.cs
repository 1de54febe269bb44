//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestGetBonusBoxReward
[BRIVONOR.Packet(PID_C2G.RequestGetBonusBoxReward, BRIVONOR.PacketLogType.NameOnly)]
public class C2G_RequestGetBonusBoxReward
{
//--- 45 line : long timespan;
	public long timespan;
//--- 45 line : int tab_count;
	public int tab_count;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
