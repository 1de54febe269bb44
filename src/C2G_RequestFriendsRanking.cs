using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestFriendsRanking
[BRIVONOR.Packet(PID_C2G.RequestFriendsRanking, BRIVONOR.PacketLogType.None)]
public class C2G_RequestFriendsRanking
{
//--- 45 line : List<L_FacebookFriend> info;
	public List<L_FacebookFriend> info;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
