// The game's own packet ids, channel server to client (missing from the first commit): every name the [Packet] attributes use.
// The numbers are this project's choice; an ack has the number of its request.
public enum PID_M2C
{
	ConnectToChannelServerAck = 1,
	SendMessageAck = 2,
}
