using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestRefreshRecommedFriendAck
[BRIVONOR.Packet(PID_G2C.RequestRefreshRecommedFriendAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestRefreshRecommedFriendAck
{
//--- 45 line : List<UserProfileInfo> player_list;
	public List<UserProfileInfo> player_list;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
