/*
 * Runs the gacha screen. On start it initializes the machine and scroll list, loads the top area
 * and a loading tip dialog, and in tutorial mode begins a draw at once. A draw is guarded by the
 * machine's isGachaPlaying flag, which is set before the purchase request goes out, and UnLock,
 * which clears it, is handed to the indicator when the acknowledgement arrives. That
 * acknowledgement handler is registered in OnEnable and removed in OnDisable, so replies are
 * handled only while the component is enabled. Navigation and popup methods do nothing while a
 * draw is playing.
 */
using UnityEngine;

public class Gacha : MonoBehaviour {

    public GachaMachine gachaMachine;  
    public GachaScrollController scrollController;

    void OnEnable() {
        // Pairs with the removal in OnDisable, so packets are handled only while this component is
        // enabled.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchaseGachaAck>(
            new NetworkHandler.delegateOnReceivedPacket<G2C_RequestPurchaseGachaAck>(G2C_RequestPurchaseGachaHandler));
    }

    void OnDisable()
    {
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseGachaAck>(
            new NetworkHandler.delegateOnReceivedPacket<G2C_RequestPurchaseGachaAck>(G2C_RequestPurchaseGachaHandler));
    }

	void Start() {

        gachaMachine.Init();        
        scrollController.Init();
        MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.TOP_AREA);
	    GlobalVar.nextPage = MainSystemManager.PREFAB_INDEX.LOBBY;

        GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.TIP_DIALOG);
        obj.GetComponent<TipDialog>().Init(TipDialog.TipType.Loading);

        // tutorial mode
        if (ReceivedData.inst.isTutorialMode)
        {
            // Tutorial mode starts a draw without waiting for the player.
            OnPlayGacha();
        }
    }

    /// <summary>
    /// cancelHandler goes only to the cost check, while cancelHandler2 goes to the cost check and
    /// also serves as the No action of the missing-theme popup.
    /// </summary>
    public void OnPlayGacha(ChargeShopPopup.delegateOnCloseButton cancelHandler = null, ConfirmPopup.delegateOnOkButton cancelHandler2 = null)
    {
        
        // Re-entry guard: a second tap while the animation or a request is pending is ignored.
        if (gachaMachine.isGachaPlaying)
        {
            return;
        }
        if (ReceivedData.inst.isTutorialMode)
        {
            gachaMachine.isGachaPlaying = true;
            // In tutorial mode no request is sent, and a local acknowledgement is built with fixed
            // item and struct values and the player's current gold, so gold does not change.
            G2C_RequestPurchaseGachaAck packet = new G2C_RequestPurchaseGachaAck();
            packet.is_exist = false;
            packet.item_idx = 1;
            packet.result_code = eResultCode.SUCCESS;
            packet.result_gold = ReceivedData.inst.myData.gold;
            packet.struct_idx = 8;

            scrollController.OnScrollLock(true);

            gachaMachine.PlayGachaAnimation(packet, true);
            return;
        }

       
       ThemeData theme = ReceivedData.inst.gameConfig.getTheme();
        
        // A player without a theme gets a confirm popup whose Yes button moves to the lobby.
        if (ReceivedData.inst.myData.getTheme() == null)
        {
            GameObject confirmObj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
            confirmObj.GetComponent<ConfirmPopup>().Init(string.Empty, TextManager.GetText("txtLobby_IfYouUseGacha_NeedBuyTheme"), TextManager.GetText("txtCommonYes"), TextManager.GetText("txtCommonNo"), MoveToLobby, cancelHandler2);

            return;
        }
        
        // Stops only when the cost check fails and no coupon is left, so with too little gold but
        // one coupon the request is still sent.
        if (!ReceivedData.inst.myData.CheckEnoughCost(theme.gacha_type, theme.gacha_value, cancelHandler, cancelHandler2) && GameItemManager.inst.gachaCoupon.amount <= 0) return;

        // Set before sending so further taps are ignored while waiting for the server reply.
        gachaMachine.isGachaPlaying = true;
        // Send Request to GameServer
        C2G_RequestPurchaseGacha req = new C2G_RequestPurchaseGacha();
        // The request carries DataManager's theme index, and the reply handler looks up its theme
        // by that same index.
        req.theme_idx = DataManager.inst.themeIdx;
        BRIVONOR.Singleton<Network>.Instance.SendPacket(req);
        Indicator.inst.View();
    }

    void MoveToLobby()
    {
        MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);
    }

    void UnLock()
    {
        gachaMachine.isGachaPlaying = false;
    }

    void Resume(){

    }


    

    void OpenChargeShopPopup()
    {
        if (gachaMachine.isGachaPlaying)
        {
            return;
        }
        MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);
    }

    public void MovePageLobby()
    {
        if (gachaMachine.isGachaPlaying)
        {
            return;
        }
        // Tutorial : 못나가
        if (ReceivedData.inst.isTutorialMode) return;

        GlobalVar.nextPage = MainSystemManager.PREFAB_INDEX.LOBBY;
        DispacherAnimation.inst.DoDeactive();
        MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.TIP_DIALOG);
    }

    public void OnCheat()
    {
    }

    #region Receive Packet Hanlder
    void G2C_RequestPurchaseGachaHandler(G2C_RequestPurchaseGachaAck packet)
    {
        Indicator.inst.Hide();
        // The indicator is shown again with UnLock as its callback, which is where isGachaPlaying
        // gets cleared after a reply.
        Indicator.inst.View(UnLock, false);
        Debug.Log("isExist: " + packet.is_exist);
        Debug.Log("struct_idx: " + packet.struct_idx);
        Debug.Log("item_idx: " + packet.item_idx);
        Debug.Log("resultCode: " + packet.result_code);
        Debug.Log("result $: " + packet.result_gold);
           
        // success
        if (packet.result_code == eResultCode.SUCCESS)
        {
            // gacha upate
            int lastGachaCouponCount = GameItemManager.inst.gachaCoupon.amount;
            // The previous coupon count was read just above, before this overwrite, so the
            // tracking below can tell whether the player had any coupons.
            GameItemManager.inst.gachaCoupon.amount = packet.result_gacha_coupon;
            ReceivedData.inst.myData.gold = packet.result_gold;
            
            DrawManager.inst.removeAllObject();
            DispacherAnimation.inst.DoDeactive();
            
            gachaMachine.PlayGachaAnimation(packet);

            //gameCenter report
            GameCenterReport report = new GameCenterReport(); report.Send(packet);

            ThemeData theme = ReceivedData.inst.gameConfig.getThemeFromIdx(DataManager.inst.themeIdx);

            // Gold spending is tracked only for gold-priced themes when the player had no coupons
            // before this draw.
            if (theme.gacha_type == eGameMoneyType.GOLD &&  lastGachaCouponCount == 0)
            {
                int gacha_value = 0;

                if (packet.is_exist)
                {
                    // Integer division halves the price when is_exist is set, for example 100
                    // becomes 50 and 101 also becomes 50.
                    gacha_value = theme.gacha_value / 2;
                }
                else
                {
                    gacha_value = theme.gacha_value;
                }

                NativeCall_TapJoy.Instance.trackEventGold("가챠", gacha_value);
            }
        }
        else
        {
            // Any non-success result code is handed to the shared shortage popup.
            RetroUtil.inst.NotEnoughtPopup(packet.result_code);
        }

    }


    
    void NotEnoughtPopup(string text, ConfirmPopup.delegateOnOkButton delegateOnOkButton){
        MainSystemManager.Instance.PlayEffect_Back();
        // Removing an open confirm popup first keeps at most one on screen.
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
		GameObject confirmPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
        string yes = TextManager.GetText("txtCommonYes");
        string no = TextManager.GetText("txtCommonNo");
        // Without an OK delegate, both buttons fall back to Resume.
        if (delegateOnOkButton != null)
        {
            confirmPopup.GetComponent<ConfirmPopup>().Init(string.Empty, text, yes, no, delegateOnOkButton, Resume);
        }
        else
        {
            confirmPopup.GetComponent<ConfirmPopup>().Init(string.Empty, text, yes, no, Resume, Resume);
        }
    }
    #endregion

    public void OnClickDecoBookButton()
    {
        Debug.Log("OnClickDecoBookButton() called");

        if(gachaMachine.isGachaPlaying)
        {
            return;
        }
        ThemeData curTheme = ReceivedData.inst.gameConfig.getTheme();
        if (curTheme != null)
        {
            System.DateTime updateDC = curTheme.created_at;
            System.DateTime now = ReceivedData.inst.myData.getCurrentTime();
            // Within three days of the theme's creation time an alert is shown instead of the deco
            // book; since the test is <=, exactly three days later still shows the alert.
            System.DateTime updateDCLimit = updateDC.AddDays(3);

            if (now <= updateDCLimit)
            {
                GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
                obj.GetComponent<AlertPopup>().Init(string.Empty, TextManager.GetText("txtDecoBookPrepareUpdate"), TextManager.GetText("txtCommonYes"));
                return;
            }
        }

        // When isShowGachaPopup is set, the asset cache is loaded first and the deco book opens
        // from its callback.
        if (gachaMachine.isShowGachaPopup)
        {
            AssetLoadManager.inst.LoadCache(OnLoadFinish);
        }
        else
        {
            OnLoadFinish();
        }
    }

    void OnLoadFinish()
    {
        MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.DECO_BOOK);
    }
}
