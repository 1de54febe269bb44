// The game's own packet class (missing from the first commit): the mailbox; STILL_GET_COOL_TIME means keep the stored mail.
using System.Collections.Generic;

[BRIVONOR.Packet(PID_G2C.RequestGetMailDataAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestGetMailDataAck
{
	public eResultCode result_code;
	public List<L_MailInfo> mails_info;
}
