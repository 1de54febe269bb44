// The game's own packet class (missing from the first commit): request for the mailbox, sent with no fields.

[BRIVONOR.Packet(PID_C2G.RequestGetMailData, BRIVONOR.PacketLogType.Always)]
public class C2G_RequestGetMailData
{
}
