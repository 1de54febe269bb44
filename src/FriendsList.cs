/*
 * Runs the my-friends tab. It builds a scroll list of rows from the cached my-friends list, sends
 * hearts to one friend or to every friend not yet marked sent, and deletes a friend after the
 * player confirms. DoCreateList asks the scroll controller for rows, FinishCreateList receives
 * them, and SetItemDef pairs row i with cached friend i, then marks the cache initialized so later
 * activations reuse the rows. Requests go out through the Network singleton, and their acks arrive
 * at handlers registered in OnEnable. The fields _curIdxes, _deleteIdx and curInfo carry each
 * request's context over to its ack. Once the rows are bound, a one-second coroutine loop updates
 * the refill countdown; when it runs out, the loop refetches friend data and reopens the friends
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class FriendsList : FriendsTab, FriendsScrollDelegate
{
    /// <summary>
    /// Holds the UI references for one row, plus the friend's nickname_no, which is used to match
    /// server results to the row. isSendedRequest copies the cache's isAlreadySend flag and stops a
    /// second heart being sent from this row.
    /// </summary>
    public class ItemDef
    {
        public Text txtNickName;
        public Text txtTotalGold;
        public bool isSendedRequest;
        public tk2dSprite heartSprite;
        public tk2dSprite heartBoxSprite;
        public string profile_url;
        public Vector3 profilePos;
        public long nickname_no;
    }


    public GameObject objBody;
    public FriendsListScrollController friendsListScrollController;

    public ProfileImageMgr profileImageMgr;

    public UnityEngine.UI.Text txtNoneFriends;
    public UnityEngine.UI.Text txtFriendsCount;

    /// <summary>
    /// Friend count taken in the last DoCreateList; it is 0 when the cached list is null.
    /// </summary>
    private int nFriendsCount;

    /// <summary>
    /// nickname_no values of the heart request in flight. Both send paths clear and refill it, and
    /// the ack handler reads its count as the number requested, then removes the ids that failed.
    /// </summary>
    private List<long> _curIdxes = new List<long>();
    /// <summary>
    /// Cache entry picked in DeleteFriend; the delete ack handler removes this exact entry from the
    /// cache.
    /// </summary>
    private L_FriendProfileInfo curInfo;
    /// <summary>
    /// Row index picked in OnClickDeleteBox. DeleteFriend reads it to find the cache entry, and the
    /// ack handler reads it for the nickname it shows.
    /// </summary>
    private int _deleteIdx;

    /// <summary>
    /// Rebuilt in SetItemDef; index i matches items[i] and the cached list's entry i.
    /// </summary>
    public List<ItemDef> itemDefs;
    public List<Transform> items;

    //Refill TME
    public Text txtRefillTime;

    /// <summary>
    /// Format text loaded in SetItemDef; its first placeholder receives the remaining time.
    /// </summary>
    public string strtxtRefillTime;

    /// <summary>
    /// Handlers exist only while this component is enabled. OnDisable removes the same delegates,
    /// so acks that arrive while it is disabled are not handled here.
    /// </summary>
    void OnEnable()
    {
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestMailTicketByFriendUidAck>(G2C_RequestMailTicketByFriendUidAckReceive);
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestDeleteFriendAck>(G2C_RequestDeleleFriendAckHandler);
    }

    void OnDisable()
    {
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestMailTicketByFriendUidAck>(G2C_RequestMailTicketByFriendUidAckReceive);
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestDeleteFriendAck>(G2C_RequestDeleleFriendAckHandler);
    }

    public override void DoActive()
    {
        objBody.SetActive(true);

        // Rows are rebuilt only when the cache is not initialized. SetItemDef sets the flag to
        // true; ResetRemindTime and the accept path in FriendsRequest set it to false, which
        // forces a rebuild on the next activation.
        if (StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).isInitialized == false)
            DoCreateList();

        // Invoke calls the method by name 0.1 s later, so the count text updates after activation
        // rather than during it.
        Invoke("SetFriendsCount", 0.1f);
    }

    public override void DoDective()
    {
        objBody.SetActive(false);
    }

    public override void DoCreateList()
    {
        base.DoCreateList();
        // The indicator shown here is hidden at the end of SetItemDef, once the rows are bound.
        Indicator.inst.View(null, true);

        List<L_FriendProfileInfo> list = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).list;
        if (list != null)
            nFriendsCount = list.Count;
        else
            nFriendsCount = 0;

        // With no friends, the scroll controller is asked for zero rows and the empty-list text is
        // shown instead.
        if(nFriendsCount <= 0)
        {
            friendsListScrollController.Create(ref items, this, 0);
            txtNoneFriends.gameObject.SetActive(true);
        }
        else
        {
            friendsListScrollController.Create(ref items, this, nFriendsCount);
            txtNoneFriends.gameObject.SetActive(false);
        }
     
    }

    void SetFriendsCount()
    {
        // The format receives the current count and the max text, so a format such as "{0}/{1}"
        // with 7 friends gives "7/" followed by the max text.
        string format = TextManager.GetText("txtFriendsCount");

        string curFriendsSize = "0";
        List<L_FriendProfileInfo> list = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).list;
        if (list != null)
            curFriendsSize = list.Count.ToString();

        string maxFriendsSize = TextManager.GetText("txtFriendsMAX_COUNT");

        txtFriendsCount.text = string.Format(format, curFriendsSize, maxFriendsSize); 
    }

    public override void DoRefresh()
    {
        base.DoRefresh();
    }

    /// <summary>
    /// 모두에게 보내기 버튼을 눌렀을때 처리
    /// </summary>
    void OnClickSendOfAll()
    {
        Debug.Log("OnClickSendOfAll()");
        // Collects only rows not yet marked sent. With five rows of which two are marked, three
        // ids are sent. If none are left, the method returns before the indicator or any request.
        _curIdxes.Clear();

        int i;
        for (i = 0; i < itemDefs.Count; i++)
        {
            if (!itemDefs[i].isSendedRequest)
                _curIdxes.Add(itemDefs[i].nickname_no);
        }

        if (_curIdxes.Count == 0)
            return;

        Indicator.inst.View(null, true);

        C2G_RequestMailTicketByFriendUid p = new C2G_RequestMailTicketByFriendUid();
        p.friend_nickname_no = _curIdxes;
        BRIVONOR.Singleton<Network>.Instance.SendPacket(p);
    }

    /// <summary>
    /// 하트 버튼을 눌렀을때 처리
    /// </summary>
    void OnClickHeartBox(int _messageIndex)
    {
        Debug.Log("OnClickHeartBox() called _messageIndex = " + _messageIndex);

        //하트를 이미 보내줫음
        if (itemDefs[_messageIndex].isSendedRequest)
        {
                    // An already-sent row gets an alert and no request, so _curIdxes keeps the ids
                    // of the previous send.
                    string text1 = TextManager.GetText("txtFriendsSended");
                    string text3 = TextManager.GetText("txtConfirm");

                    GameObject alertPopup_ = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
                    alertPopup_.GetComponent<AlertPopup>().Init(string.Empty, text1, text3, null);

                    return;
        }

        // The single send reuses the shared id list with one entry, so the ack handler sees
        // friend_cnt = 1.
        _curIdxes.Clear();
        _curIdxes.Add(itemDefs[_messageIndex].nickname_no);

        Indicator.inst.View(null, true);

        C2G_RequestMailTicketByFriendUid p1 = new C2G_RequestMailTicketByFriendUid();
        p1.friend_nickname_no = _curIdxes;
        BRIVONOR.Singleton<Network>.Instance.SendPacket(p1);
    }

    void G2C_RequestMailTicketByFriendUidAckReceive(G2C_RequestMailTicketByFriendUidAck packet)
    {
        // Hides the indicator shown by either send path.
        Indicator.inst.Hide();

        // Captured before failed ids are removed from _curIdxes, so it stays the number requested.
        int friend_cnt = _curIdxes.Count;
        int nErrCount = 0;
        int nFriendCount = 0;

        Debug.LogWarning(packet.result_code);

        if (packet.result_code == 0)
        {
            // Each result is matched to the row with the same nickname_no. A result with no
            // matching row, or with a code not listed below, changes no counter and so counts as a
            // success in the arithmetic after the loop.
            for(int i = 0; i < packet.ticket_result.Count; i++)
            {
                L_RequetTicketResult reqResult = packet.ticket_result[i];

                Debug.Log(i + " " + reqResult.nickname_no);
                Debug.Log(i + " " + reqResult.result_code.ToString());

                for (int j = 0; j < itemDefs.Count; j++)
                {
                    Debug.Log(j + " " + itemDefs[j].nickname_no);

                    if (itemDefs[j].nickname_no != reqResult.nickname_no)
                        continue;

                    Debug.LogWarning("보낸사람의 nickname_no: " + reqResult.nickname_no);

                    switch (reqResult.result_code)
                    {
                        case eResultCode.SUCCESS:
                            itemDefs[j].heartSprite.color = Color.gray;
                            itemDefs[j].heartBoxSprite.color = Color.gray;
                            // The row turns gray and blocks further sends. The cache entry is also
                            // flagged below, because SetItemDef copies isAlreadySend when rows are
                            // rebuilt.
                            itemDefs[j].isSendedRequest = true;

                            if(StoveManager.inst.friendStatus != null)
                            {
                                List<L_FriendProfileInfo> list = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).list;
                                if(list != null)
                                {
                                    for(int k = 0; k < list.Count; k++)
                                    {
                                        if(list[k].userProfileInfo.nickname_no == reqResult.nickname_no)
                                        {
                                            list[k].isAlreadySend = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            break;

                        case eResultCode.INVALID_ERROR:
                            nErrCount++;
                            _curIdxes.Remove(itemDefs[j].nickname_no);
                            break;

                        case eResultCode.DELETED_FRIEND:
                            nFriendCount++;
                            _curIdxes.Remove(itemDefs[j].nickname_no);
                            break;

                        case eResultCode.ALREADY_REGISTED:
                            nErrCount++;
                            _curIdxes.Remove(itemDefs[j].nickname_no);
                            break;
                    }
                    // Stops at the first matching row, so each result affects one row at most.
                    break;
                }                
            }

            // Successes are friend_cnt minus the failures. For example, 5 requested with one
            // INVALID_ERROR and one DELETED_FRIEND gives 5 - (1 + 1) = 3, which is formatted into
            // the message.
            if ((friend_cnt - (nErrCount + nFriendCount)) > 0)
            {
                // Both branches show the same text key with the success count; only the log line
                // differs.
                if ((nErrCount + nFriendCount) > 0)
                {
                    Debug.LogWarning("Any SUCCESS. COUNT: " + _curIdxes.Count);

                    string text1 = TextManager.GetText("txtFriendsHeartSendSucc_ANY");
                    text1 = string.Format(text1, (friend_cnt - (nErrCount + nFriendCount)).ToString());
                    string text3 = TextManager.GetText("txtCommonConfirm");

                    GameObject alertPopup_ = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
                    alertPopup_.GetComponent<AlertPopup>().Init(string.Empty, text1, text3, null);
                }
                else
                {
                    Debug.LogWarning("EVERYONE SUCCESS. COUNT: " + _curIdxes.Count);

                    string text1 = TextManager.GetText("txtFriendsHeartSendSucc_ANY");
                    text1 = string.Format(text1, (friend_cnt - (nErrCount + nFriendCount)).ToString());
                    string text3 = TextManager.GetText("txtCommonConfirm");

                    GameObject alertPopup_ = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
                    alertPopup_.GetComponent<AlertPopup>().Init(string.Empty, text1, text3, null);
                }
            }
            else
            {
                // Reached when the failures add up to at least friend_cnt; the message is
                // formatted with the full requested count.
                Debug.LogError("packet.result_message: " + packet.result_message);

                string text1 = TextManager.GetText("txtFriendsHeartSendFail_ALL");
                text1 = string.Format(text1, friend_cnt.ToString());
                string text3 = TextManager.GetText("txtCommonConfirm");

                GameObject alertPopup_ = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
                alertPopup_.GetComponent<AlertPopup>().Init(string.Empty, text1, text3, null);
            }
        }
        else
        {
            // A nonzero overall result changes no row or cache flag and reports the whole request
            // as failed.
            Debug.LogError("packet.result_message: " + packet.result_message);

            string text1 = TextManager.GetText("txtFriendsHeartSendFail_ALL");
            text1 = string.Format(text1, friend_cnt); 
            string text3 = TextManager.GetText("txtCommonConfirm");

            GameObject alertPopup_ = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
            alertPopup_.GetComponent<AlertPopup>().Init(string.Empty, text1, text3, null);
        }
    }

    /// <summary>
    /// 휴지통 버튼을 눌렀을때 처리
    /// </summary>
    void OnClickDeleteBox(int _messageIndex)
    {
        // Stores the row index for DeleteFriend, which runs as the confirm popup's yes callback;
        // the no button passes null.
        Debug.Log("OnClickHeartBox() called _messageIndex = " + _messageIndex);

        _deleteIdx = _messageIndex;

        GameObject confirmPopup_ = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
        string text = TextManager.GetText("txtFriendRemoveQuestion");
        confirmPopup_.GetComponent<ConfirmPopup>().Init(string.Empty, string.Format(text, itemDefs[_messageIndex].txtNickName.text), TextManager.GetText("txtCommonYes"), TextManager.GetText("txtCommonNo"), DeleteFriend, null);
    }

    /// <summary>
    /// 친구 삭제 부분
    /// </summary>
    void DeleteFriend()
    {
        Debug.Log("DeleteFriend()\n" + itemDefs[_deleteIdx].txtNickName.text);

        C2G_RequestDeleteFriend p = new C2G_RequestDeleteFriend();
        // Indexes the cached list by row index, which relies on row i matching list entry i as set
        // up in SetItemDef.
        curInfo = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).list[_deleteIdx];
        p.nickname_no = curInfo.userProfileInfo.nickname_no;
        p.nickname = curInfo.userProfileInfo.nickname;
        BRIVONOR.Singleton<Network>.Instance.SendPacket(p);
    }

    void G2C_RequestDeleleFriendAckHandler(G2C_RequestDeleteFriendAck packet)
    {
        Indicator.inst.Hide();

        if (packet.result_code == 0)
        {
            // Removes the cached entry. The rows are rebuilt only when the player presses OK,
            // because DoCreateList is the popup's callback, so the old row still supplies the
            // nickname here.
            StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).RemoveInfo(curInfo);

            GameObject alertPopup_ = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
            string text = TextManager.GetText("txtFriendRemoveAsk");
            alertPopup_.GetComponent<AlertPopup>().Init(string.Empty, string.Format(text, itemDefs[_deleteIdx].txtNickName.text), TextManager.GetText("txtCommonConfirm"), new AlertPopup.delegateOnOkButton(DoCreateList));
        }
        else
        {
            Debug.LogError("packet.result_message: " + packet.result_message);

            // On failure the cache is left unchanged and the alert is picked by result code.
            NetworkManager.inst.OnAlert(packet.result_code, null);
        }
    }

    /// <summary>
    /// Receives the built row transforms from the scroll controller, which was given this object as
    /// its delegate in DoCreateList.
    /// </summary>
    public void FinishCreateList(List<Transform> trs)
    {
        items = trs;
        SetItemDef();
    }

    void SetItemDef()
    {
        itemDefs = new List<ItemDef>();
        List<L_FriendProfileInfo> list = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).list;

        // Pairs row i with cached friend i, so the row count must not be larger than the cached
        // list.
        for (int i = 0; i < items.Count; i++)
        {
            ItemDef def = new ItemDef();
            def.txtNickName = items[i].Find("Item/txtFriendsSize_Nickname").GetComponent<Text>();
            def.txtNickName.text = GlobalVar.WordLengthCalculator(list[i].userProfileInfo.nickname, 12);
            def.txtTotalGold = items[i].Find("Item/txtFriendsSize_Gold").GetComponent<Text>();
            def.txtTotalGold.text = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(list[i].userProfileInfo.total_gold);
            def.isSendedRequest = false;
            def.heartSprite = items[i].Find("Item/btnHeart/sprite-Heart").GetComponent<tk2dSprite>();
            def.heartBoxSprite = items[i].Find("Item/btnHeart").GetComponent<tk2dSprite>();

            /////////////////////////////
            // Image Load
            def.profile_url = list[i].userProfileInfo.profile_img_url;
            // Image position is taken from the placeholder sprite and moved one unit in z.
            def.profilePos = items[i].Find("Item/PictureBG/ProfileSprite").transform.position;
            def.profilePos.z -= 1f;
            def.nickname_no = list[i].userProfileInfo.nickname_no;
            // Restores the sent state from the cache, so rows rebuilt after a send stay gray.
            if (list[i].isAlreadySend)
            {
                def.heartSprite.color = Color.gray;
                def.heartBoxSprite.color = Color.gray;
                def.isSendedRequest = true;
            }

            profileImageMgr.DrawImage(def.profile_url, def.profilePos, items[i]);
            /////////////////////////////

            itemDefs.Add(def);
        }


        // Lets DoActive skip rebuilding until something marks the cache uninitialized again.
        StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).isInitialized = true;

        Indicator.inst.Hide();

        Invoke("SetFriendsCount", 0.01f);

        // Invoke calls by name without arguments, so it reaches the parameterless overload. The
        // coroutine started below then keeps the countdown ticking.
        Invoke("ResetRemindTime", 0.01f);
        strtxtRefillTime = TextManager.GetText("txtRefillTime");

        StartCoroutine(corRefilTime());
    }

    /// <summary>
    /// One tick: waits one second, then calls ResetRemindTime(true), which starts this coroutine
    /// again while time remains. This gives a once-per-second loop that ends when the countdown is
    /// empty.
    /// </summary>
    IEnumerator corRefilTime()
    {
            yield return new WaitForSeconds(1f);
            ResetRemindTime(true);
    }

    /// <summary>
    /// When friendsHeartSendRemindTime is 0, the target is the next midnight plus 5 s after the
    /// current time; for example, 23:59:50 gives 15 s. Otherwise it uses dtHeartSendUnLockTime. The
    /// result is empty when the target is not in the future.
    /// </summary>
    string getRefillTime()
    {
        DateTime csT, endT;

        csT = ReceivedData.inst.myData.getCurrentTime();
        if (GlobalVar.friendsHeartSendRemindTime == 0)
            endT = new DateTime(csT.Year, csT.Month, csT.Day).AddDays(1).AddSeconds(5);
        else
            endT = GlobalVar.dtHeartSendUnLockTime;

        TimeSpan ts = endT - csT;

        if (ts.TotalSeconds > 0)
            return RetroUtil.GetRemindTimeFromYYDDHHMMSS(csT, endT);
        else
            return string.Empty;
    }

    /// <summary>
    /// Wrapper for Invoke; it passes false, so it updates the text once without starting another
    /// tick.
    /// </summary>
    void ResetRemindTime()
    {
        ResetRemindTime(false);
    }

    void ResetRemindTime(bool __recall)
    {
        string needSecondToTime = getRefillTime();

        // The countdown has ended: clear the remind time, mark the cache for rebuild, request
        // fresh friend data, and register a handler that removes itself on its first ack, where
        // the indicator is also hidden.
        if (string.IsNullOrEmpty(needSecondToTime))
        {
            GlobalVar.friendsHeartSendRemindTime = 0;
            if (StoveManager.inst != null && StoveManager.inst.friendStatus != null && StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends) != null)
                StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).isInitialized = false;

            StoveManager.FriendStatus.FriendList friendLists = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends);

            C2G_RequestGetFriendData packet = new C2G_RequestGetFriendData();
            BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
            BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestGetFriendDataAck>(GetFriendsListAndReCreate);
            Indicator.inst.View(null, true);
        }
        else
        {
            // Shows the remaining time; only the coroutine path, with __recall set to true,
            // schedules the next tick.
            txtRefillTime.text = string.Format(strtxtRefillTime, getRefillTime());

            if (__recall)
                StartCoroutine(corRefilTime());
        }
    }

    /// <summary>
    /// One-shot ack handler; it unregisters itself right away, so each request from ResetRemindTime
    /// is handled once.
    /// </summary>
    void GetFriendsListAndReCreate(G2C_RequestGetFriendDataAck packet)
    {
        Indicator.inst.Hide();
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestGetFriendDataAck>(GetFriendsListAndReCreate);

        // The cache is replaced only when a list arrives and the result is not the cooldown code;
        // the popup is reopened either way.
        if (packet.friend_list != null && packet.result_code != eResultCode.STILL_GET_COOL_TIME)
        {
            StoveManager.inst.friendStatus.setFriendInfo(packet.friend_list);
        }

        // Removing the popup prefab and loading it again, then calling Init, rebuilds the friends
        // UI from the current cache.
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.FRIENDS_POPUP);
        GameObject pop = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.FRIENDS_POPUP);

        pop.GetComponent<Friends>().Init();
    }
}
