//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestUnityAdRewardAck
[BRIVONOR.Packet(PID_G2C.RequestUnityAdRewardAck, BRIVONOR.PacketLogType.None)]
public class G2C_RequestUnityAdRewardAck
{
//--- 45 line : int ad_idx;
	public int ad_idx;
//--- 45 line : eGameMoneyType reward_type;
	public eGameMoneyType reward_type;
//--- 45 line : int reward_value;
	public int reward_value;
//--- 45 line : int result_gold;
	public int result_gold;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
