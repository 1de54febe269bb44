// The game's legacy settings object: platform flag, number formatting and the current stage and game-over state.
using System.Globalization;
using UnityEngine;

public class UserSetting
{
	static UserSetting _instance;

	public bool game_isGameOver;
	public bool game_isQuit;
	public string stageInfo__SetCurrentStageName;
	public int stageInfo__SetCurrentStageBpm;

	public static UserSetting Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new UserSetting();
			}
			return _instance;
		}
	}

	public bool isAndroid
	{
		get { return Application.platform == RuntimePlatform.Android; }
	}

	/// <summary>The number with thousands separators, e.g. 1234567 -> "1,234,567".</summary>
	public string GetCommaNum(int value)
	{
		return value.ToString("#,##0", CultureInfo.InvariantCulture);
	}
}
