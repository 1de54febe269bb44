using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestGetFriendDataAck
[BRIVONOR.Packet(PID_G2C.RequestGetFriendDataAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestGetFriendDataAck
{
//--- 45 line : eResultCode result_code;
	public eResultCode result_code;
//--- 45 line : Byte friend_num_reward_state;
	public byte friend_num_reward_state;
//--- 45 line : List<L_FriendProfileInfo> friend_list;
	public List<L_FriendProfileInfo> friend_list;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
