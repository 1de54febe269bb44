// Written from its callers: event_idx values compared with int fields (THEME is 4, EventManager).

public static class eEventIndex
{
	public const int THEME = 4;
}
