// Written from its callers: app platform named to Stove (SelectServer).

public enum ApplicationIdentifier
{
	iPhone,
}
