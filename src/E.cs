// Written from its callers: nested enums (StageManager.PlayMusic).

public static class E
{
	public enum StageSelect
	{
		Custom,
		Random,
	}
}
