using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestGetBonusBoxAck
[BRIVONOR.Packet(PID_G2C.RequestGetBonusBoxAck, BRIVONOR.PacketLogType.NameOnly)]
public class G2C_RequestGetBonusBoxAck
{
//--- 45 line : eResultCode result_code;
	public eResultCode result_code;
//--- 45 line : int tab_time;
	public int tab_time;
//--- 45 line : List<L_BonusBoxRewardData> bonusbox_data;
	public List<L_BonusBoxRewardData> bonusbox_data;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
