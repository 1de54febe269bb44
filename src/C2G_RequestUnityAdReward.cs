//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestUnityAdReward
[BRIVONOR.Packet(PID_C2G.RequestUnityAdReward, BRIVONOR.PacketLogType.None)]
public class C2G_RequestUnityAdReward
{
}
//<<-- 45 line : ;
