/*
 * Drives the lobby's event features: it asks the server which shop packages the player can still
 * buy, keeps the answer, and then runs a fixed chain of startup popups. Init resets the chain to
 * its first step and sends the request. The ack handler rebuilds packagePurchaseInfos, and
 * InitData then refreshes the theme data and lobby icons. InitData opens the first popup only once
 * per run, guarded by GlobalVar.isOpenedEventPopups. currentPopupCall is the shared cursor:
 * OpenPopup shows the popup for the current step, and CallNextPopup advances it, either directly
 * when a step shows nothing or from the step's callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Cache for the inst getter; it is filled on first access, not in Awake.
    /// </summary>
    private static EventManager _inst; // 싱글톤 EventManager 인스턴스

    /// <summary>
    /// Looks up the first EventManager in the scene lazily and caches it. A destroyed cached object
    /// compares equal to null under Unity's overloaded ==, so it is searched for again. If none
    /// exists, it logs an error and returns null, so callers must handle null.
    /// </summary>
    public static EventManager inst // EventManager singleton
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType(typeof(EventManager)) as EventManager;
                if (_inst != null)
                {
                    return _inst;
                }
                else
                {
                    Debug.LogError("not found EventManager");
                    return null;
                }
            }
            else
            {
                return _inst;
            }
        }
    }

    /// <summary>
    /// Values start at 1 and are used only as selectors in GetPakagePurchaseInfo. MAX_PACKAGE is a
    /// sentinel and maps to no product.
    /// </summary>
    public enum ePackageIndex
    {
        STARTER_PACKAGE = 1,
        SUPERBAND_PACKAGE = 2,
        FIVE_THOUSAND_PACKAGE = 3,
        ELEVEN_THOUSAND_PACKAGE = 4,
        MAX_PACKAGE = 5
    }

    /// <summary>
    /// Set by SetThemeInfo to the last shop entry of type THEME with event_idx 4. It is not reset
    /// when no entry matches, so an older value can stay.
    /// </summary>
    private ShopItemInfo themeEventInfo;
    /// <summary>
    /// Set by SetThemeInfo to the last notify entry with mail type GOLD_EVENT. Like themeEventInfo,
    /// it keeps its old value when nothing matches.
    /// </summary>
    private NotifyInfo themeNotifyInfo;
    private tk2dSprite themeEventSprite;
    private tk2dSprite starterEventSprite;

    /// <summary>
    /// Server-reported purchase state for each package product, in the order of the ack. Replaced
    /// wholesale on every successful ack.
    /// </summary>
    public List<PackagePurchaseInfo> packagePurchaseInfos;

    /// <summary>
    /// When false, CallNextPopup does nothing, so the startup chain stalls at its current step.
    /// </summary>
    public bool isOpenedByEventManager = true;

    /// <summary>
    /// Declaration order is the order in which the popups are shown, because CallNextPopup advances
    /// by incrementing the enum. MAX_POPUP_CALL marks the end of the chain.
    /// </summary>
    public enum ePopupCallOrder
    {
        STOVE_NOTIFY_POPUP,
        STOVE_EVENT_POPUP,
        STARTER_PACKAGE_POPUP,
        ATTENDANCE_POPUP,
        MAX_POPUP_CALL
    }
    /// <summary>
    /// Cursor into the popup chain. Init sets it to the first step, and CallNextPopup and
    /// AddCurrentPopupCall move it forward.
    /// </summary>
    ePopupCallOrder currentPopupCall;

    Lobby lobby;

    public readonly string starterPackageProductID = "gsp_ttd_dia_startpak";
    public readonly string superbandPackageProductID = "gsp_ttd_dia_indipak";
    public readonly string fiveThousandPackageProductID = "gsp_ttd_dia_5500pak";
    public readonly string elevenThousandPackageProductID = "gsp_ttd_dia_11000pak";

    /// <summary>
    /// Maps the enum to one of the product ID fields, then scans packagePurchaseInfos linearly for
    /// the first entry with that ID. It returns null with an error log when no entry matches, for
    /// example before any ack has filled the list.
    /// </summary>
    public PackagePurchaseInfo GetPakagePurchaseInfo(ePackageIndex __type)
    {
        String product_id = String.Empty;
        switch (__type)
        {
            case ePackageIndex.STARTER_PACKAGE:
                product_id = starterPackageProductID;
                break;
            case ePackageIndex.SUPERBAND_PACKAGE:
                product_id = superbandPackageProductID;
                break;
            case ePackageIndex.FIVE_THOUSAND_PACKAGE:
                product_id = fiveThousandPackageProductID;
                break;
            case ePackageIndex.ELEVEN_THOUSAND_PACKAGE:
                product_id = elevenThousandPackageProductID;
                break;
            case ePackageIndex.MAX_PACKAGE:
                break;
            default:
                Debug.LogError("selected Type is wrong.");
                break;
        }

        for (int i = 0; i < packagePurchaseInfos.Count; i++)
        {
            if(packagePurchaseInfos[i].product_id.Equals(product_id) == true)
            {
                return packagePurchaseInfos[i];
            }
        }
        Debug.LogError("don't found match type.");

        return null;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Collects the product_id of every configured shop package, in config order, and asks the
    /// server for their purchase state. The ack handler is registered before the packet is sent, so
    /// a fast reply is not missed.
    /// </summary>
    void SendPacketPurchasablePackage()
    {
        Debug.Log("SendPacketPurchasablePackage() called");
        List<ShopPackageItemInfo> list = ReceivedData.inst.gameConfig.shop_package_data;
        List<string> pIdList = new List<string>();
        for (int i = 0; i < list.Count; i++)
        {
            string pId = list[i].product_id;
            pIdList.Add(pId);
        }

        //Received packet process
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchasablePackageAck>(G2C_RequestPurchasablePackageAckHandler_Event);

        C2G_RequestPurchasablePackage NewPacket = new C2G_RequestPurchasablePackage();
        NewPacket.product_id_list = pIdList;
        BRIVONOR.Singleton<Network>.Instance.SendPacket(NewPacket);
    }

    /// <summary>
    /// Handles the reply to SendPacketPurchasablePackage. The handler unregisters itself first, so
    /// it runs once per request, and it hides the indicator that Init showed.
    /// </summary>
    void G2C_RequestPurchasablePackageAckHandler_Event(G2C_RequestPurchasablePackageAck packet)
    {
        Debug.Log("G2C_RequestPurchasablePackageAckHandler_Event() called");
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchasablePackageAck>(G2C_RequestPurchasablePackageAckHandler_Event);

        Indicator.inst.Hide();

        // A result_code of 0 means success. Any other code only raises an alert showing the raw
        // code, and leaves both the old list and the popup chain untouched.
        if(packet.result_code == 0)
        {
            if(packagePurchaseInfos != null)
            {
                packagePurchaseInfos.Clear();
                packagePurchaseInfos = null;
                packagePurchaseInfos = new List<PackagePurchaseInfo>();
            }
            else
            {
                packagePurchaseInfos = new List<PackagePurchaseInfo>();
            }
            // Builds one PackagePurchaseInfo per server entry through SetData. InitData runs only
            // after the list is complete, because SetButtons and the popup checks read it.
            for (int i = 0; i < packet.package_purchase_info.Count; i++)
            {
                PackagePurchaseInfo info = new PackagePurchaseInfo();
                info.SetData(packet.package_purchase_info[i]);
                packagePurchaseInfos.Add(info);
            }
            
            InitData();
        }
        else
        {
            GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
            obj.GetComponent<AlertPopup>().Init(string.Empty, "result_code : " + packet.result_code, TextManager.GetText("txtCommonYes"), null);
        }

        // Runs whatever the result code is. It asks the lobby to check mail only when the lobby is
        // the current screen object. This local lobby is separate from the field of the same name.
        if(MainSystemManager.curPrefabIndex == MainSystemManager.PREFAB_INDEX.LOBBY && MainSystemManager.Instance.curObject != null)
        {
            Lobby lobby = MainSystemManager.Instance.curObject.GetComponent<Lobby>();
            lobby.CheckAndReceiveMail();
        }
    }

    /// <summary>
    /// Entry point for a lobby visit. The lobby is found by the name Unity gives an instantiated
    /// clone, and the popup cursor is reset. The blocking indicator stays up until the ack arrives.
    /// The rest of the setup happens asynchronously in the ack handler, so the true return only
    /// means the request was sent.
    /// </summary>
    public bool Init()
    {
        Debug.Log("EventManager.Init() called");

        lobby = GameObject.Find("Lobby(Clone)").GetComponent<Lobby>();

        currentPopupCall = ePopupCallOrder.STOVE_NOTIFY_POPUP;

        Indicator.inst.View(null, true);

        SendPacketPurchasablePackage();

        return true;
    }

    /// <summary>
    /// Runs after each successful ack. Theme data and icons are refreshed every time. Popups open
    /// only on the first call per run, because the global flag is set before OpenPopup runs.
    /// </summary>
    bool InitData()
    {
        SetThemeInfo();
        
        SetButtons();

        if (GlobalVar.isOpenedEventPopups == false)
        {
            GlobalVar.isOpenedEventPopups = true;

            OpenPopup();
        }

        return true;
    }

    /// <summary>
    /// Scans the config lists from start to end without breaking. If several entries match, the
    /// last one wins. Missing entries are only logged, and the method always returns true.
    /// </summary>
    bool SetThemeInfo()
    {
        Debug.Log("SetThemeInfo() called");

        //ShopItemInfo
        List<ShopItemInfo> list = ReceivedData.inst.gameConfig.shop_data;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].type == eGameMoneyType.THEME)
            {
                if (list[i].event_idx == 4)
                {
                    themeEventInfo = list[i];
                }
            }
        }

        if (themeEventInfo == null)
        {
            Debug.LogError("themeEventInfo == null");
        }

        //NotifyInfo
        List<NotifyInfo> notifyInfos = ReceivedData.inst.gameConfig.notifyInfos;
        
        for(int i=0; i<notifyInfos.Count; i++)
        {
            if (notifyInfos[i].mail_type == eMailType.GOLD_EVENT)
            {
                themeNotifyInfo = notifyInfos[i];
            }
        }

        if(themeNotifyInfo == null)
        {
            Debug.LogError("themeNotifyInfo == null");
        }

        return true;
    }

    /// <summary>
    /// Reads the two event sprites from the lobby. It shows the theme sprite when GetThemeCondition
    /// holds, and the starter sprite when the starter package is not yet bought.
    /// </summary>
    void SetButtons()
    {
        Debug.Log("SetButtons() called");

        // Falls back to a fresh lookup when Init has not run or the lobby reference was lost.
        if(lobby == null)
        {
            Debug.LogError("lobby == null");
            lobby = GameObject.Find("Lobby(Clone)").GetComponent<Lobby>();
        }

        //theme
        themeEventSprite = lobby.themeEventSprite;
        starterEventSprite = lobby.starterEventSprite;

        if (GetThemeCondition() == true)
        {
            themeEventSprite.gameObject.SetActive(true);
        }
        else
        {
            themeEventSprite.gameObject.SetActive(false);
        }
        if(packagePurchaseInfos == null)
        {
            Debug.LogError("packagePurchaseInfos == null");
        }
        PackagePurchaseInfo info = GetPakagePurchaseInfo(ePackageIndex.STARTER_PACKAGE);

        // With no starter entry in the purchase list, the starter sprite keeps whatever active
        // state it already had.
        if (info != null)
        {
            if (info.is_already_purchase == true)
            {
                starterEventSprite.gameObject.SetActive(false);
            }
            else if (info.is_already_purchase == false)
            {
                starterEventSprite.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Refreshes the theme info first, then returns true only when both config entries exist and
    /// the player does not yet own the theme whose id is themeEventInfo.data. Owning it gives
    /// false.
    /// </summary>
    public bool GetThemeCondition()
    {
        SetThemeInfo();

        if(themeEventInfo == null)
        {
            Debug.LogError("themeEventInfo == null");
            return false;
        }

        if(themeNotifyInfo == null)
        {
            Debug.LogError("themeNotifyInfo == null");
            return false;
        }

        MyTheme possessionTheme = ReceivedData.inst.myData.getTheme(themeEventInfo.data);

        if (possessionTheme != null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Moves the chain one step and opens that step's popup. It is reached from OnFalse when a step
    /// showed nothing, and from the launchUI callbacks after a native UI closes. Example with
    /// nothing to show: NOTIFY fails, so the cursor becomes EVENT; EVENT fails, so it becomes
    /// STARTER; and so on until ATTENDANCE is skipped and the cursor reaches MAX_POPUP_CALL, where
    /// the chain stops.
    /// </summary>
    public void CallNextPopup()
    {
        Debug.Log("CallNextPopup() called");

        if(isOpenedByEventManager == false)
        {
            Debug.Log("isOpenedByEventManager == false");
            return;
        }

        currentPopupCall++;
        Debug.LogWarning("currentPopupCall = " + currentPopupCall);

        // Stops at the sentinel so OpenPopup is not called past the last step.
        if (currentPopupCall == ePopupCallOrder.MAX_POPUP_CALL)
        {
            Debug.Log("ePopupCallOrder = " + currentPopupCall);
            return;
        }

        OpenPopup();
    }

    /// <summary>
    /// Advances the cursor without opening anything. A caller that follows it with CallNextPopup
    /// skips one step.
    /// </summary>
    public void AddCurrentPopupCall()
    {
        currentPopupCall++;
    }

    /// <summary>
    /// Each Open method returns true when it showed something or handed control to a callback that
    /// continues the chain. On false, OnFalse advances immediately, so every step either shows a
    /// popup or is skipped in the same call stack.
    /// </summary>
    void OpenPopup()
    {
        Debug.Log("OpenPopup() currentPopupCall = " + currentPopupCall);

        switch (currentPopupCall)
        {
            case ePopupCallOrder.STOVE_NOTIFY_POPUP:
                
                if (OpenStoveNotify() == false)
                {
                    OnFalse();
                }
                break;
            case ePopupCallOrder.STOVE_EVENT_POPUP:

                if(OpenStoveEventPopup() == false)
                {
                    OnFalse();
                }
                break;
            case ePopupCallOrder.STARTER_PACKAGE_POPUP:
                
                if (OpenStarterPackagePopup() == false)
                {
                    OnFalse();
                }
                break;
            case ePopupCallOrder.ATTENDANCE_POPUP:
                
                if (OpenAttendancePopup() == false)
                {
                    OnFalse();
                }
                break;
            case ePopupCallOrder.MAX_POPUP_CALL:

                Debug.Log("ePopupCallOrder = " + currentPopupCall);
                return;

            default:
                Debug.LogError("ePopupCallOrder = " + currentPopupCall);
                OnFalse();
                break;
        }
    }

    /// <summary>
    /// Shared failure path for every step, including an unknown cursor value: it simply advances
    /// the chain.
    /// </summary>
    void OnFalse()
    {
        CallNextPopup();
    }

    /// <summary>
    /// Shows the notice UI only on mobile with StoveManager enabled. Both launchUI callbacks call
    /// CallNextPopup, so the chain resumes whether the UI succeeds or fails. Every other case
    /// returns false and the step is skipped.
    /// </summary>
    bool OpenStoveNotify()
    {
        Debug.Log("OpenStoveNotify() called");

        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (SelectServer.inst.__useStove)
            {
                StoveManager.inst.launchUI(NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_POPUPTNOTICE_AUTO, OnSucceedLaunchUI, OnFailedLaunchUI);
                return true;
            }
            else if (!SelectServer.inst.__useStove)
            {
                return (false);
            }
        }

        return false;
    }

    void OnSucceedLaunchUI()
    {
        Debug.Log("OnSucceedLaunchUI() called");
        CallNextPopup();
    }

    void OnFailedLaunchUI()
    {
        Debug.Log("OnFailedLaunchUI() called");
        CallNextPopup();
    }

    /// <summary>
    /// On mobile without StoveManager, the success path runs directly. That call advances the chain
    /// before this method returns true, and the true keeps OpenPopup from advancing a second time.
    /// Off mobile, it returns false and the step is skipped.
    /// </summary>
    bool OpenStoveEventPopup()
    {
        Debug.Log("OpenStoveEventPopup() called");

        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (SelectServer.inst.__useStove)
            {
                StoveManager.inst.launchUI(NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_EVENT, OnSucceedEventUI, OnFailedEventUI);
                return true;
            }
            else if (!SelectServer.inst.__useStove)
            {
                OnSucceedEventUI();
                return true;
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// Runs the one-time Game Center login on iPhone, guarded by a global flag so that at most one
    /// of the two callbacks triggers it. It turns on the quick button when StoveManager is in use,
    /// then continues the chain.
    /// </summary>
    void OnSucceedEventUI()
    {
        Debug.Log("OnSucceedEventUI() called");

        if (GlobalVar.isIPhonePlatform && GlobalVar.isCalledGameCenter == false)
        {
            GlobalVar.isCalledGameCenter = true;
            UnityEngine.Debug.LogError("about to call NativeCall_GameCenter.Instance.Login()");
            NativeCall_GameCenter.Instance.Login();
        }

        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (SelectServer.inst.__useStove)
            {
                StoveManager.inst.QuickButton(true);
            }
        }
        CallNextPopup();
    }

    /// <summary>
    /// Same steps as OnSucceedEventUI. A failed event UI still leads to the login, the quick button
    /// and the next popup.
    /// </summary>
    void OnFailedEventUI()
    {
        Debug.Log("OnFailedEventUI() called");

        if (GlobalVar.isIPhonePlatform && GlobalVar.isCalledGameCenter == false)
        {
            GlobalVar.isCalledGameCenter = true;
            UnityEngine.Debug.LogError("about to call NativeCall_GameCenter.Instance.Login()");
            NativeCall_GameCenter.Instance.Login();
        }

        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (SelectServer.inst.__useStove)
            {
                StoveManager.inst.QuickButton(true);
            }
        }
        CallNextPopup();
    }

    /// <summary>
    /// Opens the theme offer on demand, outside the startup chain. It refuses when the theme config
    /// is missing, in tutorial mode, or when the player already owns the theme. The popup gets the
    /// lobby's resume and scroll callbacks.
    /// </summary>
    public bool OpenThemeEventPopup()
    {
        Debug.Log("EventManager.OpenThemeEvent() called");

        SetThemeInfo();

        if (themeEventInfo == null)
        {
            Debug.LogError("themeEventInfo == null");
            return false;
        }
        
        if(ReceivedData.inst.isTutorialMode == true)
        {
            return false;
        }
        
        MyTheme possessionTheme = ReceivedData.inst.myData.getTheme(themeEventInfo.data);
        
        if (possessionTheme != null)
        {
            return false;
        }

        GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.SPOT_PRODUCT_THEME);
        obj.GetComponent<SpotProductTheme>().InitDelegate(lobby.OnResume, lobby.OnScrollController);

        return true;
    }

    /// <summary>
    /// Needs purchase entries for both large packages. It shows the shared popup if either of them
    /// passes CheckView, and returns false when either entry is missing or neither can be viewed.
    /// </summary>
    bool OpenSpecialPackagePopup()
    {
        Debug.Log("OpenSpecialPackagePopup() called");

        PackagePurchaseInfo purchaseInfoFiveThousand = GetPakagePurchaseInfo(ePackageIndex.FIVE_THOUSAND_PACKAGE);
        PackagePurchaseInfo purchaseInfoElevenThousand = GetPakagePurchaseInfo(ePackageIndex.ELEVEN_THOUSAND_PACKAGE);

        if (purchaseInfoFiveThousand != null && purchaseInfoElevenThousand != null)
        {
            string productIDFiveThousand = purchaseInfoFiveThousand.product_id;
            string productIDElevenThousand = purchaseInfoElevenThousand.product_id;

            if (CheckView(productIDFiveThousand) == false &&
            CheckView(productIDElevenThousand) == false)
            {
                return false;
            }

            MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.SPECIAL_PACKAGE_POPUP);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Hidden when there is no purchase entry, when the player already owns the package's reward
    /// theme, or when CheckView says the package cannot be shown.
    /// </summary>
    public bool OpenSuperbandPackagePopup()
    {
        Debug.Log("OpenSuperbandPackagePopup() called");

        //@ Package START -------------

        if(packagePurchaseInfos == null)
        {
            Debug.LogError("packagePurchaseInfos == null");
        }
        PackagePurchaseInfo purchaseInfo = GetPakagePurchaseInfo(ePackageIndex.SUPERBAND_PACKAGE);

        if (purchaseInfo != null)
        {
            string productID = purchaseInfo.product_id;

            ShopPackageItemInfo packageInfo = ReceivedData.inst.gameConfig.GetShopPackageData(productID);

            // Theme id to check when the package lists no THEME reward. Otherwise the last THEME
            // entry in package_data_list overrides it.
            int rewardTheme = 1;
            for (int i = 0; i < packageInfo.package_data_list.Count; i++)
            {
                if (packageInfo.package_data_list[i].type == eGameMoneyType.THEME)
                {
                    rewardTheme = packageInfo.package_data_list[i].data;
                }
            }
            MyTheme possessionTheme = ReceivedData.inst.myData.getTheme(rewardTheme);

            if (possessionTheme != null)
            {
                return false;
            }

            if (CheckView(productID) == false)
            {
                return false;
            }

            MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.SUPERBAND_PACKAGE_POPUP);
            return true;
        }

        //@ Package END -------------

        return false;
    }
    
    /// <summary>
    /// Gated by the first time the starter pack was seen. This method writes that time only when
    /// the stored string is empty, so the 24-hour wait counts from the first check, not from each
    /// view. Example: first seen at 10:00; the next day at 09:00 is 23 hours later, so false; at
    /// 10:30 it is 24.5 hours later, so it goes on to CheckView.
    /// </summary>
    bool OpenStarterPackagePopup()
    {
        Debug.Log("OpenStarterPackagePopup() called");

        bool can_appear_popup = true;
        if (string.IsNullOrEmpty(GameInfo.Instance.dtViewedStarterPack))
        {
            // The time is stored as a string with DateTime.ToString and read back with
            // Convert.ToDateTime, so both sides rely on the same culture format. This branch falls
            // through, so the popup can appear on the very first check.
            GameInfo.Instance.dtViewedStarterPack = ReceivedData.inst.myData.getCurrentTime().ToString();
            GameInfo.Save();

            can_appear_popup = true;
        }
        else
        {
            DateTime viewedStarterPackTime = System.Convert.ToDateTime(GameInfo.Instance.dtViewedStarterPack);
            
            DateTime curTime = ReceivedData.inst.myData.getCurrentTime();

            TimeSpan result = curTime - viewedStarterPackTime;

            Debug.Log("viewedStarterPackTime = " + viewedStarterPackTime);
            Debug.Log("curTime = " + curTime);
            Debug.Log("result.TotalHours = " + result.TotalHours);

            if (result.TotalHours < 24)
            {
                Debug.Log("result.TotalHours < 24");

                can_appear_popup = false;

                return false;
            }
        }

        // Once past the time gate, the result depends only on whether a purchase entry exists and
        // CheckView accepts it.
        PackagePurchaseInfo purchaseInfo = GetPakagePurchaseInfo(ePackageIndex.STARTER_PACKAGE);

        if (purchaseInfo != null)
        {
            string product_id = purchaseInfo.product_id;

            if (CheckView(product_id) == false)
            {
                can_appear_popup = false;
            }
            else
            {
                can_appear_popup = true;
            }
        }
        else
        {
            can_appear_popup = false;
        }

        if (can_appear_popup == true)
        {
            MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.STARTER_PACKAGE_POPUP);
            return true;
        }
        else
        {
            return false;
        }
    }
 
    /// <summary>
    /// Last step of the chain. Whether anything is shown, and any later chain handling, depends on
    /// AttendanceManager.Init's result.
    /// </summary>
    bool OpenAttendancePopup()
    {
        if (AttendanceManager.Instance.Init() == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Decides whether a package offer may be shown. It finds the product's purchase entry and its
    /// shop config by the first ID match in each list. For ONCE, MONTH and ACCOUNT limits, it
    /// returns true only when is_already_purchase is false. A NONE limit or an unknown limit is
    /// logged and gives false.
    /// </summary>
    bool CheckView(string productID)
    {
        PackagePurchaseInfo purchaseInfo = null;
        for (int i = 0; i < packagePurchaseInfos.Count; i++)
        {
            if (packagePurchaseInfos[i].product_id.Equals(productID) == true)
            {
                purchaseInfo = packagePurchaseInfos[i];
                break;
            }
        }

        if (purchaseInfo == null)
        {
            UnityEngine.Debug.LogError("purchaseInfo == null");
        }
        
        List<ShopPackageItemInfo> list = ReceivedData.inst.gameConfig.shop_package_data;
        ShopPackageItemInfo packageInfo = null;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].product_id.Equals(productID) == true)
            {
                packageInfo = list[i];
                break;
            }
        }

        if (packageInfo == null)
        {
            UnityEngine.Debug.LogError("packageInfo == null");
        }

        bool isView = false;
        switch (packageInfo.purchase_limit)
        {
            case ePurchaseLimitType.NONE:
                UnityEngine.Debug.LogError("packageInfo.purchase_limit = " + packageInfo.purchase_limit);
                break;

            case ePurchaseLimitType.ONCE:

                if (purchaseInfo.is_already_purchase == true)
                {
                    isView = false;
                }
                else if (purchaseInfo.is_already_purchase == false)
                {
                    isView = true;
                }
                break;

            case ePurchaseLimitType.MONTH:

                if (purchaseInfo.is_already_purchase == true)
                {
                    isView = false;
                }
                else if (purchaseInfo.is_already_purchase == false)
                {
                    isView = true;
                }
                break;

            case ePurchaseLimitType.ACCOUNT:

                if (purchaseInfo.is_already_purchase == true)
                {
                    isView = false;
                }
                else if (purchaseInfo.is_already_purchase == false)
                {
                    isView = true;
                }
                break;

            default:
                UnityEngine.Debug.LogError("packageInfo.purchase_limit = " + packageInfo.purchase_limit);
                break;
        }

        return isView;
    }

    /// <summary>
    /// Forwards to the lobby field set in Init or SetButtons.
    /// </summary>
    public void OnResume()
    {
        Debug.Log("EventManager.OnResume() called");
        lobby.OnResume();
    }
    
    /// <summary>
    /// Forwards to the same lobby reference as OnResume.
    /// </summary>
    public void OnPause()
    {
        Debug.Log("EventManager.OnPause() called");
        lobby.OnPause();
    }
}
