//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestGetBonusBoxRewardAck
[BRIVONOR.Packet(PID_G2C.RequestGetBonusBoxRewardAck, BRIVONOR.PacketLogType.NameOnly)]
public class G2C_RequestGetBonusBoxRewardAck
{
//--- 45 line : Byte today_reward_count;
	public byte today_reward_count;
//--- 45 line : int result_gold;
	public int result_gold;
//--- 45 line : int result_ruby;
	public int result_ruby;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
