// The game's own networking library (missing from the first commit): how a packet is logged when sent or received.
namespace BRIVONOR
{
	public enum PacketLogType
	{
		None,
		NameOnly,
		Detail,
		Always,
	}
}
