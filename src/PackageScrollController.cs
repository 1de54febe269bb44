/*
 * Builds the package shop's horizontal scroll list and runs the purchase flow for one package at a
 * time. On enable it registers the purchase-result handler and asks the server which configured
 * product ids the player has bought, then lays out one cloned item per configured package. A buy
 * click checks local state, shows a confirm popup, re-queries the server for that product, pays
 * through StoveManager, and sends the order id to the server. On a successful purchase-result
 * packet the item is greyed out and a chain of reward popups steps through the package contents.
 * `messageIndex`, `packageInfoToBuy`, `packageDataIndex` and `prevPackageData` carry state between
 * these asynchronous steps.
 */
using UnityEngine;
using BRIVONOR;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Each list item and each index passed around here maps to the same position in
/// `shop_package_data`, so item i, button index i and config entry i describe one package.
/// </summary>
public class PackageScrollController : tk2dUIBaseDemoController {
    /// <summary>
    /// Template for one package card; it is hidden in `OnEnable` and only its clones are shown.
    /// </summary>
    public tk2dUILayout prefabItem;
    public tk2dUIScrollableArea scrollableArea;
    int packageItemNum;
    /// <summary>
    /// Card clones in config order; `messageIndex` indexes into it when a purchase succeeds.
    /// </summary>
    List<tk2dUILayout> packageItemList;
    /// <summary>
    /// Server-reported purchase state per product id, rebuilt from each initial purchasable-package
    /// reply and updated locally after a successful purchase.
    /// </summary>
    public List<PackagePurchaseInfo> packagePurchaseInfos;
    /// <summary>
    /// Index of the package whose buy button was last clicked; the purchase-result handler uses it
    /// to find the card to grey out.
    /// </summary>
    int messageIndex = 0;
    public ShopPackageItemInfo packageInfoToBuy = null;
    /// <summary>
    /// Cursor into the bought package's content list for the reward popup chain; reset to 0 before
    /// each chain.
    /// </summary>
    int packageDataIndex = 0;
    /// <summary>
    /// Content entry shown by the previous reward popup; it is credited only on the next pass of
    /// the chain, after that popup's Yes.
    /// </summary>
    PackageData prevPackageData = null;
    /// <summary>
    /// Theme index handed to the lobby's purchased-theme popup; set when the reward chain reaches a
    /// theme entry.
    /// </summary>
    int themeIndex = 1;

    void OnEnable() {
        // Stays registered for as long as the component is enabled, because the purchase result
        // arrives after the external payment callback, not in reply to a request made here.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchaseStovePackageItemAck>(G2C_RequestPurchaseStovePackageItemAckHandler);
		DoSetActive(prefabItem.transform, false);


		// The indicator shown here is hidden by the initial purchasable-package reply handler.
		Indicator.inst.View(null, true);
		SendPacketPurchasablePackage();
    }


    void OnDisable() {
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseStovePackageItemAck>(G2C_RequestPurchaseStovePackageItemAckHandler);
        // Destroys the card clones so the next enable rebuilds them from a fresh server reply.
        ClearLayout();
    }

	//C2G_RequestPurchasablePackage
	//구매할 수 있는 상품 체크 요청 
	void SendPacketPurchasablePackage()
	{
        Debug.Log("SendPacketPurchasablePackage() called");

        // Every configured package's product id is sent, so the reply covers the whole shop list
        // in one round trip.
        List<ShopPackageItemInfo> shopPackageInfos = ReceivedData.inst.gameConfig.shop_package_data;
        List<string> productIDs = new List<string>();
        for (int i = 0; i < shopPackageInfos.Count; ++i)
		{
			string productID = shopPackageInfos [i].product_id;
            productIDs.Add(productID);
		}


        //g2c_requestpurchasablepackageack 
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchasablePackageAck>(G2C_RequestPurchasablePackageAckHandler_Init);
        C2G_RequestPurchasablePackage c2gPacket = new C2G_RequestPurchasablePackage();
        c2gPacket.product_id_list = productIDs;
        Network.Instance.SendPacket(c2gPacket);
	}

    void G2C_RequestPurchasablePackageAckHandler_Init(G2C_RequestPurchasablePackageAck packet)
    {
        Debug.Log("G2C_RequestPurchasablePackageAckHandler_Init() called");

        // Removed first, so later replies of this packet type reach only the buy-flow handler.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchasablePackageAck>(G2C_RequestPurchasablePackageAckHandler_Init);
		Indicator.inst.Hide ();

        if(packet.result_code == 0)
        {
            // An existing list is emptied and replaced by a new one before the reply's entries are
            // appended.
            if (packagePurchaseInfos != null)
            {
                packagePurchaseInfos.Clear();
                packagePurchaseInfos = null;
                packagePurchaseInfos = new List<PackagePurchaseInfo>();
            }

            for (int i = 0; i < packet.package_purchase_info.Count; ++i)
            {
                PackagePurchaseInfo info = new PackagePurchaseInfo();
                info.SetData(packet.package_purchase_info[i]);
                packagePurchaseInfos.Add(info);
            }

            // Layout runs only after the purchase info is in place, because each card reads it to
            // pick its sold-out or monthly state.
            InitLayout();
        }
        else
        {
            // Non-zero result: the card list is not built and an alert shows the result code
            // through the format text.
            GameObject alertPopupInstance = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);

            string message = TextManager.GetText("txtChargeShopFailedToBuy");
            message = string.Format(message, packet.result_code);
            alertPopupInstance.GetComponent<AlertPopup>().Init(string.Empty, message, TextManager.GetText("txtCommonYes"), null);
        }
    }

	/// <summary>
	/// Creates one card per configured package, laying them out left to right.
	/// </summary>
	void InitLayout()
	{
		packageItemNum = ReceivedData.inst.gameConfig.shop_package_data.Count;

		// The old list is dropped without destroying its objects; `ClearLayout` does the
		// destroying.
		if (packageItemList != null) {
			packageItemList.Clear ();
			packageItemList = null;
		}
		packageItemList = new List<tk2dUILayout>();
		float step = 0.0f;
		// Card width comes from the template's layout bounds, so each card is placed one full
		// width after the previous one.
		float itemWidth = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;

		for( int i = 0 ; i < packageItemNum ; ++i )
		{
			tk2dUILayout itemLayout = Instantiate( prefabItem ) as tk2dUILayout;
			packageItemList.Add( itemLayout );
			itemLayout.transform.parent = scrollableArea.contentContainer.transform;
			// With an item width of 200 the cards land at x = 0, 200, 400, and so on, inside the
			// scroll area's content container.
			itemLayout.transform.localPosition = new Vector3( step, 0.0f, 0.0f );

			DoSetActive( itemLayout.transform, true );

			CustomizeListObject( itemLayout.transform, i);
			step += itemWidth;
		}
	}


	void ClearLayout()
	{
		if( packageItemList != null )
		{		
			for( int i = 0 ; i < packageItemList.Count ; ++i )
			{
				Destroy( packageItemList[i].gameObject );
			}			
			packageItemList.Clear();
			packageItemList = null;
		}
	}

    /// <summary>
    /// Fills one card from config entry `index`: name, new marker, content rows, theme tag, price
    /// and button index, then the sold-out or limit state. An owned theme ends the method early, so
    /// that card never reaches the purchase-limit checks.
    /// </summary>
    void CustomizeListObject(Transform contentRoot, int index)
    {
        ShopPackageItemInfo packageInfo = ReceivedData.inst.gameConfig.GetShopPackageData(index);

        //productName
        string productName = TextManager.GetText(packageInfo.product_id);        
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().productNameText.text = productName;

        //notify
        List<NotifyInfo> notifyInfos = ReceivedData.inst.gameConfig.notifyInfos;
        // A card gets the new marker when a new-package notification's seq equals the package's
        // `event_idx`.
        for (int i = 0; i < notifyInfos.Count; ++i)
        {
            if (notifyInfos[i].notify_type != eNotifyType.SHOP_NEW_PACKAGE)
                continue;

            if (notifyInfos[i].notify_type == eNotifyType.SHOP_NEW_PACKAGE && notifyInfos[i].seq == packageInfo.event_idx)
            {
                contentRoot.gameObject.GetComponent<PackageItemTemplate>().eventSprite.gameObject.SetActive(true);
                contentRoot.gameObject.GetComponent<PackageItemTemplate>().eventSprite.SetSprite("shop_marker_new");
            }
        }
        
        //singleItems
        List<tk2dUILayout> singleItems = contentRoot.gameObject.GetComponent<PackageItemTemplate>().singleItems;
        tk2dUILayout singleItemPrefab = contentRoot.gameObject.GetComponent<PackageItemTemplate>().singleItemPrefab;
        // The row template inside the card is hidden; only its clones are shown.
        DoSetActive(singleItemPrefab.transform, false);
        int positionY = 83;
        int intervalY = 43;
        // Theme entries get no row; they appear only as the tag below. Rows start at y = 83 and
        // step down by 43, so three rows sit at 83, 40 and -3.
        for (int i = 0; i < packageInfo.package_data_list.Count; ++i)
        {
            if (packageInfo.package_data_list[i].type == eGameMoneyType.THEME)
                continue;

            tk2dUILayout singleItemInstance = Instantiate(singleItemPrefab) as tk2dUILayout;
            singleItemInstance.transform.parent = contentRoot.gameObject.transform;
            singleItemInstance.transform.localPosition = new Vector3(-63.5f, positionY, -1f);
            DoSetActive(singleItemInstance.transform, true);
            singleItemInstance.GetComponent<PackageSingleItem>().Init(packageInfo.package_data_list[i]);
            singleItems.Add(singleItemInstance);

            positionY -= intervalY;
        }

        // product tag
        bool hasTheme = false;
        // The first theme entry in the package, or null when it contains none.
        PackageData themePackageData = GetThemePackageData(packageInfo);
        ThemeData themeData = null;
        if (themePackageData != null)
        {
            themeData = ReceivedData.inst.gameConfig.getThemeFromIdx(themePackageData.data);
        }

        // A theme entry whose index is missing from the config is logged, and the card is then
        // treated as having no theme.
        if (themeData == null && themePackageData != null)
        {
            Debug.LogError("ThemeData is NULL: theme index = " + themePackageData.data);
        }

        if (themePackageData != null && themeData != null)
        {
            hasTheme = true;
        }        
        
        if (hasTheme)
        {
            contentRoot.gameObject.GetComponent<PackageItemTemplate>().productTagSprite.gameObject.SetActive(true);
            contentRoot.gameObject.GetComponent<PackageItemTemplate>().productDetailText.gameObject.SetActive(true);
            // The tag text is "+" followed by the localized theme asset name.
            string productTag = TextManager.GetText(themeData.asset_name);
            productTag = "+" + productTag;
            contentRoot.gameObject.GetComponent<PackageItemTemplate>().productDetailText.text = productTag;
        }
        else if (!hasTheme)
        {
            contentRoot.gameObject.GetComponent<PackageItemTemplate>().productTagSprite.gameObject.SetActive(false);
            contentRoot.gameObject.GetComponent<PackageItemTemplate>().productDetailText.gameObject.SetActive(false);
        }

        //buyAmount
        string buyPrice = RetroUtil.GetCurrencyAndAmount(packageInfo.currency_string, packageInfo.price);
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().buyAmountText.text = buyPrice;
        // The buy button passes this index back to `OnClickPackageBuyButton`.
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().buyButton.messageIndex = index;

        //ALREADY PURCHSE / NOT AVAILABEL MONTH
        //획득할 수 있는 상품이 "테마"
        MyTheme myTheme = null;
        //테마 보유하고 있을 경우 "SOLD OUT" 텍스트 보이게
        if (hasTheme)
        {
            // The player's ownership of the theme is checked by its index; an owned theme outranks
            // every purchase limit.
            if (themePackageData.type == eGameMoneyType.THEME)
            {
                myTheme = ReceivedData.inst.myData.getTheme(themePackageData.data);
            }

            if (myTheme != null)
            {
                SetThemeBought(contentRoot);
                return;
            }
        }

        PackagePurchaseInfo purchaseInfo = null;
        // Finds this product's entry in the server reply by product id; null if the reply did not
        // include it.
        for (int i = 0; i < packagePurchaseInfos.Count; i++)
        {
            if (packagePurchaseInfos[i].product_id.Equals(packageInfo.product_id))
            {
                purchaseInfo = packagePurchaseInfos[i];
                break;
            }
        }

        if (purchaseInfo == null)
        {
            Debug.LogError("purchaseInfo == null");
        }

        // NONE leaves the card buyable. ONCE and ACCOUNT show the already-bought text. MONTH shows
        // the days remaining until it can be bought again.
        switch (packageInfo.purchase_limit)
        {
            case ePurchaseLimitType.NONE:
                break;
            case ePurchaseLimitType.ONCE:
                if (purchaseInfo.is_already_purchase)
                {
                    SetAlreadyBought(contentRoot);
                }
                break;
            case ePurchaseLimitType.ACCOUNT:
                if (purchaseInfo.is_already_purchase)
                {
                    SetAlreadyBought(contentRoot);
                }
                break;
            case ePurchaseLimitType.MONTH:
                if (purchaseInfo.is_already_purchase)
                {
                    SetNotAvailableMonth(contentRoot, purchaseInfo);
                }
                break;
        }
    }
    /// <summary>
    /// Returns the first THEME entry of the package's content list, or null if there is none.
    /// </summary>
    PackageData GetThemePackageData(ShopPackageItemInfo packageItemInfo)
    {
        PackageData themePackageData = null;
        for (int i = 0; i < packageItemInfo.package_data_list.Count; ++i)
        {
            if (packageItemInfo.package_data_list[i].type == eGameMoneyType.THEME)
            {
                themePackageData = packageItemInfo.package_data_list[i];
                break;
            }
        }
        return themePackageData;
    }


    /// <summary>
    /// Greys the card, creates its status text through the template, and fills it with the days
    /// left from the purchase time.
    /// </summary>
    void SetNotAvailableMonth(Transform contentRoot, PackagePurchaseInfo purchaseInfo)
    {
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().SetColorGray();
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().InstantiateText(contentRoot);

        string noMoreBuyText = TextManager.GetText("txtChargeShopPackageNotAvailableMonth");
        int daysLeft = GetDaysLeft(purchaseInfo.purchased_at);
        noMoreBuyText = string.Format(noMoreBuyText, daysLeft);

        contentRoot.gameObject.GetComponent<PackageItemTemplate>().newNotAvailableMonthText.text = noMoreBuyText;
    }
    /// <summary>
    /// Same grey-out as the monthly case, with the already-bought text.
    /// </summary>
    void SetAlreadyBought(Transform contentRoot)
    {
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().SetColorGray();
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().InstantiateText(contentRoot);

        string noMoreBuyText = TextManager.GetText("txtChargeShopPackageAlreadyBought");
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().newNotAvailableMonthText.text = noMoreBuyText;
    }
    /// <summary>
    /// Same grey-out, with the theme-owned text.
    /// </summary>
    void SetThemeBought(Transform contentRoot)
    {
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().SetColorGray();
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().InstantiateText(contentRoot);

        string noMoreBuyText = TextManager.GetText("txtCharageShopPackageThemeBought");
        contentRoot.gameObject.GetComponent<PackageItemTemplate>().newNotAvailableMonthText.text = noMoreBuyText;
    }

    /// <summary>
    /// Days until a monthly package can be bought again, measured from the purchase time plus 30
    /// days against the player's current time.
    /// </summary>
    int GetDaysLeft(System.DateTime purchasedAt)
    {
        Debug.Log("GetDaysLeft() called purchasedAt = " + purchasedAt);

        DateTime availableDate = purchasedAt.AddDays(30);

        TimeSpan resultTimeSpan = availableDate.Subtract(ReceivedData.inst.myData.getCurrentTime());
        Debug.Log("availableDate = " + availableDate);
        Debug.Log("ReceivedData.inst.myData.getCurrentTime() = " + ReceivedData.inst.myData.getCurrentTime());
        Debug.Log("resultTimeSpan = " + resultTimeSpan);
        Debug.Log("resultTimeSpan.Days = " + resultTimeSpan.Days);
        Debug.Log("resultTimeSpan.TotalDays = " + resultTimeSpan.TotalDays);

        // The result is rounded up: 19.2 days left gives 20 and 0.4 gives 1, so a partial day
        // counts as a full one.
        double dResult = Math.Ceiling(resultTimeSpan.TotalDays);
        int iResult = Convert.ToInt32(dResult);
        Debug.Log("iResult = " + iResult);

        return iResult;
    }

    /// <summary>
    /// Entry point from a card's buy button. It repeats the card's checks against local state and
    /// stops without any popup if the theme is owned or the limit is already used. Only then does
    /// it record the package to buy and open the confirm popup.
    /// </summary>
    public void OnClickPackageBuyButton(int _messageIndex)
    {
        Debug.Log("OnClickPackageBuyButton() called _messageIndex = " + _messageIndex);

        // Stored before any check so the purchase-result handler can later find this card in
        // `packageItemList`.
        messageIndex = _messageIndex;

        ShopPackageItemInfo packageInfo = ReceivedData.inst.gameConfig.GetShopPackageData(messageIndex);

        //이미 구매한 상태라면 진행 불가
        PackageData themePackageData = GetThemePackageData(packageInfo);
        MyTheme myTheme = null;
        if (themePackageData != null)
        {
            if (themePackageData.type == eGameMoneyType.THEME)
            {
                myTheme = ReceivedData.inst.myData.getTheme(themePackageData.data);
            }

            if (myTheme != null)
            {

                return;
            }
        }


        ShopPackageItemInfo packageInfo2 = ReceivedData.inst.gameConfig.GetShopPackageData(messageIndex);
        PackagePurchaseInfo purchaseInfo = null;
        Debug.LogWarning("packageInfo.product_id == " + packageInfo2.product_id + " messageIndex == " + messageIndex);
        for (int i = 0; i < packagePurchaseInfos.Count; ++i)
        {
            if (packagePurchaseInfos[i].product_id.Equals(packageInfo2.product_id))
            {
                purchaseInfo = packagePurchaseInfos[i];
                break;
            }
        }

        if (purchaseInfo == null)
        {
            Debug.LogError("purchaseInfo == null");
            return;
        }

        // NONE and unknown limit types are rejected here, so only ONCE, ACCOUNT and MONTH packages
        // reach the confirm popup.
        switch (packageInfo2.purchase_limit)
        {
            case ePurchaseLimitType.NONE:
                Debug.LogError("packageInfo.purchase_limit == " + packageInfo2.purchase_limit);
                return;
            case ePurchaseLimitType.ONCE:
                if (purchaseInfo.is_already_purchase)
                {
                    Debug.LogError("purchaseInfo.is_already_purchase == true");
                    return;
                }
                break;
            case ePurchaseLimitType.ACCOUNT:
                if (purchaseInfo.is_already_purchase)
                {
                    Debug.LogError("purchaseInfo.is_already_purchase == true");
                    return;
                }
                break;
            case ePurchaseLimitType.MONTH:
                if (purchaseInfo.is_already_purchase)
                {
                    Debug.Log("purchaseInfo.is_already_purchase == true");
                    return;
                }
                break;

            default:
                Debug.LogError("packageInfo.purchase_limit == " + packageInfo2.purchase_limit);
                return;
        }


        // The later confirm, re-query and purchase-result steps all read this field instead of
        // taking a parameter.
        packageInfoToBuy = packageInfo2;

        CreateBuyConfirmPopup();
    }

    /// <summary>
    /// Shows the price and product name in a confirm popup whose Yes and No buttons drive the next
    /// step.
    /// </summary>
    public void CreateBuyConfirmPopup()
    {
        Debug.Log("CreateBuyConfirmPopup() called");


        if (packageInfoToBuy == null)
        {
            Debug.LogError("_packageInfoToBuy == null");
        }

        string message = TextManager.GetText("txtChargeShop_DollarToPackage");
        string dollar = RetroUtil.GetCurrencyAndAmount(packageInfoToBuy.currency_string, packageInfoToBuy.price);
        string productName = TextManager.GetText(packageInfoToBuy.product_id);
        message = string.Format(message, productName, dollar);

        string yes = TextManager.GetText("txtCommonYes");
        string no = TextManager.GetText("txtCommonNo");

        GameObject confirmPopupInstance;

        //--if(비회원이면)
        if (StoveManager.inst.getUserStatus == null || StoveManager.inst.getUserStatus.login_info == null || StoveManager.inst.getUserStatus.login_info.account_type == 0)
        {

            //text in popup : 비회원 패키지는 1회 계정이 종료될 경우 다시 수령할 수 없습니다\n 정말로 구매하시겠습니까?
            string temporaryMessage = TextManager.GetText("txtUnRegisterAccount");

            confirmPopupInstance = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP_EX);
            ConfirmPopup confirmPopup = confirmPopupInstance.GetComponent<ConfirmPopup>();
            confirmPopup.Init(string.Empty, message + temporaryMessage, yes, no, OnClickPackageBuy_YES, OnClickPackageBuy_NO);
        }
        //--else if(회원이면) 이전 '구매' 팝업을 띄움
        else {
            confirmPopupInstance = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
            confirmPopupInstance.GetComponent<ConfirmPopup>().Init(string.Empty, message, yes, no, OnClickPackageBuy_YES, OnClickPackageBuy_NO);
        }

        Vector3 scale;

        scale.x = 1.2f;
        scale.y = 1.2f;
        scale.z = 1.2f;

        // The popup's comment text is scaled by 1.2 on every axis.
        confirmPopupInstance.GetComponent<ConfirmPopup>().SetCommentScale(scale);
    }

    /// <summary>
    /// Runs only on Android or iPhone with Stove enabled; elsewhere it returns without doing
    /// anything. It asks the server again about this one product so the final check uses fresh
    /// purchase state.
    /// </summary>
    void OnClickPackageBuy_YES()
    {
        Debug.Log("OnClickPackageBuy_YES() called");


        if (packageInfoToBuy == null)
        {
            Debug.LogError("packageInfoToBuy == null");
            return;
        }

        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (!SelectServer.inst.__useStove)
            { return; }


            // This indicator stays up until the purchase fails, the re-query reply carries an
            // error, or the purchase-result packet arrives.
            IndicatorInfinite.inst.View(null, true);


            List<string> productIDs = new List<string>();
            productIDs.Add(packageInfoToBuy.product_id);

            // Registered as a one-shot handler like the initial one, but routed to the buy-flow
            // handler.
            BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchasablePackageAck>(G2C_RequestPurchasablePackageAckHandler_Buy);
            C2G_RequestPurchasablePackage c2gPacket = new C2G_RequestPurchasablePackage();
            c2gPacket.product_id_list = productIDs;
            Network.Instance.SendPacket(c2gPacket);
        }
    }

    void OnClickPackageBuy_NO()
    {
        Debug.Log("OnClickPackageBuy_NO() called");

        // Removes the popup stored under the CONFIRMPOPUP prefab index.
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
    }

    /// <summary>
    /// Handles the single-product re-query. If the server still reports the product as not bought
    /// under a ONCE, ACCOUNT or MONTH limit, it starts the Stove payment. Success continues in
    /// `SendPacketPurchaseStovePackageItem` and failure in `OnFailedBuy`.
    /// </summary>
    void G2C_RequestPurchasablePackageAckHandler_Buy(G2C_RequestPurchasablePackageAck packet)
    {
        Debug.Log("G2C_RequestPurchasablePackageAckHandler_Buy() called");

        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchasablePackageAck>(G2C_RequestPurchasablePackageAckHandler_Buy);

        if (packageInfoToBuy == null)
        {
            Debug.LogError("_packageInfoToBuy == null");
        }

        if (packet.result_code == 0)
        {
            //구매여부 확인
            PackagePurchaseInfo purchaseInfo = new PackagePurchaseInfo();
            // Starts from a new `PackagePurchaseInfo` and fills it only when the reply contains
            // this product id.
            for (int i = 0; i < packet.package_purchase_info.Count; i++)
            {
                if (packet.package_purchase_info[i].product_id.Equals(packageInfoToBuy.product_id))
                {
                    purchaseInfo.SetData(packet.package_purchase_info[i]);
                    break;
                }
            }


            if (purchaseInfo == null)
            {
                Debug.LogError("purchaseInfo == null");
            }

            bool doBuy = false;
            // A purchase is allowed only for ONCE, ACCOUNT and MONTH packages that the reply does
            // not mark as bought. NONE and unknown types log and leave `doBuy` false.
            switch (packageInfoToBuy.purchase_limit)
            {
                case ePurchaseLimitType.NONE:
                    Debug.LogError("_packageInfoToBuy.purchase_limit == " + packageInfoToBuy.purchase_limit);
                    break;
                case ePurchaseLimitType.ONCE:
                    if (purchaseInfo.is_already_purchase)
                    {
                        doBuy = false;
                    }
                    else if (!purchaseInfo.is_already_purchase)
                    {
                        doBuy = true;
                    }
                    break;
				case ePurchaseLimitType.ACCOUNT:
					if (purchaseInfo.is_already_purchase) {
						doBuy = false;
					} else if (!purchaseInfo.is_already_purchase) {
						doBuy = true;
					}
					break;
                case ePurchaseLimitType.MONTH:
                    if(purchaseInfo.is_already_purchase){
                        doBuy = false;
                    }
                    else if(!purchaseInfo.is_already_purchase){
                        doBuy = true;
                    }
                    break;
                default:
                    Debug.LogError("_packageInfoToBuy.purchase_limit == " + packageInfoToBuy.purchase_limit);
                    break;
            }

            if (doBuy)
            {
                Debug.Log("StoveManager.inst.ItemBuy() packageInfoToBuy.product_id = " + packageInfoToBuy.product_id);
                if (GlobalVar.isAndroidOrIPhonePlatform)
                {
                    if (SelectServer.inst.__useStove)
                    {
                        StoveManager.inst.ItemBuy(packageInfoToBuy.product_id, SendPacketPurchaseStovePackageItem, OnFailedBuy);
                    }
                }
            }
            else if (!doBuy)
            {
                Debug.LogError("doBuy == false");
                Debug.LogError("purchaseInfo.product_id == " + purchaseInfo.product_id);
                Debug.LogError("purchaseInfo.is_already_purchase == " + purchaseInfo.is_already_purchase);
                Debug.LogError("purchaseInfo.purchased_at == " + purchaseInfo.purchased_at);
            }
        }
        else
        {
            IndicatorInfinite.inst.Hide();

            GameObject alertPopupInstance = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);

            string message = TextManager.GetText("txtChargeShopFailedToBuy");
            message = string.Format(message, packet.result_code);
            alertPopupInstance.GetComponent<AlertPopup>().Init(string.Empty, message, TextManager.GetText("txtCommonYes"), null);
        }
    }

    void SendPacketPurchaseStovePackageItem()
    {
        Debug.Log("SendPacketPurchaseStovePackageItem() called");

        // Sends the order id that StoveManager holds when its success callback fires; the server's
        // answer arrives in `G2C_RequestPurchaseStovePackageItemAckHandler`.
        C2G_RequestPurchaseStovePackageItem packet = new C2G_RequestPurchaseStovePackageItem();
        packet.order_id = StoveManager.inst.order_id;
        packet.signature = " ";

        Network.Instance.SendPacket(packet);
    }

    /// <summary>
    /// Payment failed or was cancelled: only the blocking indicator is removed, and
    /// `packageInfoToBuy` keeps its value.
    /// </summary>
    void OnFailedBuy()
    {
        Debug.LogError("OnFailedBuy() called");

        IndicatorInfinite.inst.Hide();
    }

    /// <summary>
    /// Finishes a purchase. It applies the server's gold total, reports the payment, marks the
    /// product as bought locally, and greys out the card at `messageIndex`. It then starts the
    /// reward popup chain.
    /// </summary>
    void G2C_RequestPurchaseStovePackageItemAckHandler(G2C_RequestPurchaseStovePackageItemAck packet)
    {
        Debug.Log("G2C_RequestPurchaseStovePackageItemAckHandler() called");

        IndicatorInfinite.inst.Hide();
        if (packet.result_code == 0)
        {
            ReceivedData.inst.myData.total_gold = packet.total_gold;
            NativeCall_Stove.Instance.sendPayment(packageInfoToBuy.product_name, packageInfoToBuy.price, packageInfoToBuy.currency_string, 1);
            tk2dUILayout prevItem = packageItemList[messageIndex];

            PackagePurchaseInfo purchaseInfo = null;
            for (int i = 0; i < packagePurchaseInfos.Count; ++i)
            {
                if (packagePurchaseInfos[i].product_id.Equals(packageInfoToBuy.product_id))
                {
                    Debug.Log("packet.purchased_at = " + packet.purchased_at);
                    // Local state is updated so a later click on the same card is refused by
                    // `OnClickPackageBuyButton` without a round trip.
                    packagePurchaseInfos[i].is_already_purchase = true;
                    packagePurchaseInfos[i].purchased_at = packet.purchased_at;
                    purchaseInfo = packagePurchaseInfos[i];
                    break;
                }
            }

            if (purchaseInfo == null)
            {
                Debug.LogError("purchaseInfo == null");
            }

            //구매타입
            switch (packageInfoToBuy.purchase_limit)
            {
                case ePurchaseLimitType.NONE:
                    break;
                case ePurchaseLimitType.ONCE:
                    SetAlreadyBought(prevItem.transform);
                    break;
                case ePurchaseLimitType.ACCOUNT:
                    SetAlreadyBought(prevItem.transform);
					break;
                case ePurchaseLimitType.MONTH:
                    SetNotAvailableMonth(prevItem.transform, purchaseInfo);
					break;
                default:
                    break;
            }

            // Moves the theme entry to the end before the chain starts, so the theme popup, which
            // does not continue the chain, comes last.
            SetThemeLastItem();

            // Both resets are needed: the first chain call must start at the first entry and must
            // not credit anything.
            packageDataIndex = 0;
            prevPackageData = null;

            OpenSucceededBuyPopup();
        }
        else
        {
            Debug.LogError("packet.result_message = " + packet.result_message);
            GameObject alertPopupInstance = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);

            string message = TextManager.GetText("txtChargeShopFailedToBuy");
            message = string.Format(message, packet.result_code);
            alertPopupInstance.GetComponent<AlertPopup>().Init(string.Empty, message, TextManager.GetText("txtCommonYes"), null);
        }
    }
    /// <summary>
    /// Swaps the package's first THEME entry with the last entry of `package_data_list`. [THEME,
    /// GOLD, RUBY] becomes [RUBY, GOLD, THEME]. This changes the shared config list itself, so the
    /// new order stays for later readers.
    /// </summary>
    void SetThemeLastItem()
    {
        PackageData themePackageData = GetThemePackageData(packageInfoToBuy);
        if (themePackageData != null)
        {
            //테마인 경우 마지막 아이템으로 옮김
            int listLength = packageInfoToBuy.package_data_list.Count;
            for (int i = 0; i < listLength; ++i)
            {
                if (packageInfoToBuy.package_data_list[i].type == eGameMoneyType.THEME)
                {
                    themePackageData = packageInfoToBuy.package_data_list[i];
                    // listLength - (2 - 1) is the last index; for a three-entry list it is 2.
                    packageInfoToBuy.package_data_list[i] = packageInfoToBuy.package_data_list[listLength - (2 - 1)];
                    packageInfoToBuy.package_data_list[listLength - (2 - 1)] = themePackageData;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shows one reward popup per call. Its Yes button calls this method again, which first credits
    /// the entry shown last time, then shows the next one. The chain ends when the cursor passes
    /// the list's end, or when a theme entry opens the lobby's theme popup instead.
    /// </summary>
    void OpenSucceededBuyPopup()
    {
        Debug.Log("OpenSucceededBuyPopup() called");


        // Null on the first call after a purchase, so nothing is credited on that pass.
        if (prevPackageData == null)
        {
            Debug.LogError("prevPackageData == null");
        }
        else if (prevPackageData != null)
        {
            //이전에 보여준 정보는 획득한 것으로 치부
			switch (prevPackageData.type) {
			case eGameMoneyType.RUBY:
				ReceivedData.inst.myData.AddReserves(eGameMoneyType.RUBY, prevPackageData.data);
				break;
			case eGameMoneyType.GOLD:
				ReceivedData.inst.myData.AddReserves(eGameMoneyType.GOLD, prevPackageData.data);
				break;
			case eGameMoneyType.TICKET:
				ReceivedData.inst.myData.AddReserves(eGameMoneyType.TICKET, prevPackageData.data);
				break;
			// Theme rewards are not credited here.
			case eGameMoneyType.THEME:
				break;
            case eGameMoneyType.GACHA_COUPON:
                GameItemManager.inst.gachaCoupon.amount += prevPackageData.data;
                break;
			}
        }


        //이후 표시할 정보를 가져옴
        PackageData packageData = packageDataIndex < packageInfoToBuy.package_data_list.Count ? packageInfoToBuy.package_data_list[packageDataIndex] : null;

        if (packageData == null)
        {
            //데이터 끝임:모두 표시한 상태임. 모든 획득상데 표시 완료하면 다음 구입 로직으로
            Debug.Log("더 이상 표시할 패키지 상품이 없습니다.");
            return;
        }

        //마지막 아이템이 테마일 경우 테마 살펴보기 바로가기 팝업만 출력함
        string createMessag = string.Empty;
        bool themePurchased = false;
        // Recorded before the popup opens, so the next pass credits this entry; a missing theme
        // returns with the cursor not advanced.
        prevPackageData = packageData;
        switch (packageData.type)
        {
            case eGameMoneyType.RUBY:
                createMessag = TextManager.GetText("txtSucceededBuyRuby");
                break;
            case eGameMoneyType.GOLD:
                createMessag = TextManager.GetText("txtSucceededBuyGold");
                break;
            case eGameMoneyType.TICKET:
                createMessag = TextManager.GetText("txtSucceededBuyKey");
                break;
            case eGameMoneyType.THEME:
                ThemeData tdata = ReceivedData.inst.gameConfig.getThemeFromIdx(packageData.data);
                if (tdata != null)
                {
                    themePurchased = true;
                    themeIndex = packageData.data;
                }
                else if (tdata == null)
                {
                    themePurchased = false;
                    return;
                }
                break;
            case eGameMoneyType.GACHA_COUPON:
                createMessag = TextManager.GetText("txtSucceededBuyGachaCoupon");
                break;
        }

        // Advanced only for entries that get a popup. With a content list [GOLD 100, THEME 5], the
        // first call shows gold with the cursor going to 1. Yes credits 100 gold and then opens
        // theme 5.
        ++packageDataIndex;

        if (!themePurchased)
        {
            GameObject alertPopupInstance = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
            string dataString = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(packageData.data);
            string message = string.Format(createMessag, dataString);
            alertPopupInstance.GetComponent<AlertPopup>().Init(string.Empty, message, TextManager.GetText("txtCommonYes"), OpenSucceededBuyPopup);
        }
        else if (themePurchased)
        {
            OpenNewThemePopup();
        }
    }

    /// <summary>
    /// Finds the lobby by its clone object name and asks it to show the purchased theme at
    /// `themeIndex`.
    /// </summary>
    void OpenNewThemePopup()
    {
        Debug.Log("OpenNewThemePopup() called");
        Debug.Log("themeIndex = " + themeIndex);

        GameObject.Find("Lobby(Clone)").GetComponent<Lobby>().OpenPurchasedTheme(themeIndex);
    }
}
