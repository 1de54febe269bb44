// The game's own packet ids, client to login server (missing from the first commit): every name the [Packet] attributes use.
// The numbers are this project's choice; an ack has the number of its request.
public enum PID_C2L
{
	Login = 1,
}
