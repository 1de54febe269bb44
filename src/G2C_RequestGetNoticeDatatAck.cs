// The game's own packet class (missing from the first commit): the admin notices, pushed by the game server.
using System.Collections.Generic;

[BRIVONOR.Packet(PID_G2C.RequestGetNoticeDatatAck, BRIVONOR.PacketLogType.Always)]
public class G2C_RequestGetNoticeDatatAck
{
	public List<L_AdminNotice> notice_data;
}
