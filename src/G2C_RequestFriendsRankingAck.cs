using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestFriendsRankingAck
[BRIVONOR.Packet(PID_G2C.RequestFriendsRankingAck, BRIVONOR.PacketLogType.None)]
public class G2C_RequestFriendsRankingAck
{
//--- 45 line : List<L_FacebookRank> info;
	public List<L_FacebookRank> info;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
