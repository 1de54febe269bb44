/*
 * Walks the config's notify list one entry at a time from index, recursing past entries that are
 * not MAIN, are already stored in GameInfo, or fall outside their start and end times. A showable
 * entry opens the Notice prefab with Init as its skip handler, so disabling that notice continues
 * the walk. index persists between calls, so passed entries are not revisited.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NoticeManager : MonoBehaviour {

	int index = 0;
	public void Init() {

		List<NotifyInfo> infos = ReceivedData.inst.gameConfig.notifyInfos;

		if (index >= infos.Count) {
			return;
		}

		NotifyInfo info = infos[index];

		if (info.notify_type != eNotifyType.MAIN)
		{
			index++;
			Init();
			return;
		}
		int IDX = info.seq;
		string strImageURL = info.image_url;
		string strRedirectURL = info.redirect_url;
		Debug.LogWarning("info.start_time: " + info.start_time);
		Debug.LogWarning("info.end_time: " + info.end_time);
		DateTime startTime = Convert.ToDateTime(info.strStartTime);
		DateTime endTime = Convert.ToDateTime(info.strEndTime);
		
		if (GameInfo.Instance.GetInfo(IDX.ToString()) == null)
		{
			Debug.Log("공지 저장되어 있지 않음. IDX :" + IDX);

			// Both comparisons are strict, so a current time exactly at the start or end does not
			// show the notice.
			if (startTime < ReceivedData.inst.myData.getCurrentTime() &&
			    ReceivedData.inst.myData.getCurrentTime() < endTime
			    )
			{
				Debug.Log("현재시간이 보여줄 수 있는 시간임. getCurrentTime() :" + ReceivedData.inst.myData.getCurrentTime());
				GameObject go = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.NOTICE);
				Notice notice = go.GetComponent<Notice>();					
				notice.Init(IDX, strImageURL, strRedirectURL, Init);
				index++;
				return;
			}
			else
			{
				Debug.Log("startTime: " + startTime);
				Debug.Log("현재시간이 보여줄 수 없는 시간임. getCurrentTime() :" + ReceivedData.inst.myData.getCurrentTime());
				Debug.Log("endTime: " + endTime);
			}
		}

		index++;
		Init();
	}

	void Update () {
	
	}
}
