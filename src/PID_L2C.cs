// The game's own packet ids, login server to client (missing from the first commit): every name the [Packet] attributes use.
// The numbers are this project's choice; an ack has the number of its request.
public enum PID_L2C
{
	LoginAck = 1,
}
