using System.Collections.Generic;

//*** Auto Generated Protocol file packet header. Do not modify this file
//--- 23 line : PID_G2C.RequestMailTicketByFriendUidAck
[BRIVONOR.Packet(PID_G2C.RequestMailTicketByFriendUidAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestMailTicketByFriendUidAck
{
//--- 45 line : int result_code;
	public int result_code;
//--- 45 line : string result_message;
	public string result_message;
//--- 45 line : List<L_RequetTicketResult> ticket_result;
	public List<L_RequetTicketResult> ticket_result;
//***<End: Member declaration 4>
}
//<<-- 45 line : ;
