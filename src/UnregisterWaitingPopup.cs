/*
 * Shows the time left in a 24-hour window counted from the account's drop time, refreshed every
 * frame. It offers restore and cancel callbacks, which run after the popup is removed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UnregisterWaitingPopup : MonoBehaviour {

	public delegate void delegateOnOkButton();
	private delegateOnOkButton OnOkButtonHandler;

	private delegateOnOkButton OnCancelButtonHandler;

	public Text timeText;

    private TimeSpan range = new TimeSpan(24, 0, 0);
    private DateTime dtDropedAt;

	public void Init(delegateOnOkButton function, delegateOnOkButton cancelFunction = null){
        // Init must run before the first Update, since the countdown measures from this captured
        // time.
        dtDropedAt = ReceivedData.inst.myData.drop_at;

		if(function != null){
            OnOkButtonHandler = function;
        }

        if( cancelFunction != null ){
            OnCancelButtonHandler = cancelFunction;
        }
    }

	// Use this for initialization
	void Start () {
		
	}

	void Update () {

        timeText.text = GetRemainedTime();
	}

    private string GetRemainedTime(){
        string _ret = "";

        DateTime t = ReceivedData.inst.myData.getCurrentTime();
        TimeSpan tsCurrentTime = t - dtDropedAt;

        // For example, a drop 1h 30m 5s ago gives 22:29:55; hours come from TotalHours, so counts
        // above 23 still show in full.
        TimeSpan tsToDrop = range - tsCurrentTime;
        _ret = GetNumberOfTwoDigits((int)tsToDrop.TotalHours) + ":" + GetNumberOfTwoDigits(tsToDrop.Minutes) + ":" + GetNumberOfTwoDigits(tsToDrop.Seconds);

        return _ret;
    }

    private string GetNumberOfTwoDigits(int n){
        // Zero or negative parts show 00, so an expired window reads 00:00:00.
        if(n <= 0) return "00";
        return n.ToString("00");
    }

	void OnClickRestore(){

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.UNREGISTER_WAITING_POPUP);

		if (OnOkButtonHandler != null) {
            OnOkButtonHandler();
        }
	}

	void OnClickCancel(){

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.UNREGISTER_WAITING_POPUP);

        if (OnCancelButtonHandler != null) {
            OnCancelButtonHandler();
        }
	}
}
