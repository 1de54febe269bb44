// Written from its callers: chart difficulty index, assigned to the int KeySetting.difficulty.

public static class eDifficultyIndex
{
	public const int EASY = 0;
}
