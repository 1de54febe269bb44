/*
 * Drives rewarded video ads through NativeCall_Vungle and tracks how many ads were watched today.
 * Show stores the success and failure callbacks, and the native side reports back through
 * OnSuccess or OnFailed. ResetTodayAdCount loads the count from GameInfo and zeroes it when the
 * day has changed since the stored viewing date. The current day comes from server time shifted by
 * GetUTCCurrentTime, and the reset is saved back to GameInfo.
 */
using UnityEngine;
using System;

public class VungleManager : MonoBehaviour
{
	private static VungleManager _inst;
	public delegate void finishedHandler();

	/// <summary>
	/// Loaded from GameInfo by ResetTodayAdCount and set to 0 there on a day change.
	/// </summary>
	public int todayAdCount;// 20개 (서버에서 정해주는 횟수)

	public DateTime viewedTime; // 시청 완료한 시간

	private finishedHandler _finishedHandler; //sucess callback
	private finishedHandler _failedHandler; //failed callback

	public readonly int todayMaxCount = 20;

	/**-------------------------------------------------------------
	 * @info singletone
	-------------------------------------------------------------*/
	public static VungleManager inst
	{
		// Cached after the first successful scene lookup. While no VungleManager exists, each
		// access logs an error and returns null.
		get
		{
			if (_inst == null)
			{
				_inst = GameObject.FindObjectOfType<VungleManager>();
				
				if (_inst == null)
				{
					Debug.LogError("dont found VungleManager");
					return null;
				}
				
				return _inst;
			}
			else
			{
				return _inst;
			}
		}
	}

	/*-----------------------------------------------------------------
	 * VUNGLE SDK 초기화
	-----------------------------------------------------------------*/
	public void Init()
	{
		NativeCall_Vungle.Instance.init();
	}

	/*-----------------------------------------------------------------
	 * 일일 시청 가능한 광고 횟수 체크
	-----------------------------------------------------------------*/
	public void ResetTodayAdCount()
	{
		Debug.Log("ResetTodayAdCount() called");

		todayAdCount = GameInfo.Instance.todayAdCount;

		DateTime utcCurTime = GetUTCCurrentTime();

		// On first use the current shifted time is stored, so the comparison below sees the same
		// day and nothing is reset.
		if (string.IsNullOrEmpty(GameInfo.Instance.viewedAdDate))
		{
			GameInfo.Instance.viewedAdDate = utcCurTime.ToString();
			GameInfo.Save();

			Debug.Log("GameInfo.Instance.viewedAdDate = " + GameInfo.Instance.viewedAdDate);
		}
		// The stored date is the text written by DateTime.ToString above, read back with
		// DateTime.Parse.
		DateTime viewedAdDate = DateTime.Parse(GameInfo.Instance.viewedAdDate); // 마지막 광고 시청 일자

		Debug.Log("viewedAdDate = " + viewedAdDate);
		Debug.Log("utcCurTime = " + utcCurTime);

		Debug.Log("viewedAdDate.Day = " + viewedAdDate.Day);
		Debug.Log("utcCurTime.Day = " + utcCurTime.Day);


		// Only the day-of-month numbers are compared. For example, a stored day of 14 against a
		// current day of 15 resets the count to 0 and stores the current time.
		if (viewedAdDate.Day != utcCurTime.Day) // 날짜가 달라졌을 때 (UTC 00시 기준)
		{
			Debug.LogWarning("over UTC midnight, reset todayAdCount to zero");
			todayAdCount = 0;
			GameInfo.Instance.todayAdCount = todayAdCount;
			GameInfo.Instance.viewedAdDate = utcCurTime.ToString();
			GameInfo.Save();
		}
		else if (viewedAdDate.Day == utcCurTime.Day)
		{
			Debug.Log("it's not over UTC midnight");
		}

		Debug.LogWarning("todayAdCount = " + todayAdCount);
	}
	
	// 서버에서 현재시간 값 가져오는 부분, 서버 시간은 한국시간(GMT+9)을 기준으로 하므로, UTC시간(GMT+0) 기준으로 하려면 -9H 해줘야함!!
	public DateTime GetUTCCurrentTime()
	{
		int _diffGMT = (-9); // GMT+9(Seoul)

		DateTime curDate = ReceivedData.inst.myData.getCurrentTime();

		// For example, a server time of 08:00 becomes 23:00 of the previous day, so the daily
		// reset takes effect at 09:00 server time.
		DateTime dwnTime = curDate.AddHours(_diffGMT);

		return dwnTime;
	}

	/*-----------------------------------------------------------------
	 * VUNGLE 광고 보여줌
	-----------------------------------------------------------------*/
	public void Show(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		// Overwrites any handlers from an earlier Show; there is no retry path for ads.
		_finishedHandler = handler;
		_failedHandler = failedHandler;

		NativeCall_Vungle.Instance.show();
	}

	/*-----------------------------------------------------------------
	 * assign all variables to original value
	-----------------------------------------------------------------*/
	public void OnFailed()
	{
		Debug.LogWarning("### VUNGLE ### OnFailed");

		// Handlers are kept after use, so a repeated OnFailed runs the same callback again.
		if (_failedHandler != null)
		{
			_failedHandler();
			return;
		}

			Debug.LogWarning("VUNGLE FAILED HANDLER IS NULL");
	}

	/*-----------------------------------------------------------------
	 * assign all variables to original value
	-----------------------------------------------------------------*/
	public void OnSuccess()
	{
		Debug.LogWarning("### VUNGLE ### OnSuccess");

		// Handlers are kept after use, so a repeated OnSuccess runs the same callback again.
		if (_finishedHandler != null)
		{
			_finishedHandler();
			return;
		}

		Debug.LogWarning("### VUNGLE ### FINISHED HANDLER IS NULL");
	}
	//-----------------------------------------------------------------
}
