/*
 * Shows the player's received mails as rows in a tk2d scroll area and handles claiming a mail
 * through the server. Awake takes the shared mail list from ReceivedData. Start loads the button
 * labels and count, groups the mails into ItemDef rows by type in a fixed order, instantiates one
 * row prefab per ItemDef, and may schedule a one-time alert when the mailbox cap was hit. Before a
 * request, a row calls SetCurrentPacketData. When the use-by-seq ack arrives, those stored values
 * decide the local reward and the popup. DeleteItemDef then removes the row's mails from the
 * shared list and reloads the whole mailbox prefab.
 */
using BRIVONOR;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailboxScrollController : tk2dUIBaseDemoController, MailUseDelegate
{
    public enum eButtonTextType
    {
        GET,
        SEND,
        NOTIFY,
    }

    public Text txtTotalMailCount;
    /// <summary>
    /// The next row id handed out by CreateBundle, starting at 0. GetItemDef and UsedMail look rows
    /// up by it.
    /// </summary>
    private int _curIdx;
    /// <summary>
    /// The rows in display order, filled only by SortMails; CreateScrollList makes one scroll item
    /// for each entry.
    /// </summary>
    public List<ItemDef> itemDefs = new List<ItemDef>();
    public tk2dUILayout prefabItem;
    public tk2dUIScrollableArea scrollableArea;
    /// <summary>
    /// After Awake this is the same list object as ReceivedData's myMails, so removing mails here
    /// also changes the shared player data.
    /// </summary>
    public List<MyMail> allMailList;                        //not sorted concrect list
    public Text txtMail_NeedHaveMail;

    private string btnText_GET = string.Empty;
    private string btnText_SEND = string.Empty;
    private string btnText_NOTIFY = string.Empty;

    /// <summary>
    /// _isMaxMail is set once the cap stops bundling. _maxInitialize counts mails placed into rows.
    /// _curInitialize counts EndOfInitilizeHandler calls.
    /// </summary>
    private bool _isMaxMail = false;
    private int _maxInitialize = 0;
    private int _curInitialize = 0;

    [Serializable]
    public class ItemDef
    {
        /// <summary>
        /// idx comes from _curIdx, and data is copied from the first mail of the row.
        /// </summary>
        public int idx;
        public eMailType type;
        public string data = string.Empty;

        /// <summary>
        /// Holds between one and the bundle size of mails, all of the same type.
        /// </summary>
        public List<MyMail> mailList = new List<MyMail>();
    }

    private void OnEnable()
    {
        Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestMailUseBySeqAck>(new NetworkHandler.delegateOnReceivedPacket<G2C_RequestMailUseBySeqAck>(OnG2C_RequestMailUseBySeqAckHandler));
    }

    private void OnDisable()
    {
        Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestMailUseBySeqAck>(new NetworkHandler.delegateOnReceivedPacket<G2C_RequestMailUseBySeqAck>(OnG2C_RequestMailUseBySeqAckHandler));
    }

    private void Awake()
    {
        // Awake runs before Start, so the list is set before Start reads its Count.
        allMailList = ReceivedData.inst.myData.myMails;
    }

    private void Start()
    {
        // An empty list only shows the notice; SortMails then returns early and no rows are made.
        if (allMailList.Count == 0)
        {
            txtMail_NeedHaveMail.gameObject.SetActive(true);    
        }
        

        // The order matters. SortMails must fill itemDefs before CreateScrollList instantiates
        // rows, and ShowPopup reads the _isMaxMail flag that SortMails sets.
        SetButtonTexts();
        SetTextMailCount();
        SortMails();
        CreateScrollList();
        ShowPopup();
    }

    #region 텍스트 관련

    private void SetButtonTexts()
    {
        btnText_GET = TextManager.GetText("txtMail_BtnMessage_GET");
        btnText_SEND = TextManager.GetText("txtMail_BtnMessage_SEND");
        btnText_NOTIFY = TextManager.GetText("txtMail_BtnMessage_NOTIFY");
    }

    /// <summary>
    /// Returns the label cached by SetButtonTexts; before that runs, or for an unhandled value, it
    /// returns an empty string.
    /// </summary>
    public string GetText(eButtonTextType btnType)
    {
        switch (btnType)
        {
            case eButtonTextType.GET    : return btnText_GET;
            case eButtonTextType.SEND   : return btnText_SEND;
            case eButtonTextType.NOTIFY : return btnText_NOTIFY;
        }

        return string.Empty;
    }

    /// <summary>
    /// The displayed count is capped. With maxMailCount 100 and 130 mails, the label reads "100".
    /// </summary>
    private void SetTextMailCount()
    {
        if (allMailList == null)
        {
            txtTotalMailCount.text = "0";
            return;
        }

        else
        {
            if (GetMailCount() >= GlobalVar.maxMailCount)
            {
                txtTotalMailCount.text = GlobalVar.maxMailCount.ToString();
            }
            else
            {
                txtTotalMailCount.text = GetMailCount().ToString();
            }
        }
    }
    #endregion 텍스트 관련

    /// <summary>
    /// Reads ReceivedData directly rather than allMailList, and treats a null list as 0.
    /// </summary>
    private int GetMailCount()
    {
        int count = 0;
                
        List<MyMail> myMailDatas = ReceivedData.inst.myData.myMails;
        if(myMailDatas == null)
        {
            return 0;
        }
        count = myMailDatas.Count;

        return count;
    }

    #region 제목으로 소팅

    // sort all mails by title
    private void SortMails()
    {
        // Returns on a null or empty list. Otherwise the && chain below calls CreateBundle once
        // per mail type, in that order. It stops at the first call that returns false, so later
        // types get no rows. The second argument is the number of mails per row: 5 for
        // TICKET_RESPONSE and TICKET_REQUEST, and 1 for every other type.
        if (allMailList == null || allMailList.Count == 0)
        {
            Debug.LogError("받은 메일이 없습니다.");
            return;
        }
                //메일 정리
        if (CreateBundle(eMailType.NONE,                   1) &&
            CreateBundle(eMailType.RUBY_EVENT,             1) &&
            CreateBundle(eMailType.GOLD_EVENT,             1) &&
            CreateBundle(eMailType.TICKET_EVENT,           1) &&
            CreateBundle(eMailType.TICKET_RESPONSE,        5) &&
            CreateBundle(eMailType.TICKET_REQUEST,         5) &&
            CreateBundle(eMailType.RUBY_GIFT,              1) &&
            CreateBundle(eMailType.GOLD_GIFT,              1) &&
            CreateBundle(eMailType.TICKET_GIFT,            1) &&
            CreateBundle(eMailType.ITEM_GIFT,              1) &&
            CreateBundle(eMailType.ETC_GIFT,               1) &&
            CreateBundle(eMailType.RUBY_RECOMMEND,         1) &&
            CreateBundle(eMailType.ITEM_EVENT,             1) &&
            CreateBundle(eMailType.THEME_EVENT,            1) &&
            CreateBundle(eMailType.CODE_EVENT,             1) &&
            CreateBundle(eMailType.FRIEND_10_RUBY,         1) &&
            CreateBundle(eMailType.FRIEND_20_RUBY,         1) &&
            CreateBundle(eMailType.FRIEND_30_RUBY,         1) &&
            CreateBundle(eMailType.GACHA_COUPON_EVENT,     1) &&
            CreateBundle(eMailType.MUSIC_CHOICE_EVENT,     1) &&
            CreateBundle(eMailType.GOLD_BOOSTER_EVNET,     1) &&
            CreateBundle(eMailType.GOLD_LUCKY_BOX_EVENT,   1) )
        {
            Debug.Log("전체 메일 표시 됨.");
        }
    }
    #endregion 소팅

    #region 소팅 시키는 구간
    /// <summary>
    /// Collects every mail of one type, in list order, and splits them into rows of up to count
    /// mails, appending each row to itemDefs. It returns false when the mail cap is reached, which
    /// ends the chain in SortMails.
    /// </summary>
    private bool CreateBundle(eMailType type, int count)
    {
        bool result = true;

        if (_maxInitialize > GlobalVar.maxMailCount)
        {
            Debug.LogError("메일의 갯수가 " + GlobalVar.maxMailCount.ToString() + "개를 초과하여. " +
                            (allMailList.Count - _maxInitialize).ToString() + "개의 메일이 표시되지 않았습니다.");
            _isMaxMail = true;

            return false;
        }

        //타입별 메일 데이터 분류
        List<MyMail> bundleMails = new List<MyMail>();
        // Each taken mail raises the running total shared across all types. That total is what
        // limits the whole list to maxMailCount.
        for (int i = 0; i < allMailList.Count; i++)
        {
            MyMail myMail = allMailList[i];
            if (myMail.mail_type == type)
            {
                // Once the total reaches the cap, the rest of this type's mails are dropped. The
                // mails already collected still become rows, because the method continues below
                // with result set to false.
                if (_maxInitialize >= GlobalVar.maxMailCount)
                {
                    Debug.LogError(type + " 메일의 갯수가 " + GlobalVar.maxMailCount.ToString() + "개를 초과하여. " +
                                   (allMailList.Count - _maxInitialize).ToString() + "개의 메일이 표시되지 않았습니다.");
                    _isMaxMail = true;
                    result = false;

                    break;
                }

                _maxInitialize++;
                bundleMails.Add(myMail);
            }
        }

        //해당 성격의 메일이 없다.
        if (bundleMails.Count == 0)
        {
            return true;
        }

        int bundleCount = 0;
        ItemDef itemDef = null;

        //한 줄 개수만큼 메세지를 보냄.
        for (int i = 0; i < bundleMails.Count; i++)
        {
            if (bundleCount == 0)
            {
                itemDef = new ItemDef();

                itemDef.type = type;
                itemDef.idx = _curIdx++;
                // Only the first mail's data is kept on the row.
                itemDef.data = bundleMails[i].data;
            }

            itemDef.mailList.Add(bundleMails[i]);
            bundleCount++;

            //한 줄을 가득 채운다.
            if (bundleCount == count)
            {
                itemDefs.Add(itemDef);

                bundleCount = 0;
            }
            //나눌 수 없는 나머지 메일이 표시될듯.
            else if ((i + 1) == bundleMails.Count)
            {
                itemDefs.Add(itemDef);
            }
        }

        return result;
    }
    #endregion 소팅 시키는 구간

    #region CreateScrollList

    // populate the scrollview
    void CreateScrollList()
    {
        // The template stays inactive, so only the clones are shown.
        DoSetActive(prefabItem.transform, false);
        Debug.LogWarning("itemDefs.Count: " + itemDefs.Count);
        float yPosition = 0;
        // The step is the layout's height, so the rows stack edge to edge.
        float increment = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;

        for (int i = 0; i < itemDefs.Count; i++)
        {
            tk2dUILayout item = Instantiate(prefabItem) as tk2dUILayout;
            item.transform.parent = scrollableArea.contentContainer.transform;
            item.transform.localPosition = new Vector3(0, yPosition, 0);
            DoSetActive(item.transform, true);
            // The row receives this controller, which implements MailUseDelegate, so it can call
            // back into it.
            item.GetComponent<MailboxItemTemplate>().SetData(itemDefs[i], this);
            yPosition -= increment;
        }

        // The content length is the total row height plus a fixed 4.3. For example, 3 rows of
        // height 2 end at yPosition -6, giving 10.3.
        scrollableArea.ContentLength = -yPosition + 4.3f;

        Indicator.inst.Hide();
    }
    #endregion 

    #region 팝업 표기
    void ShowPopup()
    {
        // The alert appears at most once while GlobalVar.isLookedMailBox stays true, and only when
        // the cap was hit.
        if (GlobalVar.isLookedMailBox == true)
            return;

        if (_isMaxMail == true)
        {
            GlobalVar.isLookedMailBox = true;
            _isMaxMail = false;
            // Invoke finds the method by its name string after 0.3 seconds, so renaming
            // PleaseUseAndClearMail would silently stop the alert.
            Invoke("PleaseUseAndClearMail", 0.3f);
        }
    }

    private void PleaseUseAndClearMail()
    {
        var alert = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
        alert.GetComponent<AlertPopup>().Init(string.Empty, TextManager.GetText("txtMail_GuideMailBoxIsMax"), TextManager.GetText("txtCommonYes"), null);
    }
    #endregion 팝업 표기

    #region 실제 메세지 구현 중 , 보내기 삭제 등등...
    /////////////////////////////////////////////////
    /// 실제 메세지 구현 중 , 보내기 삭제 등등...
    /////////////////////////////////////////////////
    private ItemDef GetItemDef(int idx)
    {
        // A linear search by row id; returns null when no row has that id.
        for (int i = 0; i < itemDefs.Count; i++)
        {
            if (idx == itemDefs[i].idx)
            {
                return itemDefs[i];
            }
        }

        return null;
    }

    private void RemoveItemDef(int idx)
    {
        for (int i = 0; i < itemDefs.Count; i++)
        {
            if (idx == itemDefs[i].idx)
            {
                itemDefs.Remove(itemDefs[i]);
            }
        }
    }

    /// <summary>
    /// RefreshList then removes and reloads the MAILBOX prefab, so the list shown comes from a
    /// fresh load over the now shorter shared mail list.
    /// </summary>
    public void UsedMail(int idx)
    {
        ItemDef item = GetItemDef(idx);
        RemoveMailFromServerData(item);
        RefreshList();
    }

    public void RemoveMailFromServerData(ItemDef item)
    {
        // count is how many of the row's mails are still to be removed. Mails are matched by
        // mail_seq.
        int count = item.mailList.Count;

        for (int i = 0; i < allMailList.Count; i++)
        {
            MyMail myData = (MyMail)allMailList[i];

            for (int j = 0; j < item.mailList.Count; j++)
            {
                MyMail delMail = (MyMail)item.mailList[j];

                //원본 리스트에 존재하는 메일을 찾았다.
                if (myData.mail_seq == delMail.mail_seq)
                {
                    Debug.LogWarning("---------사용 한 메일을 지운다---------" + "\n" +
                            "seq: " + myData.mail_seq + "\n" +
                            "friend_f_uid: " + myData.friend_nickname + "\n" +
                            "mail_type: " + myData.mail_type + "\n" +
                            "mail_value: " + myData.mail_value + "\n" +
                            "created_at: " + myData.str_created_at + "\n" +
                            "end_at: " + myData.str_end_at + "\n" +
                            "------------------------------------");

                    if (item.mailList.Count == 0)
                    {
                        itemDefs.Remove(item);
                    }

                    allMailList.Remove(myData);
                    // Steps i back because Remove shifted the later mails down one place, so the
                    // element now at i is checked next.
                    i--;
                    count--;

                    // Returns as soon as every mail in the row has been removed. Otherwise break
                    // moves on to the next list element.
                    if (count == 0)
                    {
                        Debug.Log("목표 갯수만큼 제거 완료.");
                        return;
                    }

                    break;
                }
            }
        }
    }

    private void RefreshList()
    {
        // The order matters: remove first, then load, so the new instance replaces this one.
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.MAILBOX);
        MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.MAILBOX);
    }

    #endregion  실제 메세지 구현 중 , 보내기 삭제 등등...

    /// <summary>
    /// Counts completion calls and logs once they equal the number of mails placed by CreateBundle.
    /// </summary>
    public void EndOfInitilizeHandler()
    {
        _curInitialize++;

        if (_curInitialize == _maxInitialize)
        {
            Debug.LogError(" ## ALL MAIL INITIALIZE FINISH ## \n" +
                            " MAIL COUNT : " + _maxInitialize);
        }
    }
   
    ///////////////////////////////////////////////
    //////////////////우편 보상 받기/////////////
    ///////////////////////////////////////////////
    private eMailType _mailtype;
    private int _value;
    private int _idx;
    private string _data = string.Empty;

    public void SetCurrentPacketData(eMailType __mailtype, int __value, int __idx, string __data)
    {
        _mailtype = __mailtype;
        _value = __value;
        _idx = __idx;
        _data = __data;
    }

    /// <summary>
    /// Applies the reward to local data only.
    /// </summary>
    private void RewardByUsedMail_Value(eMailType __mailType, int __value)
    {
        ReceivedMyData myData = ReceivedData.inst.myData;

        switch (__mailType)
        {
            case eMailType.NONE: /*전달 실패..*/ break;

            #region 감성 자극 메세지들...
            // Only TICKET_RESPONSE is capped at max_oxygen here. With a cap of 5, 4 held and a
            // value of 2, the result is 5. The gift and event ticket cases are not capped.
            case eMailType.TICKET_RESPONSE:
                myData.ticket += __value;

                //산소는 최대치를 초과하여 소유할 수 없음.
                if(myData.ticket > ReceivedData.inst.gameConfig.max_oxygen)
                {
                    myData.ticket = ReceivedData.inst.gameConfig.max_oxygen;
                }
                break;
            case eMailType.TICKET_REQUEST: break;
            #endregion 감성 자극 메세지들...
            //보상성
            case eMailType.RUBY_GIFT: myData.ruby += __value; break;
            case eMailType.GOLD_GIFT: myData.gold += __value; break;
            case eMailType.TICKET_GIFT: myData.ticket += __value; break;

            //이벤트성
            case eMailType.RUBY_EVENT: myData.ruby += __value; break;
            case eMailType.GOLD_EVENT: myData.gold += __value; break;
            case eMailType.TICKET_EVENT: myData.ticket += __value; break;

            //위키성
            case eMailType.RUBY_RECOMMEND   :
            case eMailType.FRIEND_10_RUBY   :
            case eMailType.FRIEND_20_RUBY   :
            case eMailType.FRIEND_30_RUBY   : myData.ruby += __value; break;

            //특수 아이템성
            case eMailType.ITEM_GIFT: break;

            //기타
            case eMailType.ETC_GIFT: break;

            //곡
            case eMailType.ITEM_EVENT: break;

            //테마
            case eMailType.THEME_EVENT: break;

            //커피숍 쿠폰
            case eMailType.CODE_EVENT: break;
            // Game-item rewards raise the amounts held by GameItemManager instead of the player
            // currencies.
            case eMailType.GACHA_COUPON_EVENT: GameItemManager.inst.gachaCoupon.amount += __value; break;
            case eMailType.MUSIC_CHOICE_EVENT: GameItemManager.inst.GetItemInfoFromIdx(eGameItemType.MUSIC_CHOICE).amount += __value; break;
            case eMailType.GOLD_BOOSTER_EVNET: GameItemManager.inst.GetItemInfoFromIdx(eGameItemType.GOLD_BOOSTER).amount += __value; break;
            case eMailType.GOLD_LUCKY_BOX_EVENT: GameItemManager.inst.GetItemInfoFromIdx(eGameItemType.GOLD_LUCKY_BOX).amount += __value; break;
        }
    }

    /// <summary>
    /// Picks the localized message for the mail type, fills in the value, and shows it in an alert.
    /// The alert gets DeleteItemDef as its callback.
    /// </summary>
    private void RewardByUsedMail_Popup(eMailType __mailType, int __value, string __coupon_data)
    {
        string str;
        GameObject confirmPopup;

        switch (__mailType)
        {            
            case eMailType.NONE: str  = TextManager.GetText("txtMail_Used_NONE"); break;
            #region 감성 자극 메세지들...
            case eMailType.TICKET_RESPONSE: str = TextManager.GetText("txtMail_Used_TICKET_RESPONSE"); break;
            case eMailType.TICKET_REQUEST: str = TextManager.GetText("txtMail_Used_TICKET_REQUEST"); break;
            #endregion 감성 자극 메세지들...
            //보상성
            case eMailType.RUBY_GIFT: str = TextManager.GetText("txtMail_Used_RUBY_GIFT"); break;
            case eMailType.GOLD_GIFT: str = TextManager.GetText("txtMail_Used_GOLD_GIFT"); break;
            case eMailType.TICKET_GIFT: str = TextManager.GetText("txtMail_Used_TICKET_GIFT"); break;

            //이벤트성
            case eMailType.RUBY_EVENT: str = TextManager.GetText("txtMail_Used_RUBY_EVENT"); break;
            case eMailType.GOLD_EVENT: str = TextManager.GetText("txtMail_Used_GOLD_EVENT"); break;
            case eMailType.TICKET_EVENT: str = TextManager.GetText("txtMail_Used_TICKET_EVENT"); break;

            //위키성
            case eMailType.RUBY_RECOMMEND  : str = TextManager.GetText("txtMail_Used_RECOMMEND"); break;
            case eMailType.FRIEND_10_RUBY  : str = TextManager.GetText("txtMail_Used_10_INVITE"); break;
            case eMailType.FRIEND_20_RUBY  : str = TextManager.GetText("txtMail_Used_20_INVITE"); break;
            case eMailType.FRIEND_30_RUBY  : str = TextManager.GetText("txtMail_Used_30_INVITE"); break;


            //특수 아이템성
            case eMailType.ITEM_GIFT: str = string.Empty; break;

            //기타
            case eMailType.ETC_GIFT: str = string.Empty; break;

            //곡
            case eMailType.ITEM_EVENT: str = string.Empty; break;

            //테마
            case eMailType.THEME_EVENT: str = string.Empty; break;

            //커피숍 쿠폰
            case eMailType.CODE_EVENT: 
                //Coupon 정보들로 팝업을 보여주면 된다.
                // The used coupon mail is removed and the list rebuilt before the coupon popup opens.
                DeleteItemDef();
                confirmPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.COFFEE_COUPON_POPUP);
                confirmPopup.GetComponent<CoffeeCouponPopup>().codeText.text = _data;
                return;
            case eMailType.GACHA_COUPON_EVENT : str = TextManager.GetText("txtMail_Used_GachaCoupon"); break;
            case eMailType.MUSIC_CHOICE_EVENT : 
                str = TextManager.GetText("txtMail_Used_GameItem");
                // The template's {0} takes the item name. The second argument puts a literal "{0}"
                // where {1} was, so the step below can fill in the amount. For example, "{0} x{1}"
                // becomes "Name x{0}".
                str = string.Format(str, GameItemManager.inst.GetGameItemName(eGameItemType.MUSIC_CHOICE), "{0}");
                break;
            case eMailType.GOLD_BOOSTER_EVNET: 
                str = TextManager.GetText("txtMail_Used_GameItem");
                str = string.Format(str, GameItemManager.inst.GetGameItemName(eGameItemType.GOLD_BOOSTER), "{0}");
                break;
            case eMailType.GOLD_LUCKY_BOX_EVENT: 
                str = TextManager.GetText("txtMail_Used_GameItem");
                str = string.Format(str, GameItemManager.inst.GetGameItemName(eGameItemType.GOLD_LUCKY_BOX), "{0}");
                break;

            // Types that get an empty string still open an alert, only with blank text.
            default: str = string.Empty; break;
        }

        // Any {0} still present is replaced with the value formatted by numberTransform.
        if (str.Contains("{0}"))
        {
            str = string.Format(str, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(__value));
        }

        //기본적인 텍스트 팝업으로 보여준다.
        confirmPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
        confirmPopup.GetComponent<AlertPopup>().Init(string.Empty, str, TextManager.GetText("txtCommonYes"), DeleteItemDef);
    }

    /////////////////////////////////////////////////
    //////////////////서버 통신//////////////////////
    /////////////////////////////////////////////////
    public void OnG2C_RequestMailUseBySeqAckHandler(G2C_RequestMailUseBySeqAck packet)
    {
        // The indicator is hidden before any branch, so it never stays up after an ack.
        Indicator.inst.Hide();

         //패킷의 결과가 INVALID_MAIL인 것
        //이거의 경우는 반드시 메일함의 코드와 메일함이 생성된 순간의 DB가 다를 수 밖에 없는 상황..
        //해당 아이템만 삭제하고 넘어간다.
        if (packet.result_code == eResultCode.INVALID_MAIL)
        {
            MainSystemManager.CreateAlertFromTextManager("txtMail_DB_MISSMATCH", DeleteItemDef);
            return;
        }

        //패킷의 결과가 성공한 경우
        if (packet.result_code == eResultCode.RESULT_SUCCESS)
        {
            // Local data is updated before the popup opens.
            RewardByUsedMail_Value(_mailtype, _value);      //데이터 리워드 해줌.
            RewardByUsedMail_Popup(_mailtype, _value, _data);   //팝업을 띄워줌
        }
        else
        {
            // Any other failure logs the code and removes the row at once, with no reward and no
            // popup.
            Debug.LogError("mail receive packet.result_code: " + packet.result_code);
            DeleteItemDef();
        }
    }

    /// <summary>
    /// Uses the row id stored by SetCurrentPacketData.
    /// </summary>
    private void DeleteItemDef()
    {
        //사용한 메일을 서버 데이터 및 스크롤 뷰에서 제거함.
        UsedMail(_idx);
    }
}
