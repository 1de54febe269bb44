using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 22 line : PID_C2G.RequestMailTicketByFriendUid
[BRIVONOR.Packet(PID_C2G.RequestMailTicketByFriendUid, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestMailTicketByFriendUid
{
//--- 45 line : List<Int64> friend_nickname_no;
	public List<long> friend_nickname_no;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
