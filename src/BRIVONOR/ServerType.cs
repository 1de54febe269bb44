// The game's own networking library (missing from the first commit): the two servers the client connects to.
namespace BRIVONOR
{
	public enum ServerType
	{
		LoginServer,
		GameServer,
	}
}
