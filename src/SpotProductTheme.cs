/*
 * Offers a limited-period event theme for purchase. Start calls Init, which looks up the event
 * theme shop item and the gold-event notice and fills the period, content and price texts. Only
 * when both lookups succeed does Start take the theme index from the shop item and set the name
 * and thumbnail. While enabled, the popup pauses the event manager and listens for purchase acks.
 * OpenNow checks the player's balance, asks for confirmation and sends the purchase request; a
 * successful ack updates currencies, grants the theme, refreshes the lobby and opens the new theme
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpotProductTheme : MonoBehaviour {

	public delegate void delegateOnCloseButton();
	public delegate void delegateScrollController();

	/// <summary>
	/// themeNotifyInfo supplies the period and event value, and themeEventInfo supplies the product
	/// id, price and theme index. Both stay null until Init finds them.
	/// </summary>
	NotifyInfo themeNotifyInfo = null;
	ShopItemInfo themeEventInfo = null;	// purchase_value : spot special event ThemeIndex
	System.DateTime startTime = new System.DateTime();
	System.DateTime endTime = new System.DateTime();

	public Text periodText;						// 이벤트한정 / 사용할수임는 기간 (11월 10일 ~ 11월 20일)
	public Text contentText0;					// 작업실 내 lock 걸린 테마가 해금되었어요. / 해당테마명 TEXT 리소스 필요
	public Text contentText1;					// 이벤트 기간 로그인시 해금되어요!\n행운의 요정뽑기 1,500회 제공!
	public Text openNowText;					// 지금해금하기! (3,300원)
	public GameObject themeIconSprite;

	private delegateOnCloseButton OnCloseButtonHandler = null;
	private delegateScrollController OnScrollControllerHandler = null;

	/// <summary>
	/// Start replaces this with the shop item's data only when Init succeeds. Otherwise the cost
	/// check and the ack handler keep this value.
	/// </summary>
	public int _themeIndex = 2;	// debug용

	//=======================================================================
	void OnEnable()
	{
		// The ack handler is registered while the popup is enabled and removed in OnDisable. The
		// charge-shop detour also removes it and adds it back.
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchaseItemAck>(OnG2C_SpotProductTheme_RequestPurchaseItemAckHandler);	
		EventManager.inst.OnPause();	//검은스타 떨어지는 연출 중에 정지시키고 실행시킴.
	}

	void OnDisable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseItemAck>(OnG2C_SpotProductTheme_RequestPurchaseItemAckHandler);	
		EventManager.inst.OnResume();	//검은스타 떨어지는 연출 중에 정지시켰었으니 재생~

		// The flag chooses what happens next: the event manager moves on to its next queued popup,
		// or else the close callback from InitDelegate runs if one was set.
		if (EventManager.inst.isOpenedByEventManager)
			EventManager.inst.CallNextPopup();
		else if (!EventManager.inst.isOpenedByEventManager && OnCloseButtonHandler != null)
			OnCloseButtonHandler();
	}

	/// <summary>
	/// result_code 0 means success. Gold, ruby and tickets are replaced with the server's values,
	/// and the ticket recharge time is reset. A gold-priced theme is tracked through Tapjoy with
	/// its purchase value, the theme is added to owned themes, and the lobby is updated. Any other
	/// code shows an alert with the raw result code.
	/// </summary>
	void OnG2C_SpotProductTheme_RequestPurchaseItemAckHandler(G2C_RequestPurchaseItemAck packet)
	{
		Debug.Log("OnG2C_SpotProductTheme_RequestPurchaseItemAckHandler() called");
		Indicator.inst.Hide();
		if (packet.result_code == 0)
		{
			//소지재화 갱신
			ReceivedData.inst.myData.gold = packet.result_gold;
			ReceivedData.inst.myData.ruby = packet.result_ruby;
			ReceivedData.inst.myData.ticket = packet.result_ticket;
			
			// 티켓충전 시간 세팅
			HeartSystem.inst.SetRechargedTime(packet.ticket_at);
			
			// 결제 후 Tapjoy 이벤트 태그를 위해서 테마정보 완성
			ThemeData themeData01 = ReceivedData.inst.gameConfig.getThemeFromIdx(_themeIndex);
			
			if(themeData01.purchase_type == eGameMoneyType.GOLD)
			{
				// tapjoy Event 태그
				NativeCall_TapJoy.Instance.trackEventGold("놀이공원 테마 구매", themeData01.purchase_value);
			}
			
			// 보유 테마에 추가!!
			ReceivedData.inst.myData.addNewTheme(_themeIndex);		// eventTheme INDEX
			
			// Finds the lobby by its instantiated object name, so that object must exist when the
			// ack arrives.
			Lobby lobby = GameObject.Find("Lobby(Clone)").GetComponent<Lobby>();
			lobby.SetThemeInfo(_themeIndex);	// eventTheme INDEX
			lobby.themeEventSprite.gameObject.SetActive(false);

			//=======================================================================
			EventManager.inst.OnResume();	//이벤트 팝업 Off되서.. 재생처리 직접 해줌.
			//=======================================================================

			if (OnScrollControllerHandler != null)
				OnScrollControllerHandler();

			// The popup is removed before the new theme popup is loaded and given the same theme
			// index.
			MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.SPOT_PRODUCT_THEME);
			
			//NewThemeOpen
			GameObject newThemeOpenPref = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.NEW_THEME_OPEN);
			newThemeOpenPref.GetComponent<NewThemeOpen>().Init(_themeIndex);	// EVENT THEME INDEX
			
			//최신정보로 갱신
			BRIVONOR.Singleton<Network>.Instance.SendPacket(new C2G_RequestGetMailData());
			lobby.onMailClickCallBack = null;
		}
		else
		{
			GameObject alertPref = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
			alertPref.GetComponent<AlertPopup>().Init(string.Empty, "result_code : " + packet.result_code,
			                                       TextManager.GetText("txtCommonYes"), null);
			
		}
	}

	/// <summary>
	/// A null argument leaves the existing handler in place, so the two delegates can be set in
	/// separate calls.
	/// </summary>
	public void InitDelegate(delegateOnCloseButton function, delegateScrollController scrollFunction)
	{
		if (function != null)
			OnCloseButtonHandler = function;
		if (scrollFunction != null)
			OnScrollControllerHandler = scrollFunction;
	}

	/// <summary>
	/// Uses the first shop entry of type THEME whose event_idx equals 4, and the first notice whose
	/// mail type is GOLD_EVENT; later matches are ignored. It returns false with the texts left
	/// unset when either lookup fails.
	/// </summary>
	bool Init()
	{
		// 이벤트 테마 상품 정보
		var shopData = ReceivedData.inst.gameConfig.shop_data;
		for (int i=0; i< shopData.Count; i++)
		{
			if (shopData[i].type == eGameMoneyType.THEME && shopData[i].event_idx == 4)
			{
				themeEventInfo = shopData[i];
				break;
			}
		}

		if (themeEventInfo == null)
		{
			Debug.LogError("themeEventInfo == null");
			return false;
		}

		// 해당되는 이벤트 테마 기간 NotifyInfo  (해당 기간만 테마를 보여줄수 있는 형식)
		var notifyInfos = ReceivedData.inst.gameConfig.notifyInfos;
		for (int i=0; i< notifyInfos.Count; i++) 
		{
			if (notifyInfos[i].mail_type == eMailType.GOLD_EVENT)
			{
				themeNotifyInfo = notifyInfos[i];
				break;
			}
		}
		
		if (themeNotifyInfo == null)
		{
			Debug.LogError("themeNotifyInfo == null");
			return false;
		}
			
		// Convert.ToDateTime parses with the current culture and throws FormatException on text it
		// cannot read.
		startTime = System.Convert.ToDateTime(themeNotifyInfo.strStartTime);
		endTime = System.Convert.ToDateTime(themeNotifyInfo.strEndTime);
		
		string periodString = TextManager.GetText("txtEventThemePeriod");
		// The period template receives the start month, start day, end month and end day as {0}
		// through {3}.
		string periodString1 = string.Format(periodString, startTime.Month, startTime.Day, endTime.Month, endTime.Day);
		// 11월 10일 ~ 11월 20일 이벤트 특별 테마!!
		periodText.text = periodString1; 
		
		//=======================================================================
		string contentString1 = TextManager.GetText("txtEventThemeContent1");
		string contentString2 = string.Format(contentString1, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(themeNotifyInfo.event_value));
		// 이벤트 기간 로그인시 해금되어요! \n행운의 요정뽑기 1,500회 제공!
		contentText1.text = contentString2; 


		//=======================================================================
		string openNowString = TextManager.GetText("txtEventThemeOpenNow");
		// The price is cast to int before formatting, which drops any fractional part.
		string openNowString1 = string.Format(openNowString, RetroUtil.inst.numberTransform.GetCommaNumber__ToString((int)themeEventInfo.price));
		// 지금 해금하기 (12,000원)식으로 출력처리
		openNowText.text = openNowString1;
		return true;
	}

	/// <summary>
	/// Places the thumbnail the same way as the new theme popup: 308 by 261, centered under
	/// themeIconSprite with unit scale, and named after the mascot image.
	/// </summary>
	void InitThumbnail(int themeIndex)
	{
		ThemeData t_themeData = ReceivedData.inst.gameConfig.getThemeFromIdx(themeIndex);
		tk2dSprite sprite = ThumbnailMgr.GetThumbnail(gpGlobalPath.__Dir__Thumbnail__Mascot + t_themeData.mascot_image, 308, 261);
		sprite.gameObject.layer = 16;
		sprite.transform.parent = themeIconSprite.transform;
		sprite.transform.localPosition = new Vector3(0,0,0);
		sprite.transform.localScale = new Vector3(1, 1, 1);
		sprite.gameObject.name = t_themeData.mascot_image;
	}

	void SetThemeName(int themeIndex)
	{
		string assetName = ReceivedData.inst.gameConfig.getThemeFromIdx(themeIndex).asset_name;
		string name = TextManager.GetText(assetName);

		string combineString = TextManager.GetText("txtEventThemeContent0");
		// The theme's localized name fills {0} of txtEventThemeContent0.
		string newText = string.Format(combineString, name);	// 은/는{0}을/를 식으로 처리 하도록 TXT 수정!	
		contentText0.text = newText;
	}

	void Start () {
		// When Init fails, the name and thumbnail are skipped and _themeIndex keeps its current
		// value.
		if (!Init())
			return;
		// The shop item's data field carries the theme index that the cost check, the purchase ack
		// and the new theme popup all use.
		_themeIndex = themeEventInfo.data;

		SetThemeName(_themeIndex);

		InitThumbnail(_themeIndex);
	}

	private void OnClickLimitedClose()
	{
		Debug.Log("OnClickLimitedClose() called");
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.SPOT_PRODUCT_THEME);		// Close
	}

	private void OnClickOpenNow()
	{
		// Returns without a confirmation when the check fails, because the check has already
		// opened its own not-enough-currency popup.
		if (CheckHaveCostAndThemeCost() == false)		// 소지재화 혹은 테마비 체크
			return;

		Debug.Log("Have to buy Theme");

		GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
		
		string content = TextManager.GetText("txtBuyTheme");
		string yes = TextManager.GetText("txtCommonYes");
		string no = TextManager.GetText("txtCommonNo");
		
		// Yes sends the purchase request. No does nothing, so this popup stays open.
		obj.GetComponent<ConfirmPopup>().Init(string.Empty, content, yes, no, 
												new ConfirmPopup.delegateOnOkButton(PurchaseTheme_YES),
												new ConfirmPopup.delegateOnOkButton(PurchaseTheme_NO));
	}

	/// <summary>
	/// Sends the shop item's product_id, not the theme index. The loading indicator stays up until
	/// the ack handler hides it.
	/// </summary>
	void PurchaseTheme_YES()
	{
		C2G_RequestPurchaseItem packet = new C2G_RequestPurchaseItem ();
		string eventIdx = string.Empty;

		eventIdx = themeEventInfo.product_id;

		packet.item_id = eventIdx;
		BRIVONOR.Singleton<Network>.Instance.SendPacket (packet);
		Indicator.inst.View ();
	}

	void PurchaseTheme_NO()
	{

	}


	/// <summary>
	/// Compares the player's balance in the theme's purchase_type against its purchase_value. NONE,
	/// IAP and any type not listed count as a balance of 0, so they pass only when the price is 0
	/// or less. For example, a GOLD price of 300 with 250 gold fails and offers the gold tab. Every
	/// failing type other than GOLD, including TICKET, offers the diamond tab. Returns true only
	/// when the purchase may go ahead.
	/// </summary>
	private bool CheckHaveCostAndThemeCost()
	{
		ReceivedData receivedDataInst = ReceivedData.inst;
		ReceivedMyData myData = receivedDataInst.myData;
		eGameMoneyType priceType = receivedDataInst.gameConfig.getThemeFromIdx(_themeIndex).purchase_type;
		//=======================================================================
		int priceValue = receivedDataInst.gameConfig.getThemeFromIdx(_themeIndex).purchase_value;
		
		int currentCost = 0;
		switch (priceType)
		{
		case eGameMoneyType.NONE:
			currentCost = 0;
			break;
		case eGameMoneyType.RUBY:
			currentCost = myData.ruby;
			break;
		case eGameMoneyType.GOLD:
			currentCost = myData.gold;
			break;
		case eGameMoneyType.TICKET:
			currentCost = myData.ticket;
			break;
		case eGameMoneyType.IAP:
			currentCost = 0;
			break;
		}

		// An exact balance is enough: 300 gold against a price of 300 passes.
		if (currentCost >= priceValue)
			return true;
		
		if (priceType == eGameMoneyType.GOLD)
		{
			GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
			
			string content = TextManager.GetText("txtNotEnoughGold");
			string yes = TextManager.GetText("txtCommonYes");
			string no = TextManager.GetText("txtCommonNo");
			
			obj.GetComponent<ConfirmPopup>().Init(string.Empty, content, yes, no, 
			                                      new ConfirmPopup.delegateOnOkButton(MoveChargeShop_Gold), 
											      new ConfirmPopup.delegateOnOkButton(PurchaseTheme_NO));
			
		}
		else
		{
			GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
			
			string content = TextManager.GetText("txtNotEnoughRuby");
			string yes = TextManager.GetText("txtCommonYes");
			string no = TextManager.GetText("txtCommonNo");
			
			obj.GetComponent<ConfirmPopup>().Init(string.Empty, content, yes, no, 
			                                      new ConfirmPopup.delegateOnOkButton(MoveChargeShop_Ruby), 
			                                      new ConfirmPopup.delegateOnOkButton(PurchaseTheme_NO));
		}

		return false;
	}

	/// <summary>
	/// Removes the purchase ack handler while the charge shop is open. It passes OnCloseChargeShop
	/// to the shop so the handler can be added back later.
	/// </summary>
	void MoveChargeShop_Gold()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseItemAck>(OnG2C_SpotProductTheme_RequestPurchaseItemAckHandler);
		GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);
		obj.GetComponent<ChargeShopPopup>().Init(eChargeTabType.GOLD_TAB, OnCloseChargeShop);
	}


	/// <summary>
	/// Same as the gold path but opens the diamond tab; it is reached for every currency shortage
	/// other than gold.
	/// </summary>
	void MoveChargeShop_Ruby()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseItemAck>(OnG2C_SpotProductTheme_RequestPurchaseItemAckHandler);
		GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);
		obj.GetComponent<ChargeShopPopup>().Init(eChargeTabType.DIAMOND_TAB, OnCloseChargeShop);
	}

	/// <summary>
	/// Adds the ack handler back, so a purchase confirmed after returning from the shop is still
	/// handled here.
	/// </summary>
	void OnCloseChargeShop()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchaseItemAck>(OnG2C_SpotProductTheme_RequestPurchaseItemAckHandler);	
	}
}
