/*
 * Runs the incoming friend-request tab. It lists the cached request entries and lets the player
 * accept or refuse one at a time through a single permit request. Rows are built the same way as
 * on the friends tab: DoCreateList, then the scroll controller, then FinishCreateList, then
 * SetItemDef, which pairs row i with request i. A click stores the row index and the accept flag
 * in fields that the ack handler reads. A successful accept moves the entry into the my-friends
 * cache and adds any reward mails to the player's mail list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FriendsRequest : FriendsTab, FriendsScrollDelegate
{
    /// <summary>
    /// UI references for one request row. It holds no id, so rows are tied to requests only by
    /// index.
    /// </summary>
    public class ItemDef
    {
        public UnityEngine.UI.Text txtNickName;
        public UnityEngine.UI.Text txtTotalGold;
        public string profile_url;
        public Vector3 profilePos;
        public tk2dButton btnAccept;
        public tk2dButton btnRefusal;
    }

    public GameObject objBody;
    public FriendsListScrollController friendsListScrollController;

    public ProfileImageMgr profileImageMgr;

    public UnityEngine.UI.Text txtFriendsCount;

    /// <summary>
    /// Set on each click and read by the ack handler; only the latest click's values are kept.
    /// </summary>
    int _curMessageIndex;
    L_FriendProfileInfo curInfo;
    bool _isAgreement;

    public List<ItemDef> itemDefs;
    public List<Transform> items;

    public override void DoActive()
    {
        objBody.SetActive(true);

        // Rebuilds the rows only when the request cache is marked uninitialized; SetItemDef sets
        // the flag back to true.
        if(StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).isInitialized == false)
            DoCreateList();
    }

    public override void DoDective()
    {
        objBody.SetActive(false);
        // Refreshes the count text 0.01 s after the tab is hidden.
        Invoke("SetFriendsCount", 0.01f);
    }

    public override void DoCreateList()
    {
        base.DoCreateList();
        Indicator.inst.View(null, true);

        List<L_FriendProfileInfo> list = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).list;

        // A null or empty list asks for zero rows; this tab shows no empty-list text.
        if (list == null || list.Count == 0)
            friendsListScrollController.Create(ref items, this, 0);
        else
            friendsListScrollController.Create(ref items, this, list.Count);
    }

    void SetFriendsCount()
    {
        // Shows the number of pending requests together with the max text.
        string format = TextManager.GetText("txtFriendsREQUEST_Body_1");

        string curFriendsSize = "0";
        List<L_FriendProfileInfo> list = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).list;
        if (list != null)
            curFriendsSize = list.Count.ToString();

        string maxFriendsSize = TextManager.GetText("txtFriendsMAX_COUNT");

        txtFriendsCount.text = string.Format(format, curFriendsSize, maxFriendsSize); 
    }

    public override void DoRefresh()
    {
        base.DoRefresh();
    }

    void OnEnable()
    {
        // The handler exists only while enabled; OnDisable removes the same delegate.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPermitFrinedAck>(G2C_RequestPermitFrinedAckHandler);
    }
    void OnDisable()
    {
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPermitFrinedAck>(G2C_RequestPermitFrinedAckHandler);
    }

    /// <summary>
    /// 수락 버튼을 눌렀을때 처리
    /// </summary>
    void OnClickAccept(int _messageIndex)
    {
        // Accept and refusal send the same packet; they differ only in bAgreement.
        Indicator.inst.View(null, true);
        Debug.Log("OnClickAccept()\n_messageIndex = " + _messageIndex);

        _curMessageIndex = _messageIndex;
        C2G_RequestPermitFrined p = new C2G_RequestPermitFrined();
        curInfo = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).list[_messageIndex];
        p.nickname = curInfo.userProfileInfo.nickname;
        p.nickname_no = curInfo.userProfileInfo.nickname_no;
        // Sets both the packet flag and _isAgreement, which the ack handler uses to pick its
        // branch.
        p.bAgreement = _isAgreement = true;
        BRIVONOR.Singleton<Network>.Instance.SendPacket(p);
    }

    /// <summary>
    /// 거부 버튼을 눌렀을때 처리
    /// </summary>
    void OnClickRefusal(int _messageIndex)
    {
        Indicator.inst.View(null, true);
        Debug.Log("OnClickRefusal()\n_messageIndex = " + _messageIndex);
        
        _curMessageIndex = _messageIndex;
        C2G_RequestPermitFrined p = new C2G_RequestPermitFrined();
        curInfo = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).list[_messageIndex];
        p.nickname = curInfo.userProfileInfo.nickname;
        p.nickname_no = curInfo.userProfileInfo.nickname_no;
        p.bAgreement = _isAgreement = false;
        BRIVONOR.Singleton<Network>.Instance.SendPacket(p);
    }

    void G2C_RequestPermitFrinedAckHandler(G2C_RequestPermitFrinedAck packet)
    {
        Indicator.inst.Hide();

        // Looks up the entry again by the stored index when the ack arrives, which relies on the
        // cache being unchanged since the click.
        curInfo = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).list[_curMessageIndex];

        if (packet.result_code == 0)
        {
            // The friend count from the ack is stored before either branch runs.
            StoveManager.inst.friendStatus.friendCount = packet.friend_count;

            if (_isAgreement)   // 수락버튼 클릭
            {
                // The new my-friends entry copies only the nickname, id and image URL, with status
                // 1; other fields keep their defaults.
                L_FriendProfileInfo pro = new L_FriendProfileInfo();
                pro.userProfileInfo = new UserProfileInfo();
                pro.status = 1;
                pro.userProfileInfo.nickname = curInfo.userProfileInfo.nickname;
                pro.userProfileInfo.nickname_no = curInfo.userProfileInfo.nickname_no;
                pro.userProfileInfo.profile_img_url = curInfo.userProfileInfo.profile_img_url;
                StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).AddInfo(pro);
                // Marks the my-friends cache uninitialized so FriendsList.DoActive rebuilds its
                // rows next time.
                StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).isInitialized = false;
                StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).RemoveInfo(curInfo);
                StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).isInitialized = false;
                // Rebuilds this tab without the accepted request.
                DoCreateList();
            }
            else // 거절버튼 클릭
            {
                StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).RemoveInfo(curInfo);
                StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).isInitialized = false;
                DoCreateList();
                // A refusal returns here, so no popup is shown and no mail is added.
                return;
            }

            GameObject alertPopup_ = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
            string text = TextManager.GetText("txtFriendsREQUEST_AcceptResult");
            text = string.Format(text, curInfo.userProfileInfo.nickname);
            // curInfo still holds the accepted entry after its removal from the cache, so its
            // nickname can be formatted into the message.
            alertPopup_.GetComponent<AlertPopup>().Init(string.Empty, text, string.Empty, null);

            // Adds the reward mails only after the caches have been updated and the popup has been
            // shown.
            AddRewardMail(packet.mails_info);
        }
        else
        {
            Debug.LogError("packet.result_message: " + packet.result_message);

            // On failure the entry is still removed, and OnAlert receives DoCreateList so the list
            // is rebuilt after the alert.
            StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).RemoveInfo(curInfo);
            StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).isInitialized = false;

            NetworkManager.inst.OnAlert(packet.result_code, DoCreateList);
        }
    }

    /// <summary>
    /// Wraps each mail from the ack in a MyMail and appends it to the player's mail list; a null or
    /// empty list only logs.
    /// </summary>
    void AddRewardMail(List<L_MailInfo> __rewardMails)
    {
        if(__rewardMails == null || __rewardMails.Count == 0)
        {
            Debug.LogWarning("## Friends Add Reward: ##\nMail is null or count 0.");
            return;
        }

        for (int i = 0; i < __rewardMails.Count; i++)
        {
            MyMail _myMail = new MyMail();
            _myMail.SetData(__rewardMails[i]);
            ReceivedData.inst.myData.myMails.Add(_myMail);
        }

        Debug.LogWarning("## Friends Add Reward ##:" + __rewardMails.Count);
    }

    public void FinishCreateList(List<Transform> trs)
    {
        items = trs;
        SetItemDef();
    }

    void SetItemDef()
    {
        itemDefs = new List<ItemDef>();
        List<L_FriendProfileInfo> list = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).list;

        // Pairs row i with request i, so the row count must not be larger than the cached list.
        for (int i = 0; i < items.Count; i++)
        {
            ItemDef def = new ItemDef();
            def.txtNickName = items[i].Find("Item/txtFriendsSize_Nickname").GetComponent<UnityEngine.UI.Text>();
            def.txtNickName.text = GlobalVar.WordLengthCalculator(list[i].userProfileInfo.nickname, 12);
            def.txtTotalGold = items[i].Find("Item/txtFriendsSize_Gold").GetComponent<UnityEngine.UI.Text>();
            def.txtTotalGold.text = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(list[i].userProfileInfo.total_gold);
            def.btnAccept = items[i].Find("Item/btnAccept").GetComponent<tk2dButton>();
            def.btnRefusal = items[i].Find("Item/btnRafusal").GetComponent<tk2dButton>();


            /////////////////////////////
            // Image Load
            def.profile_url = list[i].userProfileInfo.profile_img_url;
            def.profilePos = items[i].Find("Item/PictureBG/ProfileSprite").transform.position;
            // Image position is taken from the placeholder sprite and moved one unit in z.
            def.profilePos.z -= 1f;

            profileImageMgr.DrawImage(def.profile_url, def.profilePos, items[i]);
            /////////////////////////////

            itemDefs.Add(def);
        }

        // Lets DoActive skip rebuilding until an ack marks the cache uninitialized.
        StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).isInitialized = true;

        Indicator.inst.Hide();

        Invoke("SetFriendsCount", 0.1f);
    }
}
