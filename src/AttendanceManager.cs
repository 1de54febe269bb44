// The game's daily attendance: opens the attendance popup when the server granted today's login reward.
using UnityEngine;

public class AttendanceManager
{
	static AttendanceManager _instance;

	public static AttendanceManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AttendanceManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Opens DAILY_ATTENDANCE (its roulette shows ReceivedMyData.roulett_idx) when this login got the attendance
	/// reward (ReceivedMyData.is_get_login_reward); false when there is nothing to show.
	/// </summary>
	public bool Init()
	{
		if (ReceivedData.inst == null || ReceivedData.inst.myData == null || !ReceivedData.inst.myData.is_get_login_reward)
		{
			return false;
		}
		GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.DAILY_ATTENDANCE);
		return obj != null;
	}
}
