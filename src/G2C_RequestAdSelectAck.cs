//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestAdSelectAck
[BRIVONOR.Packet(PID_G2C.RequestAdSelectAck, BRIVONOR.PacketLogType.None)]
public class G2C_RequestAdSelectAck
{
//--- 45 line : int ad_idx;
	public int ad_idx;
//--- 45 line : eGameMoneyType reward_type;
	public eGameMoneyType reward_type;
//--- 45 line : int reward_value;
	public int reward_value;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
