/*
 * Runs the lobby screen: it shows the selected theme's play or price panel, takes players through
 * buying a theme, keeps the mail badge current, and opens the lobby's popups. OnEnable registers
 * the purchase-ack and mail-ack packet handlers and OnDisable removes them. Play goes through
 * CheckHaveCostAndThemeCost, then a confirm popup, then PurchaseTheme_YES sending the request,
 * then the ack handler, then OpenPurchasedTheme. nThemeIndx carries the chosen theme index through
 * all of these steps. Most popups are opened after OnPause and are given OnResume as their close
 * callback. Mail and friend fetches are throttled by timestamps kept in GlobalVar, so the window
 * lasts beyond a single lobby instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Player data, config and the selected theme are read from shared singletons (ReceivedData.inst,
/// DataManager.inst). The fields here are mostly inspector references plus a few flags.
/// </summary>
public class Lobby : MonoBehaviour
{
    // 인스펙터에셋.
    public FlashBangManager flashBangManager;
    /// <summary>
    /// Played once on the EFFECT channel each time OpenPurchasedTheme runs.
    /// </summary>
    public AudioClip clipThemeBuy;
    /// <summary>
    /// Each SetThemeInfo call resets buttonDownSound on this button and the gacha button to
    /// clipButtonClick_Enable.
    /// </summary>
    public tk2dButton btnPlayButton;
    public tk2dButton btnGachaButton;
    public tk2dSprite leaderboardButton;
    public tk2dSprite rankSprite;
    /// <summary>
    /// Left empty while the shown theme is not owned, so the price text takes its place. For an
    /// owned theme it shows the localized "txtPlayButton" text.
    /// </summary>
    public Text txtPlayButton;
    public Text txtGachaButton;
    public Text txtThemeName;
    /// <summary>
    /// Cost text and currency icon are filled only for an unowned theme and are blanked or hidden
    /// once the theme is owned.
    /// </summary>
    public Text txtThemeCostValue;
    public tk2dSprite imgThemeCostType;
    public AudioClip clipButtonClick_Enable;
    public AudioClip clipButtonClick_Disable;
    /// <summary>
    /// Badge background. SetMailCount hides it when the mail count is zero and shows it otherwise.
    /// </summary>
    public tk2dSprite imgMailBg;
    public Text txtMailCount;
    /// <summary>
    /// Supplies themeItemArray, indexed by theme address rather than theme index. isLock blocks
    /// Play while it is set, and isContentPosInt must be true before most click handlers act.
    /// </summary>
    public ScrollCameraController scrollController;
    /// <summary>
    /// isScrolling is checked at the top of most click handlers. allowSwipeScrolling is switched
    /// off by OnPause and back on by OnResume.
    /// </summary>
    public tk2dUIScrollableArea scrollableArea;
    /// <summary>
    /// The four achievement and rank buttons are switched per platform in OnEnable, and exactly one
    /// pair is active afterwards.
    /// </summary>
    public tk2dSprite achievementsGoogleButton;
    public tk2dSprite achievementsAppleButton;
    public tk2dSprite rankGoogleButton;
    public tk2dSprite rankAppleButton;
    public tk2dSprite themeEventSprite;
    public tk2dSprite starterEventSprite;
    public tk2dSprite facebookButtonSprite;
    /// <summary>
    /// Deactivated in OnEnable on the review server. OnClickFriends also ignores input there, so
    /// both guards apply.
    /// </summary>
    public GameObject objFriend;
    /// <summary>
    /// Deactivated in Start, not OnEnable, when the server mode is REVIEW.
    /// </summary>
    public GameObject objCoupon;

    // 변수.
    private int prevMailCount = -1;
    /// <summary>
    /// Cached mail count, written by CalcMailCount and by every Update frame, then read by
    /// SetMailCount.
    /// </summary>
    private int _mailCount;
    /// <summary>
    /// Set true at the end of SetThemeInfo and cleared by ResetThemeInfo.
    /// </summary>
    private bool isSuccess;

    public AudioClip closingButtonSound;

    /// <summary>
    /// Theme index captured when Play is pressed. PurchaseTheme_YES sends it, and the purchase ack
    /// handler later opens the same index. Only OnClickPlayButton writes it, so it must not change
    /// between the request and the reply.
    /// </summary>
    private int nThemeIndx;

    private delegateOnCloseButton OnCloseButtonHandler;

    private float facebookBlinkTime;

    private bool isFacebookOn;

    public AutoGetMail autoGetMail;

    /// <summary>
    /// Throttle window in seconds for the mail and friend-list requests. Example: after a fetch at
    /// 10:00:00 server time, the next request is sent only at 10:02:10 or later. Clicks before then
    /// reuse the data already held.
    /// </summary>
    private int RemindTimeOfGetMailAndFriendsInfoFromServerSec = 130;

    //-------------------------------------------------------------------------------------------
    private void OnEnable()
    {
        //  리뷰 서버면, 친구 버튼 비활성화.
        if (ReceivedData.inst.gameConfig.serverMode == eServerMode.REVIEW)
        {
            // On the review server the friend button is hidden as soon as the lobby is enabled.
            this.objFriend.SetActive(false);
        }

        // ---------------------------------------
        // 패킷 확인.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchaseThemeAck>(G2C_RequestPurchaseThemeAckHandler);
        // Each Add here has a matching Remove in OnDisable. Keep them paired so the lobby only
        // receives purchase and mail replies while it is enabled.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestGetMailDataAck>(GetMailCallBack);

        // ---------------------------------------
        // 오디오 캐시 불러오기.
        AssetLoadManager.inst.LoadAudioFromCache();

        // ---------------------------------------
        // 핸들러 연결. mailcount를 서버에서 패킷을 받아서 계산.
        ReceivedData.inst.staticVoidHandler = CalcMailCount;

        // ==========================================================================================
        // 이벤트 처리.
        if (!ReceivedData.inst.isTutorialMode)
        {
            // 리뷰 서버가 아니면.
            if (ReceivedData.inst.gameConfig.serverMode != eServerMode.REVIEW)
            {
                // Event setup runs only outside the tutorial and only on a non-review server.
                EventManager.inst.Init();

                // 스토브 초기화.
                if (GlobalVar.isOpenedEventPopups)
                {
                    // On a non-review server the quick button also requires
                    // GlobalVar.isOpenedEventPopups. The review-server branch below checks only
                    // the platform and __useStove.
                    if (GlobalVar.isAndroidOrIPhonePlatform)
                    {
                        // 스토브 설정.
                        if (SelectServer.inst.__useStove == true)
                        {
                            // 스토브 퀵 버튼 활성화.
                            StoveManager.inst.QuickButton(true);
                        }
                    }
                }
            }
            // 리뷰 서버 이면.
            else if (ReceivedData.inst.gameConfig.serverMode == eServerMode.REVIEW)
            {
                // 애플 게임센터 로그인.
                if (GlobalVar.isIPhonePlatform)
                {
                    // GlobalVar.isCalledGameCenter is static, so Game Center login is attempted at
                    // most once however often the lobby is enabled. The flag is set before the
                    // call, so no retry happens even if that login fails.
                    if (GlobalVar.isCalledGameCenter == false)
                    {
                        GlobalVar.isCalledGameCenter = true;
                        Debug.LogError("about to call NativeCall_GameCenter.Instance.Login()");
                        NativeCall_GameCenter.Instance.Login();
                    }
                }

                // 스토브 초기화.
                if (GlobalVar.isAndroidOrIPhonePlatform)
                {
                    // 스토브 설정.
                    if (SelectServer.inst.__useStove == true)
                    {
                        // 스토브 퀵 버튼 활성화.
                        StoveManager.inst.QuickButton(true);
                    }
                }
            }
        }
        // 튜토리얼일 경우 테마를 강제 고정.
        else
        {
            // In tutorial mode the selected theme is forced to index 1. Start forces it again
            // before drawing the theme panel.
            DataManager.inst.SetThemeIdxFromIdx(1);
        }
        // ==========================================================================================

        // ==========================================================================================
        // 플랫폼에 따라 업적, 랭킹 버튼 표시.
        if (GlobalVar.isAndroidPlatform)
        {
            // Android shows the Google achievement and rank buttons. Every platform other than
            // iPhone falls through to this same layout in the final else.
            achievementsGoogleButton.gameObject.SetActive(true);
            rankGoogleButton.gameObject.SetActive(true);
            achievementsAppleButton.gameObject.SetActive(false);
            rankAppleButton.gameObject.SetActive(false);
        }
        else if (GlobalVar.isIPhonePlatform)
        {
            // iPhone is the only platform that shows the Apple buttons.
            achievementsGoogleButton.gameObject.SetActive(false);
            rankGoogleButton.gameObject.SetActive(false);
            achievementsAppleButton.gameObject.SetActive(true);
            rankAppleButton.gameObject.SetActive(true);
        }
        else
        {
            achievementsGoogleButton.gameObject.SetActive(true);
            rankGoogleButton.gameObject.SetActive(true);
            achievementsAppleButton.gameObject.SetActive(false);
            rankAppleButton.gameObject.SetActive(false);
        }
    }

    //-------------------------------------------------------------------------------------------
    private void OnDisable()
    {
        // ---------------------------------------
        // 패킷 내림. 확인.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseThemeAck>(G2C_RequestPurchaseThemeAckHandler);
        // Undoes the two registrations from OnEnable. The friend-list handler is not removed here
        // because it is added and removed per request in OnClickFriends and GetFriendsList.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestGetMailDataAck>(GetMailCallBack);

        // ---------------------------------------
        // 프로덕션 종료.
        if (ProductionManager.inst != null)
        {
            // Paired with OnStartProduction in Start. The null checks in this method let it run
            // while singletons are being destroyed, since Unity also calls OnDisable when objects
            // are torn down.
            ProductionManager.inst.OnStopProduction();
        }

        // ---------------------------------------
        // 핸들러 연결 내림.
        if (ReceivedData.inst != null)
        {
            if (ReceivedData.inst.staticVoidHandler != null)
            {
                // Drops the CalcMailCount hook set in OnEnable, so server-driven mail updates no
                // longer call into this lobby.
                ReceivedData.inst.staticVoidHandler = null;
            }
        }

        // ---------------------------------------
        // 오디오 정지.
        if (AudioSystem.inst != null)
        {
            // Stops whatever effect is playing on the STOVE audio channel when the lobby goes
            // away.
            AudioSystem.inst.StopEffect_Ex(eCHANNEL_GAME.STOVE);
        }

        // ---------------------------------------
        // 스토브 퀵버튼.
        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            // 스토브 설정.
            if (SelectServer.inst.__useStove == true)
            {
                // 스토브 퀵 버튼 비활성화.
                StoveManager.inst.QuickButton(false);
            }
        }
    }

    //-------------------------------------------------------------------------------------------
    public void Start()
    {
        // 리뷰 서버 이면.
        if (ReceivedData.inst != null)
        {
            // Each level is null-checked before serverMode is read, so Start does not throw if
            // config has not arrived yet.
            if (ReceivedData.inst.gameConfig != null)
            {
                if (ReceivedData.inst.gameConfig.serverMode == eServerMode.REVIEW)
                {
                    // The coupon entry is hidden only on the review server.
                    this.objCoupon.SetActive(false);
                }
            }
        }

        // ---------------------------------------
        // 탑영역 로드.
        MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.TOP_AREA);

        // ---------------------------------------
        // 플레이 보상 프리팹 로드.
        MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.PLAY_REWARD);

        // Started here and stopped in OnDisable.
        ProductionManager.inst.OnStartProduction();

        // ---------------------------------------
        // 메일 갯수 계산.
        CalcMailCount();

        // 메일 창을 확인했는지?
        GlobalVar.isLookedMailBox = false;

        // Hands SetThemeInfo and ResetThemeInfo to the auto scroller, so it can refresh or reset
        // the theme panel after it scrolls.
        scrollController.autoScroll.SetSuccessHandler(SetThemeInfo, ResetThemeInfo);

        // ---------------------------------------
        // 튜토리얼.
        if (ReceivedData.inst.isTutorialMode == true)
        {
            // In tutorial mode the theme is fixed to index 1 before the panel is drawn. The guide
            // popup calls OnClickPlayButton, which in tutorial mode skips every purchase check and
            // goes straight to the game.
            DataManager.inst.SetThemeIdxFromIdx(1);

            TTD_Tutorial.inst.PlayGuidePopup("txtTutoGuide_1", new Vector2(1f, 1f), OnClickPlayButton);
        }

        // Runs last so it reads the theme index after any tutorial override above.
        SetThemeInfo();
    }

    //-------------------------------------------------------------------------------------------
    // 메일 갯수 계산 함수.
    private void CalcMailCount()
    {
        _mailCount = 0;

        // Reads the count directly from myMails without the null check Update uses, so the list
        // must exist whenever ReceivedData calls this hook.
        _mailCount = ReceivedData.inst.myData.myMails.Count;

        // Shared with Update, so both paths show the badge the same way.
        SetMailCount();
    }

    //-------------------------------------------------------------------------------------------
    // 메일 갯수 셋팅.
    private void SetMailCount()
    {
        // 받은 메일이 없으면.
        if (_mailCount == 0)
        {
            // The early return leaves txtMailCount holding its previous text while the badge is
            // hidden.
            Debug.Log("받은 메일이 없습니다.");

            imgMailBg.gameObject.SetActive(false);

            return;
        }

        imgMailBg.gameObject.SetActive(true);
        // 최대 메일 갯수 넘으면.
        if (_mailCount >= GlobalVar.maxMailCount)
        {
            // A count at or above GlobalVar.maxMailCount shows the cap itself, so the badge never
            // displays a larger number than the cap.
            txtMailCount.text = GlobalVar.maxMailCount.ToString();
        }
        // 현재 갯수로 수정.
        else
        {
            txtMailCount.text = _mailCount.ToString();
        }
    }

    //============================================================================================

    // 플레이 버튼, 테마이름, 테마이미지 바꿔주는 함수.
    private void SetThemeInfo()
    {
        // Parameterless overload used as a callback. It always draws the currently selected theme
        // from DataManager.
        SetThemeInfo(DataManager.inst.themeIdx);
    }

    // 플레이 버튼, 테마이름, 테마이미지 바꿔주는 함수.
    public void SetThemeInfo(int _themeIdx)
    {
        // Used directly and for whichever theme is under the scroller. getThemeFromIdx's result is
        // dereferenced without a null check, so _themeIdx must be a theme known to gameConfig.
        Debug.Log("Lobby.SetThemeInfo() called _themeIdx = " + _themeIdx);

        // 플레이 버튼 문구.
        ThemeData themeData = ReceivedData.inst.gameConfig.getThemeFromIdx(_themeIdx);

        // 테마 이름 출력.
        txtThemeName.text = TextManager.GetText(themeData.asset_name);

        // 구매 하지 않은 테마일 경우.
        if (ReceivedData.inst.myData.getTheme(_themeIdx) == null)
        {
            // 플레이 버튼 문자열 안보이게.
            txtPlayButton.text = string.Empty;
            // An unowned theme shows its price. The play text is blanked and the currency icon is
            // shown.
            imgThemeCostType.gameObject.SetActive(true);

            // The price is shown with thousands separators.
            txtThemeCostValue.text = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(themeData.purchase_value);

            // The sprite name stays empty for NONE, TICKET and IAP, so only RUBY and GOLD get a
            // currency icon name.
            string sprName = string.Empty;
            switch (themeData.purchase_type)
            {
                case eGameMoneyType.NONE:
                    break;
                case eGameMoneyType.RUBY:
                    sprName = "Top_ruby";
                    break;
                case eGameMoneyType.GOLD:
                    sprName = "Top_gold";
                    break;
                case eGameMoneyType.TICKET:
                    break;
                case eGameMoneyType.IAP:
                    break;
                default:
                    // Any purchase_type outside the listed cases is logged, and the icon still
                    // gets the empty sprite name.
                    Debug.LogError("themeData.purchase_type = " + themeData.purchase_type);
                    break;
            }
            txtThemeCostValue.color = Color.white;
            imgThemeCostType.SetSprite(sprName);
        }
        // 구매한 테마일 경우.
        else
        {
            // An owned theme shows the localized play label and hides the price and icon.
            txtPlayButton.text = TextManager.GetText("txtPlayButton");
            txtThemeCostValue.text = string.Empty;
            imgThemeCostType.gameObject.SetActive(false);
        }

        // 현재 선택된 테마면 이름과 플레이 네비 표시.
        if (DataManager.inst.themeIdx == _themeIdx)
        {
            // Theme index and scroll position differ, so the index is mapped to an address before
            // indexing themeItemArray.
            int nThemeAddress;
            nThemeAddress = ReceivedData.inst.gameConfig.getThemeAddressFromIdx(_themeIdx);

            // The name and play navigation are refreshed only when the theme shown is the selected
            // one and its scroll item exists.
            if (scrollController.themeItemArray[nThemeAddress] != null)
            {
                scrollController.themeItemArray[nThemeAddress].GetComponent<ThemeItemTemplate>().SetNameAndPlayNavi(_themeIdx);
            }
        }

        Color tempWhite = Color.white;
        // Chained assignment sets all three elements to white, so any tint applied earlier is
        // cleared on each refresh.
        txtPlayButton.color = imgThemeCostType.color = txtThemeCostValue.color = tempWhite;

        // Both the play and gacha buttons get the enabled click sound on every refresh.
        btnPlayButton.buttonDownSound = btnGachaButton.buttonDownSound = clipButtonClick_Enable;

        // 숫자 코스트 글씨.
        txtGachaButton.color = new Color(0.776f, 0.305f, 0.05f, 1f);

        //  작동했음을 표시.
        isSuccess = true;
    }

    //-------------------------------------------------------------------------------------------
    // 실패했을 경우 조치.
    private void ResetThemeInfo()
    {
        // Clears the flag set by SetThemeInfo. When it is already false the call changes nothing.
        if (isSuccess == false)
            return;

        isSuccess = false;
    }

    //============================================================================================
    // 이벤트 처리.
    //============================================================================================

    //-------------------------------------------------------------------------------------------
    // 팝업이 띄워지면 일로 들어옴.
    public void OnPause()
    {
        // Stops swiping and mascot touches while a popup is up. Callers open their popup right
        // after this call and pass OnResume as its close callback.
        scrollableArea.allowSwipeScrolling = false;

        GlobalVar.enableToTouchThemeMascot = false;
    }

    //-------------------------------------------------------------------------------------------
    // 팝업이 닫히면 다시 일로 들어옴.
    public void OnResume()
    {
        // Also clears isLock, which OnClickSongButton sets to stop a second popup opening. Any
        // popup that closes through OnResume therefore unlocks the scroller.
        scrollController.isLock = false;

        scrollableArea.allowSwipeScrolling = true;

        GlobalVar.enableToTouchThemeMascot = true;
        //====================================================================.
        scrollController.SetCurTheme();
        // Called after SetCurTheme so the panel shows the theme the scroller settled on while the
        // popup was open.
        SetThemeInfo();
    }

    //-------------------------------------------------------------------------------------------
    public void OnScrollController()
    {
        Debug.Log("Lobby.OnScrollController() called");

        // Passed to the spot-product theme popup. It recolours the mascot of the selected theme at
        // DataManager's stored address, without the null check SetThemeInfo uses.
        scrollController.themeItemArray[DataManager.inst.themeAddress].GetComponent<ThemeItemTemplate>().SetMascotColor(DataManager.inst.themeIdx);
    }

    //-------------------------------------------------------------------------------------------
    // 뽑기 클릭.
    public void OnClickGachaButton()
    {
        // The gacha button only switches screens, with no scroll or touch-lock guards.
        MoveGacha();
    }

    //-------------------------------------------------------------------------------------------
    // 플레이 버튼 클릭.
    public void OnClickPlayButton()
    {
        // 튜토리얼.
        if (ReceivedData.inst.isTutorialMode == true)
        {
            // 숨겨준다.
            TTD_Tutorial.inst.ClearAction();

            // Tutorial play resets both music indices to -1 and forces EASY difficulty with music
            // select off. It then loads the cache with Game as the completion callback and returns
            // before any lock, open-state or purchase check.
            GlobalVar.prevMusicIndex = GlobalVar.currMusicIndex = -1;
            KeySetting.difficulty = eDifficultyIndex.EASY;

            GlobalVar.isMusicSelectEnabled = false;

            AssetLoadManager.inst.LoadCache(Game);
            return;
        }

        // Ignored while the main system's touch lock or the scroller's auto-scroll lock is set.
        if (MainSystemManager.Instance.IsTouchLock() == true)
            return;

        // 오토 스크롤중이라면.
        if (scrollController.isLock == true)
            return;

        // 오픈되어 있지 않으면.
        if (ReceivedData.getThemeOpenState() == false)
        {
            // A theme that is not open yet cannot be played or bought, so the method stops here.
            Debug.LogWarning("Not Open Theme");
            return;
        }

        // playButton이 보유중인 테마에서 눌렸을 때
        MyTheme myTheme = ReceivedData.inst.myData.getTheme();

        // Captured before the popups so the later purchase request and its ack use this exact
        // index.
        nThemeIndx = DataManager.inst.themeIdx;

        // ===================================================================
        // 이벤트 이미지 관련.
        // ===================================================================
        List<ShopItemInfo> shopDataList = ReceivedData.inst.gameConfig.shop_data;

        ShopItemInfo themeEventInfo = null;
        // Picks the first shop entry whose type is THEME and whose event index is THEME. Its data
        // field is compared with the selected theme index below.
        for (int i = 0; i < shopDataList.Count; i++)
        {
            if (shopDataList[i].type == eGameMoneyType.THEME &&
                shopDataList[i].event_idx == eEventIndex.THEME)
            {
                themeEventInfo = shopDataList[i];
                break;
            }
        }

        if (themeEventInfo == null)
        {
            // A missing event entry is only logged. The event branch then cannot match, so the
            // theme goes through the general purchase branch.
            Debug.LogError("themeEventInfo == null");
        }

        Debug.Log("themeIdx: " + DataManager.inst.themeIdx);

        if (myTheme != null)
        {
            // Owning the theme opens the game-item shop popup instead of starting the game
            // directly.
            Debug.Log("isHaveTheme");

            MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.GAME_ITEM_SHOP_POPUP);
        }
        else if (myTheme == null && themeEventInfo != null && nThemeIndx == themeEventInfo.data)
        {
            // 테마 이벤트 조건 확인.
            if (EventManager.inst.GetThemeCondition() == true)
            {
                // 이벤트 팝업 열기.
                EventManager.inst.isOpenedByEventManager = false;
                // For the event theme, when the event condition holds and the event popup opens,
                // that popup replaces the purchase prompt. Otherwise the code falls through to the
                // same cost check and confirm popup as any other theme.
                if (EventManager.inst.OpenThemeEventPopup() == true)
                {
                    return;
                }
            }

            // 가진 재화가 현재 테마의 가격보다 낮으면.
            if (CheckHaveCostAndThemeCost() == false)
                return;

            // Funds are sufficient. The event theme gets the same buy popup as the general branch
            // below.
            Debug.Log("Have to buy Theme");

            // 이벤트 테마 관련 이미지.
            LoadBuyThemePopup();
        }
        else
        {
            // 가진 재화가 현재 테마의 가격보다 낮으면.
            if (CheckHaveCostAndThemeCost() == false)
                return;

            // General unowned theme. CheckHaveCostAndThemeCost has already shown a top-up popup
            // when funds are short, so reaching this line means the player can pay.
            Debug.Log("Have to buy Theme");

            // 일반 테마.
            LoadBuyThemePopup();
        }
    }

    //-------------------------------------------------------------------------------------------
    // 게임 실행.
    private void Game()
    {
        // Completion callback for the tutorial cache load. It hides the indicator and swaps the
        // current prefab for GAME.
        Indicator.inst.Hide();

        // TITLE에서 게임으로.
        MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GAME);
    }

    private void PurchaseTheme_YES()
    {
        // The request carries nThemeIndx. The reply arrives in G2C_RequestPurchaseThemeAckHandler,
        // which hides the indicator shown here.
        C2G_RequestPurchaseTheme packet = new C2G_RequestPurchaseTheme();
        packet.theme_idx = nThemeIndx;
        BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);

        // 인디게이터 연다.
        Indicator.inst.View();
    }

    //-------------------------------------------------------------------------------------------
    // 팝업 로드.
    public void LoadBuyThemePopup()
    {
        // 팝업 생성.
        GameObject objConfirmPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);

        // 문자열 셋팅.
        string msg = TextManager.GetText("txtBuyTheme");
        // YES sends the purchase through PurchaseTheme_YES. NO calls PurchaseTheme_NO, which has
        // an empty body, so declining changes no lobby state.
        string buttonOK = TextManager.GetText("txtCommonYes");
        string buttonCancle = TextManager.GetText("txtCommonNo");

        // 팝업 셋팅.
        objConfirmPopup.GetComponent<ConfirmPopup>().Init(string.Empty, msg, buttonOK, buttonCancle, PurchaseTheme_YES, PurchaseTheme_NO);
    }

    //-------------------------------------------------------------------------------------------
    // 현재 갯수와 아이템 현재가격 계산.
    public bool CheckHaveCostAndThemeCost()
    {
        // Currency type and price come from gameConfig.getTheme() with no index argument, not from
        // nThemeIndx.
        ReceivedData inst;
        inst = ReceivedData.inst;
        ReceivedMyData myData;
        myData = inst.myData;
        //  구매해야할 물건의 화폐타입.
        eGameMoneyType themeType;
        themeType = inst.gameConfig.getTheme().purchase_type;

        // 구매해야할 물건의 가격.
        int themePrice;
        themePrice = inst.gameConfig.getTheme().purchase_value;

        // 내가 가지고 있는 갯수.
        int haveCost = 0;
        // NONE and IAP count as holding zero. Example: a price of 0 passes (0 >= 0), while an IAP
        // theme with any positive price fails. Example: a 500-gold theme with 300 gold fails and
        // leads to the gold popup.
        switch (themeType)
        {
            // 없음.
            case eGameMoneyType.NONE:
                haveCost = 0;
                break;
            // 루비.
            case eGameMoneyType.RUBY:
                haveCost = myData.ruby;
                break;
            // 골드.
            case eGameMoneyType.GOLD:
                haveCost = myData.gold;
                break;
            // 티켓.
            case eGameMoneyType.TICKET:
                haveCost = myData.ticket;
                break;
            // IAP.
            case eGameMoneyType.IAP:
                haveCost = 0;
                break;
        }

        // 현재 가지고 있는 갯수가, 해당 테마 가격 이상이면 구매 가능.
        if (haveCost >= themePrice)
        {
            // 코스트 되었음.
            return true;
        }

        // 골드 부족팝업.
        if (themeType == eGameMoneyType.GOLD)
            // 팝업 생성.
        {
            // A gold shortfall offers the gold tab of the charge shop via MoveChargeShop_Gold.
            GameObject objConfirmPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);

            // 문자열 셋팅.
            string msg = TextManager.GetText("txtNotEnoughGold");
            string buttonOK = TextManager.GetText("txtCommonYes");
            string buttonCancle = TextManager.GetText("txtCommonNo");

            // 팝업 셋팅.
            // MoveChargeShop_Gold
            objConfirmPopup.GetComponent<ConfirmPopup>().Init(string.Empty, msg, buttonOK, buttonCancle, MoveChargeShop_Gold, PurchaseTheme_NO);
        }
        else
            // 팝업 생성.
        {
            // Every type other than GOLD lands here, including TICKET, NONE and IAP. They all get
            // the ruby message and the diamond tab. Example: too few tickets still shows
            // "txtNotEnoughRuby".
            GameObject objConfirmPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);

            // 문자열 셋팅.
            string msg = TextManager.GetText("txtNotEnoughRuby");
            string buttonOK = TextManager.GetText("txtCommonYes");
            string buttonCancle = TextManager.GetText("txtCommonNo");

            // 팝업 셋팅.
            // MoveChargeShop_Ruby
            objConfirmPopup.GetComponent<ConfirmPopup>().Init(string.Empty, msg, buttonOK, buttonCancle, MoveChargeShop_Ruby, PurchaseTheme_NO);
        }

        // Returns false after showing a popup, so the caller stops without opening the buy
        // confirmation.
        return false;
    }

    //-------------------------------------------------------------------------------------------
    //테마 구매 응답
    private void G2C_RequestPurchaseThemeAckHandler(G2C_RequestPurchaseThemeAck packet)
    {
        // The indicator shown by PurchaseTheme_YES is hidden first, whatever the result code.
        Indicator.inst.Hide();

        if (packet.result_code == eResultCode.RESULT_OK)
        {
            Debug.LogWarning("Success::G2C_RequestPurchaseThemeAckHandler code: " + packet.result_code.ToString() + "\nresultGold: " + packet.result_gold);

            // The server returns resulting balances, and SetReserves stores those totals for gold
            // and ruby.
            ReceivedData.inst.myData.SetReserves(eGameMoneyType.GOLD, packet.result_gold);
            ReceivedData.inst.myData.SetReserves(eGameMoneyType.RUBY, packet.result_ruby);

            // ====================================================
            // 태피조이 - 골드 구매.
            // ====================================================
            ThemeData theme = ReceivedData.inst.gameConfig.getThemeFromIdx(nThemeIndx);
            // Only gold-priced themes are reported to the tracking call, along with their gold
            // price.
            if (theme.purchase_type == eGameMoneyType.GOLD)
            {
                NativeCall_TapJoy.Instance.trackEventGold("테마 구매", theme.purchase_value);
            }

            // Relies on nThemeIndx still holding the index that was sent in the request.
            OpenPurchasedTheme(nThemeIndx);
        }
        else
        {
            Debug.LogError("G2C_RequestPurchaseThemeAckHandler is Not Success: " + packet.result_code.ToString());

            // Any code other than RESULT_OK is passed to NetworkManager's error handling, and the
            // theme is not added.
            NetworkManager.inst.Error(packet.result_code);
        }
    }

    //-------------------------------------------------------------------------------------------
    public void OpenPurchasedTheme(int _themeIndex)
    {
        // Plays the purchase sound. It then adds the theme to the local owned list itself, because
        // the ack carries no theme list. This happens before SetThemeInfo, so the panel switches
        // from price to play label.
        AudioSystem.inst.PlayEffect_Ex_PlayOneShot(eCHANNEL_GAME.EFFECT, clipThemeBuy);

        // 테마 추가로 OpenTheme에서 해주고 있는데 server에선 받는 값이 없어서 하고 있음.
        ReceivedData.inst.myData.addNewTheme(_themeIndex);

        // 전체 배경 밝아짐.
        flashBangManager.PlayBang();

        // 테마 정보 셋팅.
        SetThemeInfo();

        // 팝업 로딩 - 테마오픈.
        GameObject objNewThemeOpen_Popup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.NEW_THEME_OPEN);

        // 뉴 테마 팝업, 이미지 초기화
        objNewThemeOpen_Popup.GetComponent<NewThemeOpen>().Init(_themeIndex);

        // 해당 테마 배경색 수정.
        int nThemeAddress;
        // The theme index is mapped to its scroll address. This item is recoloured without the
        // null check SetThemeInfo applies to the same array.
        nThemeAddress = ReceivedData.inst.gameConfig.getThemeAddressFromIdx(_themeIndex);
        scrollController.themeItemArray[nThemeAddress].GetComponent<ThemeItemTemplate>().SetMascotColor(_themeIndex);
    }

    //-------------------------------------------------------------------------------------------
    // 골드 부족 뜨면 골드 상점으로 강제 이동 시킴.
    private void MoveChargeShop_Gold()
    {
        // Reached from the gold shortfall popup. It opens the charge shop on the gold tab without
        // pausing the lobby.
        GameObject objChargeShopPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);
        objChargeShopPopup.GetComponent<ChargeShopPopup>().Init(eChargeTabType.GOLD_TAB);
    }

    //-------------------------------------------------------------------------------------------
    // 루비 부족 뜨면 루비 상점으로 강제 이동 시킴.
    private void MoveChargeShop_Ruby()
    {
        // Reached from the ruby shortfall popup. It opens the diamond tab.
        GameObject objChargeShopPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);
        objChargeShopPopup.GetComponent<ChargeShopPopup>().Init(eChargeTabType.DIAMOND_TAB);
    }

    //-------------------------------------------------------------------------------------------
    // "아니요" 버튼 클릭.
    private void PurchaseTheme_NO()
    {
    }

    //-------------------------------------------------------------------------------------------
    // 뽑기 이동.
    private void MoveGacha()
    {
        Debug.Log("Selected Theme's ID: " + DataManager.inst.themeIdx);

        // Leaves the lobby by swapping the current prefab for GACHA. The selected theme index is
        // logged just before.
        MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GACHA);
    }

    //------------------------------------------------
    // netWorkPaser접근 setthemeID 변경.
    private void setThemeID(int id)
    {
        DataManager.inst.SetThemeIdxFromIdx(1);
    }

    //-------------------------------------------------------------------------------------------
    public void MovePage__Shop()
    {
        // The shop is opened paused, with OnResume passed as its close callback, unlike
        // OnClickShop which opens it without either.
        MainSystemManager.Instance.PlayEffect_Back();

        //=====.
        OnPause();
        GameObject objChargeShopPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);

        objChargeShopPopup.GetComponent<ChargeShopPopup>().Init(eChargeTabType.DIAMOND_TAB, OnResume);
    }


    //-------------------------------------------------------------------------------------------
    // 스팟상품 "제한" 버튼 클릭.
    private void OnClickSpotLimited()
    {
        Debug.Log("OnClickSpotLimited() called");
        // Input is ignored while the scroll area is moving or before the controller has settled on
        // a whole position. The same two guards open most click handlers below.
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        OnPause();

        // Cleared before opening, as in the event-theme path of OnClickPlayButton.
        EventManager.inst.isOpenedByEventManager = false;

        GameObject objThemePopup;
        objThemePopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.SPOT_PRODUCT_THEME);
        // The spot-product popup gets OnResume plus OnScrollController, so it can recolour the
        // selected theme's mascot.
        objThemePopup.GetComponent<SpotProductTheme>().InitDelegate(OnResume, OnScrollController);
    }

    //-------------------------------------------------------------------------------------------
    // 스팟상품 "스타터" 버튼 클릭.
    private void OnClickSpotStarter()
    {
        Debug.Log("OnClickSpotStarter() called");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        OnPause();

        EventManager.inst.isOpenedByEventManager = false;

        GameObject objStarterPackagePopup;
        objStarterPackagePopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.STARTER_PACKAGE_POPUP);
        // The starter package popup resumes the lobby through OnResume when it closes.
        objStarterPackagePopup.GetComponent<StarterPackagePopup>().InitDelegate(OnResume);
    }

    //-------------------------------------------------------------------------------------------
    // 스팟상품 "쿠폰" 버튼 클릭.
    private void OnClickSpotCoupon()
    {
        Debug.Log("OnClickCoupon()");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        // 스토브 설정.
        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (SelectServer.inst.__useStove == true)
            {
                // The coupon UI opens only on Android or iPhone with __useStove set. There is no
                // OnPause, so the lobby stays interactive underneath.
                StoveManager.inst.launchUI(NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_COUPON, null, null);
            }
        }
    }

    //-------------------------------------------------------------------------------------------
    // 스토브 이벤트 페이지 열기.
    private void OnClickStoveEventButton()
    {
        Debug.Log("OnClickStoveEventButton() called");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        // 스토브 설정.
        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (SelectServer.inst.__useStove == true)
            {
                // The event page uses the same platform and __useStove conditions as the coupon
                // button, and otherwise does nothing.
                StoveManager.inst.launchUI(NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_EVENT, null, null);
            }
        }
    }

    //-------------------------------------------------------------------------------------------
    // 곡 버튼 클릭.
    private void OnClickSongButton()
    {
        // Uses the positive form of the settle guard. It also sets isLock, which blocks another
        // song-list or Play press until OnResume clears it.
        Debug.Log("OnClickSongButton() called");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        // 스크롤이 끝나서 값이 정돈됐으면.
        if (scrollController.isContentPosInt == true)
        {
            OnPause();

            // 터치 락을 걸어서 그 사이 버튼을 다른 방식으로 눌러서 두개 팝업이 뜨는 경우 방지.
            scrollController.isLock = true;

            // 하부 터치가 아님.
            GlobalVar.isClickedMusicListBottom = false;

            // 갤러리씬 로드.
            GameObject objMusicListPopup;
            // isClickedMusicListBottom false tells the music list it was opened from the song
            // button, not from the bottom area.
            objMusicListPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.MUSIC_LIST_POPUP);
            objMusicListPopup.GetComponent<MusicListPopup>().InitDelegate(OnResume);
        }
    }

    //-------------------------------------------------------------------------------------------
    // 페이스북 들어가기, 나오기 처리 완료된 함수.
    private void OnCompleteFaceBookLog_IN_OUT()
    {
    }

    //-------------------------------------------------------------------------------------------
    // achievemnetsButton inputLogic, google achievements.
    private void OnClickAchievements()
    {
        // Achievements open only on Android or iPhone. With __useStove set, the quick button is
        // hidden first and the achievements UI opens from its completion callback. Other platforms
        // do nothing.
        Debug.Log("OnClickAchievements() Clicked");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        // 스토브 설정.
        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (SelectServer.inst.__useStove == true)
            {
                // 스토브 퀵 버튼 비활성화.
                StoveManager.inst.QuickButton(false, OnAchievementsQuickButtonFinished);
            }
            else
            {
                OnAchievementsQuickButtonFinished();
            }
        }
    }

    //-------------------------------------------------------------------------------------------
    // rankButton inputLogic, google ranking.
    private void OnClickLeaderBoard()
    {
        Debug.Log("OnClickLeaderBoard() Clicked");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        // 스토브 설정.
        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            // Mobile follows the same hide-then-show path as achievements. Any other platform
            // loads the in-game leaderboard popup instead.
            if (SelectServer.inst.__useStove == true)
            {
                // 스토브 퀵 버튼 비활성화.
                StoveManager.inst.QuickButton(false, OnLeaderBoardQuickButtonFinished);
            }
            else
            {
                OnLeaderBoardQuickButtonFinished();
            }
        }
        else
        {
            MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.LEADERBOARD_POPUP);
        }
    }

    //-------------------------------------------------------------------------------------------
    // 업적 페이지 로딩.
    private void OnAchievementsQuickButtonFinished()
    {
        // Completion callback used by OnClickAchievements, either directly or after the quick
        // button is hidden.
        NativeCall_GameCenter.Instance.ShowAchievementsUI();
    }

    //-------------------------------------------------------------------------------------------
    // 리더보드 페이지 로딩.
    private void OnLeaderBoardQuickButtonFinished()
    {
        // Completion callback used by OnClickLeaderBoard on mobile.
        NativeCall_GameCenter.Instance.ShowRankBoard();
    }

    //-------------------------------------------------------------------------------------------
    // 취소 버튼 터치.
    private void OnClickCancel()
    {
        Debug.Log("Result.OnClickCancel() called");

        // 팝업기.
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
    }

    //-------------------------------------------------------------------------------------------
    // [설정]버튼 클릭.
    private void OnClickSetting()
    {
        Debug.Log("OnClickSetting() Clicked");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        // The settings popup is opened paused and resumes the lobby through OnResume on close.
        OnPause();

        GameObject objSettingPopup;
        objSettingPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.SETTING_POPUP);
        objSettingPopup.GetComponent<SettingPopup>().InitDelegate(OnResume);
    }

    //-------------------------------------------------------------------------------------------
    // 하부에서 위로 곡목록을 불러옴.
    private void OnClickMusicList()
    {
        Debug.Log("OnClickMusicList() called");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        // Sets isClickedMusicListBottom to true, the opposite of OnClickSongButton. It does not
        // set isLock.
        OnPause();

        // 하부 터치인지 상세 확인하기 위한 변수.
        GlobalVar.isClickedMusicListBottom = true;

        // 갤러리씬 로드.
        GameObject objMusicListPopup;
        objMusicListPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.MUSIC_LIST_POPUP);
        objMusicListPopup.GetComponent<MusicListPopup>().InitDelegate(OnResume);
    }

    //-------------------------------------------------------------------------------------------
    // 메일 업데이트.
    void Update()
    {
        // Polls every frame. SetMailCount runs only when the count differs from the last frame's,
        // so the badge text is not rewritten on every frame.
        if (ReceivedData.inst.myData.myMails != null)
        {
            _mailCount = ReceivedData.inst.myData.myMails.Count;
        }

        // 메일 갯수가 다르면.
        if (prevMailCount != _mailCount)
        {
            prevMailCount = _mailCount;

            SetMailCount();
        }
    }

    //-------------------------------------------------------------------------------------------
    // 메일 버튼 클릭.
    private void OnClickMailbox()
    {
        // Input is ignored while scrolling or before the scroller has settled.
        Debug.Log("OnClickMailbox() called");

        // 입력 무시 조건.
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        // 메일 수신 후 팝업 열기.
        onMailClickCallBack = OpenMailPopup;

        // The callback is set just before this, so both paths end in OpenMailPopup: directly, or
        // from GetMailCallBack once the reply arrives.
        System.DateTime serverTime = ReceivedData.inst.myData.getCurrentTime();

        // The request is sent only after the 130-second window has passed since the last one.
        // Example: last fetch at 10:00:00, click at 10:01:00 opens cached mail, click at 10:02:10
        // fetches.
        if (GlobalVar.dtPrevGetMailTime.AddSeconds(RemindTimeOfGetMailAndFriendsInfoFromServerSec) <= serverTime)
        {
            // The timestamp moves when the request is sent, not when the reply arrives, so a slow
            // or failed reply still starts a new window.
            GlobalVar.dtPrevGetMailTime = serverTime;
            // 패킷 송출. 메일.            
            C2G_RequestGetMailData packet = new C2G_RequestGetMailData();
            BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);

            // GetMailCallBack hides this indicator.
            Indicator.inst.View();
        }
        else
        {
            // Inside the window the popup opens at once with the mail already held in
            // ReceivedData.
            OpenMailPopup();
        }
    }

    /// <summary>
    /// Uses the same throttle and shared timestamp as OnClickMailbox but leaves onMailClickCallBack
    /// alone. Its reply updates mail data and opens a popup only if a click had already set the
    /// callback.
    /// </summary>
    public void CheckAndReceiveMail()
    {
        System.DateTime serverTime = ReceivedData.inst.myData.getCurrentTime();

        if (GlobalVar.dtPrevGetMailTime.AddSeconds(RemindTimeOfGetMailAndFriendsInfoFromServerSec) <= serverTime)
        {
            GlobalVar.dtPrevGetMailTime = serverTime;
            // 패킷 송출. 메일.            
            C2G_RequestGetMailData packet = new C2G_RequestGetMailData();
            BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);

            // The indicator is hidden by GetMailCallBack when the reply arrives.
            Indicator.inst.View();
        }
    }

    public delegate void OnMailClickCallBack();

    public delegate void delegateOnCloseButton();

    /// <summary>
    /// Public and single-use. GetMailCallBack invokes it once and then clears it.
    /// </summary>
    public OnMailClickCallBack onMailClickCallBack;

    //-------------------------------------------------------------------------------------------
    // 패킷에 의한 팝업 열기.
    private void GetMailCallBack(G2C_RequestGetMailDataAck packet)
    {
        // The mail list is replaced only when the reply carries mails and is not a cooldown
        // answer. The callback still runs either way, so the popup opens on a cooldown with
        // existing mail.
        Indicator.inst.Hide();

        // 쿨타임이 아니란 것은 메일이 오지 않았다는 것이다.
        if (packet.mails_info != null && packet.result_code != eResultCode.STILL_GET_COOL_TIME)
        {
            ReceivedData.inst.myData.SetMyMailInfo(packet.mails_info, true);
        }

        if (onMailClickCallBack != null)
        {
            // 팝업 오픈.
            onMailClickCallBack();
            // Cleared after one call, so a later mail reply, such as one from CheckAndReceiveMail,
            // does not reopen the popup.
            onMailClickCallBack = null;
        }
    }

    //-------------------------------------------------------------------------------------------
    private void OpenMailPopup()
    {
        // 입력값 차단하기.
        OnPause();

        // Input is paused before loading. OnCloseMailPopup, passed to the popup, calls OnResume to
        // undo it.
        GameObject objMailboxPopup;
        objMailboxPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.MAILBOX);
        objMailboxPopup.GetComponent<MailboxPopup>().InitDelegate(OnCloseMailPopup);

        // 팝업 내리면 입력값 다시 받기.
    }

    //-------------------------------------------------------------------------------------------
    // 메일 팝업 닫을시.
    private void OnCloseMailPopup()
    {
        // Restores swipe, mascot touch and the scroll lock, and redraws the theme panel.
        OnResume();
    }

    //-------------------------------------------------------------------------------------------
    // 친구목록 보여주는 버튼.
    private void OnClickFriends()
    {
        // Input is ignored while scrolling, before the scroller settles, or on the review server.
        Debug.Log("OnClickFriends()");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        // 리뷰 서버이면 입력값 무시.
        if (ReceivedData.inst != null && ReceivedData.inst.gameConfig != null && ReceivedData.inst.gameConfig.serverMode == eServerMode.REVIEW)
        {
            return;
        }

        // GetFriendsListFromServer
        System.DateTime serverTime = ReceivedData.inst.myData.getCurrentTime();

        // 서버에서 갱신해 주어야할 시간을 체크.
        // 친구 갱신 시간 셋팅하기.
        if (GlobalVar.dtPrevGetFriendsListTime.AddSeconds(RemindTimeOfGetMailAndFriendsInfoFromServerSec) <= serverTime)
        {
            // Friends have their own timestamp but use the same 130-second window as mail.
            GlobalVar.dtPrevGetFriendsListTime = serverTime;

            // 패킷 송출. 친구목록.
            C2G_RequestGetFriendData packet = new C2G_RequestGetFriendData();
            // The ack handler is added per request here and removed in GetFriendsList, unlike the
            // mail handler that lives from OnEnable to OnDisable.
            BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);

            // 패킷 수신. 친구목록.
            BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestGetFriendDataAck>(GetFriendsList);

            Indicator.inst.View();
        }
        else
        {
            // Inside the window the friend popup opens with the friend info already held.
            OpenFriends();
        }
    }

    //-------------------------------------------------------------------------------------------
    // 친구 불러옴.
    private void GetFriendsList(G2C_RequestGetFriendDataAck packet)
    {
        // Hides the indicator and unregisters itself first, so each request gets exactly one
        // handled reply.
        Indicator.inst.Hide();

        // 패킷 내림. 친구목록.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestGetFriendDataAck>(GetFriendsList);

        // 쿨타임이 아니면 친구목록이 왔다는 것이다.
        if (packet.friend_list != null && packet.result_code != eResultCode.STILL_GET_COOL_TIME)
        {
            // 첫 팝업을 띄우기 때문에 갱신시켜 줌.
            StoveManager.inst.friendStatus.setFriendInfo(packet.friend_list);
        }

        // Opens the popup whatever the result code. A cooldown or empty list keeps the previous
        // friend info.
        OpenFriends();
    }

    //-------------------------------------------------------------------------------------------
    // 친구 팝업 로드.
    private void OpenFriends()
    {
        // 안드로이드, 아이폰일 경우.
        if (GlobalVar.isAndroidOrIPhonePlatform == true)
        {
            // Android and iPhone always get the friends popup.
            GameObject objFriendsPopup;
            objFriendsPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.FRIENDS_POPUP);
            objFriendsPopup.GetComponent<Friends>().Init();
        }
        // 그 외.
        else
        {
            // 스토브 로그인 성공.
            if (StoveManager.inst.friendStatus != null)
            {
                // Other platforms get the friends popup only when friendStatus is non-null.
                GameObject objFriendsPopup;
                objFriendsPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.FRIENDS_POPUP);
                objFriendsPopup.GetComponent<Friends>().Init();
            }
            // 로그인 실패.
            else
            {
                // Otherwise an alert asks the player to log in first.
                GameObject objAlertPopup;
                objAlertPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
                objAlertPopup.GetComponent<AlertPopup>().Init(string.Empty, TextManager.GetText("txtFriendsNeedLogin"), TextManager.GetText("txtCommonConfirm"), null);
            }
        }
    }

    //-------------------------------------------------------------------------------------------
    // 재화 상점버튼 클릭.
    private void OnClickShop()
    {
        Debug.Log("OnClickShop() called");
        if (scrollableArea.isScrolling == true)
        {
            return;
        }

        if (scrollController.isContentPosInt == false)
        {
            return;
        }

        // Opens the charge shop on the package tab. It skips OnPause, unlike MovePage__Shop.
        GameObject objChargeShopPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);
        objChargeShopPopup.GetComponent<ChargeShopPopup>().Init(eChargeTabType.PACKAGE_TAB);
    }
}
