// The game's own class (missing from the first commit): the login platform put into C2L_Login.

public static class NetworkBehavior
{
	public static LoginPlattform getLoginPlatform
	{
		get { return SelectServer.inst.getLoginPlattform; }
	}
}
