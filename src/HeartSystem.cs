/*
 * Tracks a refilling ticket count whose state lives in ReceivedData.inst.myData as ticket and
 * ticket_recharged_at. Setting, spending or adding tickets restarts the recharge clock when the
 * count is at or reaches the maximum. getRemindTime credits tickets earned since the stored
 * timestamp and advances that timestamp by whole periods. RemindTime and AddPush_HeartFullCharge
 * both call getRemindTime, so reading either can change the stored count.
 */
using UnityEngine;
using System;

public class HeartSystem {
	private static HeartSystem _inst;
	private const string pushRemindSecond = "0";
	private int addedPushCount;
	
	public static HeartSystem inst {
		get {
			if (_inst == null) {
				_inst = new HeartSystem ();
			}
			return _inst;
		}
	}

	private int Heart__Refill__Max {
		get {
			return ReceivedData.inst.gameConfig.max_oxygen;
		}
	}

	/// <summary>
	/// Recharge period in milliseconds; a recharge_second of 900 gives 900000.
	/// </summary>
	private int DelayRecharge {
		get {
			return ReceivedData.inst.gameConfig.recharge_second * 1000;
		}
	}

	private int Heart__GetMax {
		get {
			return ReceivedData.inst.gameConfig.max_oxygen;
		}
	}

	private int Heart__Current {
		get {
			return ReceivedData.inst.myData.ticket;
		}
		set {
			ReceivedData.inst.myData.ticket = value;
		}
	}

	private bool isHeartMax() {
		if (Heart__Current >= Heart__Refill__Max) {
			return true;
		}
		return false;
	}
	
	public void SetHeart(int nIndex) {
		if (nIndex >= Heart__Refill__Max) {
			ResetRechargedTime();
		}
		Heart__Current = nIndex;
	}
	public void UseHeart(int nIndex = 1) {
		// At full count no recharge is pending, so spending the first ticket starts the clock from
		// now.
		if (Heart__Current >= Heart__Refill__Max) {
			ResetRechargedTime();
		}
		Heart__Current -= nIndex;
	}
	
	public void AddHeart(int nIndex = 1) {
		Heart__Current += nIndex;
		
		if (Heart__Current >= Heart__Refill__Max) {
			ResetRechargedTime();
		}
	}
	
	#region 마지막 시간 관련
	public string RemindTime() {
		TimeSpan remindTime = getRemindTime();
		// getRemindTime runs first so accrued tickets are credited. A negative span means full
		// count, and then an empty string is returned.
		if (remindTime.TotalSeconds < 0d) return string.Empty;
		
	 	remindTime = (GetRechargedTime() + TimeSpan.FromMilliseconds(DelayRecharge)).Subtract(ReceivedData.inst.myData.getCurrentTime());
		string val;
		
		// Formats the Minutes and Seconds components as m:ss; e.g. 4 min 7 s gives "4:07".
		if (remindTime.Seconds < 10) {
			val = remindTime.Minutes + ":0" + remindTime.Seconds;
		} else {
			val = remindTime.Minutes + ":" + remindTime.Seconds;
		}
		return val;
	}

	public TimeSpan getRemindTime() {
		DateTime curTime = ReceivedData.inst.myData.getCurrentTime();
		TimeSpan waitValue = new TimeSpan(-1);

		if (isHeartMax()) {
			return waitValue;
		}

		// If the current time is more than one period before the stored timestamp, the timestamp
		// is reset to now.
		if (curTime < GetRechargedTime() - TimeSpan.FromMilliseconds(DelayRecharge)) {
			ResetRechargedTime();
			return waitValue;
		}

		waitValue = curTime.Subtract(GetRechargedTime());

		if (waitValue.TotalMilliseconds >= DelayRecharge) {
			// E.g. a 900 s period with 2000 s elapsed credits 2 tickets and moves the timestamp
			// forward 1800 s, leaving 700 s to the next ticket. If the credit overshoots the
			// maximum, the count is clamped and the clock restarts instead.
			int plusHeartIndex = (int)waitValue.TotalMilliseconds / DelayRecharge;
			
			Heart__Current += plusHeartIndex;
			
			if (Heart__Current > Heart__Refill__Max) {
				Heart__Current = Heart__Refill__Max;
				ResetRechargedTime();
			} else {
				ChangeRechargedTime(plusHeartIndex);
				Debug.LogWarning("Step4-B-2: " + GetRechargedTime());
			}
		}

		waitValue = (GetRechargedTime() + TimeSpan.FromMilliseconds(DelayRecharge)).Subtract(ReceivedData.inst.myData.getCurrentTime());
		return waitValue;
	}

	private DateTime _lastRechargedTime { 
		get {
			return ReceivedData.inst.myData.ticket_recharged_at;
		}
		set {
			ReceivedData.inst.myData.ticket_recharged_at = value;
		}
	}

	private DateTime GetRechargedTime() {
		return _lastRechargedTime;
	}

	public void SetRechargedTime(DateTime time) {
		_lastRechargedTime = time;
	}

	private void ResetRechargedTime() {
		_lastRechargedTime = ReceivedData.inst.myData.getCurrentTime();
	}
	
	private void ChangeRechargedTime(int nIndex) {
		_lastRechargedTime += TimeSpan.FromMilliseconds(DelayRecharge * nIndex);
	}

	#endregion
	
	#region try add push notification
	public string pushBodyMsg {get {return TextManager.GetText("txtPushBody");}}
	public string pushUnderMsg {get {return TextManager.GetText("txtPushUnderMsg");}}
	
	public void AddPush_HeartFullCharge() {
		RemovePush_HeartFullCharge();

		int remindHeart = 0;
		// Credits the tickets that have accrued before the count below is taken.
		TimeSpan currentTime = getRemindTime();
		if (Heart__Current < Heart__Refill__Max) {
			// Seconds until full count: each ticket after the next one takes a whole period. E.g.
			// max 5, count 2, period 900 s and 300 s to the next ticket give 2*900+300 = 2100.
			int needHeart = Heart__Refill__Max - Heart__Current - 1;
			
			// Converted to seconds to match currentTimeSeconds in the sum below.
			int needHeartTimes = needHeart * (DelayRecharge / 1000);
			Debug.Log("needHeartTimes: " + needHeartTimes);
			
			int currentTimeSeconds = (int)(currentTime.TotalSeconds);
			
			remindHeart = needHeartTimes + currentTimeSeconds;
			
			Debug.Log("계산된 다음 푸쉬까지 남은 TotalSeconds");
			Debug.Log("남은 하트(*15분): " + needHeartTimes + "\n남은 초: " + currentTime.TotalSeconds);

			addedPushCount++;
		}
	}
	
	public void RemovePush_HeartFullCharge() {
		RemovePush(0);
	}
	
	public void RemovePush(int id) {
	}
	#endregion
}
