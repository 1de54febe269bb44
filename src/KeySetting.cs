// The game's play settings: key count, chart difficulty (an index into a song's levels) and half mode.
public static class KeySetting
{
	public enum E_Difficulty
	{
		EASY = 0,
		NORMAL,
		HARD,
	}

	/// <summary>Key count of the chart mode to play (the game's charts are 3-key).</summary>
	public static int keyMode = 3;

	public static int difficulty = (int)E_Difficulty.EASY;

	public static bool isHalf = true;

	public static void SetDifficulty(int value)
	{
		difficulty = value;
	}

	public static void SetDifficulty(E_Difficulty value)
	{
		difficulty = (int)value;
	}

	/// <summary>The difficulty's name, shown on the loading popup.</summary>
	public static string getDifficulty()
	{
		return ((E_Difficulty)difficulty).ToString();
	}
}
