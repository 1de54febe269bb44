/*
 * Receives notice data from the server while the component is enabled, filters it, and shows the
 * accepted notices one at a time in a popup. The callback keeps an entry only when its language
 * matches the current text language, its start-to-end window contains the current time, and its
 * sequence number is above the shared GlobalVar.lastSendedIndexOfAdminNotice, which it raises as
 * entries are accepted. PlayNextAdminNotice walks the accepted list through the _id cursor.
 * Showing a notice pauses the lobby, and each confirm click resumes it, hides the popup and shows
 * the next entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AdminNotice : MonoBehaviour
{
    public GameObject objAdminNotice;
    public Text txtHead;
    public Text txtBody;

    /// <summary>
    /// Cursor for the next notice to show; reset to zero for each non-empty packet and advanced
    /// after every display.
    /// </summary>
    private int _id = 0;
    public List<AdminNoticeDef> adminNoticeDefs = new List<AdminNoticeDef>();

    private void OnEnable()
    {
        NetworkHandler.Instance.Add_G2C_Handler<G2C_RequestGetNoticeDatatAck>(this.GetNoticeDataCallBack);
    }

    private void OnDisable()
    {
        NetworkHandler.Instance.Remove_G2C_Handler<G2C_RequestGetNoticeDatatAck>(this.GetNoticeDataCallBack);
    }

    public void GetNoticeDataCallBack(G2C_RequestGetNoticeDatatAck packet)
    {
        Debug.LogWarning("Received GetAdminNotice: " + (packet.notice_data == null ? 0 : packet.notice_data.Count));
        // The list is replaced before the empty check, so an empty packet also drops any notices
        // still waiting to be shown.
        adminNoticeDefs = new List<AdminNoticeDef>();
        if (packet.notice_data == null || packet.notice_data.Count == 0)
        {
            Debug.LogError("== G2C_RequestGetNoticeDatatAck == packet is null.");
            return;
        }

        _id = 0;
        for(int i = 0; i < packet.notice_data.Count; i++)
        {
            L_AdminNotice localDef = packet.notice_data[i];
            if (localDef.language != TextManager.Instance.language.ToString())
            {
				Debug.Log(localDef.notice_seq + " is miss match current Language.");
                continue;
            }
            
                // Both bounds are inclusive: with start 100 and end 200 a notice is kept at times
                // 100 through 200 and skipped at 201.
                if (!(localDef.start_date <= ReceivedData.inst.myData.getCurrentTime() && ReceivedData.inst.myData.getCurrentTime() <= localDef.end_date))
                {
                    Debug.LogError(localDef.notice_seq + " is time out.\nstartTime: "+localDef.start_date + "\ncurTime: "+ReceivedData.inst.myData.getCurrentTime() + "\nendTime: "+localDef.end_date);
                    continue;
                }

            // Because the shared mark rises inside this loop, a later entry with a number at or
            // below an earlier accepted one is skipped too; with mark 3 and entries 5 then 4, only
            // 5 is queued.
            if (GlobalVar.lastSendedIndexOfAdminNotice < localDef.notice_seq)   // 만약 마지막 전송값보다 "큰 숫자를 담은 놈이라면"
            {
                GlobalVar.lastSendedIndexOfAdminNotice = GlobalVar.lastSendedIndexOfAdminNotice >= localDef.notice_seq ? GlobalVar.lastSendedIndexOfAdminNotice : localDef.notice_seq;
                AdminNoticeDef newDef = new AdminNoticeDef();
                newDef.SetData(localDef);
                adminNoticeDefs.Add(newDef);
                Debug.Log(GlobalVar.lastSendedIndexOfAdminNotice);
            }
        }
        
        // Only the first queued notice is shown here; the rest wait for OnClickConfirm.
        PlayNextAdminNotice();
    }

    private void PlayNextAdminNotice()
    {
        // Once the cursor passes the last entry nothing is shown, which also covers an empty list.
        if (_id >= adminNoticeDefs.Count)
        {
            Debug.LogWarning("looked every admin notice.");
            return;
        }
        ShowAdminNotice(adminNoticeDefs[_id]);
        _id++;
    }

    private void ShowAdminNotice(AdminNoticeDef curDef)
    {
        if (curDef == null)
        {
            Debug.LogError("curDef is null.");
            return;
        }

        // Pause Landmark
        if(MainSystemManager.curPrefabIndex == MainSystemManager.PREFAB_INDEX.LOBBY && MainSystemManager.Instance.curObject != null)
        {
            // The lobby is paused only when it is the current screen; other screens keep running
            // behind the popup.
            Lobby localGo = MainSystemManager.Instance.curObject.GetComponent<Lobby>();
            localGo.OnPause();
        }
        objAdminNotice.SetActive(true);
        txtHead.text = curDef.title;
        txtBody.text = curDef.body;
    }

    private void OnClickConfirm()
    {
        if (MainSystemManager.curPrefabIndex == MainSystemManager.PREFAB_INDEX.LOBBY && MainSystemManager.Instance.curObject != null)
        {
            Lobby localGo = MainSystemManager.Instance.curObject.GetComponent<Lobby>();
            // Undoes the pause from ShowAdminNotice, then shows the next entry, so notices appear
            // in the order they were accepted.
            localGo.OnResume();
        }
        objAdminNotice.SetActive(false);
        PlayNextAdminNotice();
    }

}
