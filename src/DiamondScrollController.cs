/*
 * Builds a horizontal list of ruby products from the shop config and runs the purchase flow for
 * them. Enabling the component registers a handler for the purchase acknowledgement and creates
 * one item per product; disabling it unregisters the handler and destroys the items. A buy click
 * stores the product index in messageIndex and opens a confirmation popup. Choosing Yes starts a
 * store purchase on mobile, and on success the order id is sent to the server. The acknowledgement
 * handler reads messageIndex again to update the ruby balance and report the result.
 */
using UnityEngine;
using System.Collections.Generic;
using BRIVONOR;

public class DiamondScrollController : tk2dUIBaseDemoController
{	
	public tk2dUILayout prefabItem;
	public tk2dUIScrollableArea scrollableArea;
	
	private int diamondItemNum;

	private List<tk2dUILayout> diamondItemList;
	/// <summary>
	/// Index of the product last clicked. The click handler, the Yes handler and the
	/// acknowledgement handler all read it, so it must still name the same product when the
	/// acknowledgement arrives.
	/// </summary>
	private int messageIndex;

	void OnEnable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchaseStoveIAPAck>(G2C_RequestPurchaseStoveIAPAckHandler);

		InitLayout();
	}

	void OnDisable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseStoveIAPAck>(G2C_RequestPurchaseStoveIAPAckHandler);

		ClearLayout();
	}

	/// <summary>
	/// The prefab is hidden so that only its clones show. Each clone is parented to the scroll
	/// content and placed one prefab width further along x; with a prefab 2 units wide, items sit
	/// at 0, 2, 4 and so on.
	/// </summary>
	private void InitLayout()
	{
		//--------------------------------
		//init contents
		//--------------------------------
		DoSetActive(prefabItem.transform, false);
		
		diamondItemNum = ReceivedData.inst.gameConfig.GetShopDiaTotal();
		diamondItemList = new List<tk2dUILayout>();
		
		float position = 0;
		
		float max_x;
		
		max_x = prefabItem.GetMaxBounds().x - prefabItem.GetMinBounds().x;
		
		for (int i = 0; i < diamondItemNum; i++)
		{
			tk2dUILayout item = Instantiate(prefabItem) as tk2dUILayout;
			
			diamondItemList.Add(item);
			
			item.transform.parent = scrollableArea.contentContainer.transform;
			item.transform.localPosition = new Vector3(position, 0f, 0f);
			
			//--------------------------------
			//활성화 시키기
			//--------------------------------
			DoSetActive(item.transform, true);
			
			//--------------------------------
			//커스터 마이징
			//--------------------------------
			CustomizeListObject(item.transform, i);
			
			position += max_x;
		}
	}
	
	private void ClearLayout()
	{
		if(diamondItemList != null)
		{
			for(int index = 0 ; index < diamondItemList.Count ; ++index)
			{
				// After the loop the list is set to null, so a second ClearLayout call does
				// nothing.
				GameObject.Destroy(diamondItemList[index].gameObject);
			}
			
			diamondItemList.Clear();
			diamondItemList = null;
		}
	}
	
	/// <summary>
	/// Fills one item from the product at index. The button's messageIndex is set to the same
	/// index, so the click handler receives it and looks up the matching product.
	/// </summary>
	private void CustomizeListObject(Transform contentRoot, int index)
	{
		ShopItemInfo shopItemInfo = ReceivedData.inst.gameConfig.GetShopDiaData(index);

		string product_name = TextManager.GetText(shopItemInfo.product_id);
		contentRoot.gameObject.GetComponent<DiamondItemTemplate>().productNameText.text = product_name;
		
		//이벤트 정보 확인
		List<NotifyInfo> notifyList;
		notifyList = ReceivedData.inst.gameConfig.notifyInfos;
		
		// Only ruby event and ruby hot notices whose seq equals the product's event_idx change the
		// marker. When both kinds match, the later one in the list wins. With no match, the marker
		// keeps whatever active state the prefab had.
		for(int i=0; i<notifyList.Count; i++)	
		{
			if(notifyList[i].notify_type != eNotifyType.SHOP_RUBY_EVENT && 
			   notifyList[i].notify_type != eNotifyType.SHOP_RUBY_HOT)
				continue;
			
			if(notifyList[i].notify_type == eNotifyType.SHOP_RUBY_EVENT && notifyList[i].seq == shopItemInfo.event_idx)
			{
				contentRoot.gameObject.GetComponent<DiamondItemTemplate>().eventSprite.gameObject.SetActive(true);
				contentRoot.gameObject.GetComponent<DiamondItemTemplate>().eventSprite.SetSprite("shop_marker_event");
			}
			
			if(notifyList[i].notify_type == eNotifyType.SHOP_RUBY_HOT && notifyList[i].seq == shopItemInfo.event_idx)
			{
				contentRoot.gameObject.GetComponent<DiamondItemTemplate>().eventSprite.gameObject.SetActive(true);
				contentRoot.gameObject.GetComponent<DiamondItemTemplate>().eventSprite.SetSprite("shop_marker_hot");
			}
		}
		
		//로컬 가격 정보
		string itemPrice = RetroUtil.GetCurrencyAndAmount(shopItemInfo.currency_string, shopItemInfo.price);
		contentRoot.gameObject.GetComponent<DiamondItemTemplate>().buyAmountText.text = itemPrice;
		
		string spriteName = "shop_product_ruby_" + index;
		contentRoot.gameObject.GetComponent<DiamondItemTemplate>().diamondSprite.SetSprite(spriteName);
		
		contentRoot.gameObject.GetComponent<DiamondItemTemplate>().buyButton.messageIndex = index;
		
		int bonus = shopItemInfo.bonus_data;
		int amount = shopItemInfo.data;
		int itemDia = amount + bonus;
		
		// With no bonus, the bonus text and the tip are hidden, and calculateText is left as the
		// prefab has it.
		if(bonus == 0) //보너스 없음
		{
			contentRoot.gameObject.GetComponent<DiamondItemTemplate>().bonusText.gameObject.SetActive(false);
			contentRoot.gameObject.GetComponent<DiamondItemTemplate>().saleTipSprite.gameObject.SetActive(false);
		}
		else //보너스 있음
		{
			contentRoot.gameObject.GetComponent<DiamondItemTemplate>().bonusText.gameObject.SetActive(true);
			contentRoot.gameObject.GetComponent<DiamondItemTemplate>().saleTipSprite.gameObject.SetActive(true);
			contentRoot.gameObject.GetComponent<DiamondItemTemplate>().calculateText.gameObject.SetActive(true);
			
			// The rate is the bonus as a percentage of the base amount, truncated. For example, 15
			// on a base of 100 shows +15%, and 50 on 300 gives 16.67, which shows as +16%.
			int sale = (int)(((float)bonus / (float)amount) * 100);
			
			string bonusVarianceRate = "+" + sale + "%";
			
			contentRoot.gameObject.GetComponent<DiamondItemTemplate>().bonusText.text = bonusVarianceRate;
			
			string calVaiance = RetroUtil.inst.numberTransform.GetNumber__ToString(amount) +
				"+" +
					RetroUtil.inst.numberTransform.GetNumber__ToString(bonus);
			
			contentRoot.gameObject.GetComponent<DiamondItemTemplate>().calculateText.text = calVaiance;
		}
		
		// This field always shows the total, so a base of 100 with a bonus of 15 shows 115.
		contentRoot.gameObject.GetComponent<DiamondItemTemplate>().amountText.text = RetroUtil.inst.numberTransform.GetNumber__ToString(itemDia);
	}
	
	#region Event
	public void OnClickDiamondBuyButton(int _messageIndex)
	{
		messageIndex = _messageIndex;
		ShopItemInfo shopInfo = ReceivedData.inst.gameConfig.GetShopDiaData(messageIndex);
		
		//상품평 수식
		int itemDia = shopInfo.data + shopInfo.bonus_data;
		string dollerToDiamond = TextManager.GetText(STRING_DEFINE.txtChargeShop_DollerToRuby);
		string itemPrice = RetroUtil.GetCurrencyAndAmount(shopInfo.currency_string, shopInfo.price);
		string desc = string.Format(dollerToDiamond, RetroUtil.inst.numberTransform.GetNumber__ToString(itemDia), itemPrice);
		
		string yes = TextManager.GetText(STRING_DEFINE.txtCommonYes);
		string no = TextManager.GetText(STRING_DEFINE.txtCommonNo);
		
		GameObject prefab;
		
		// A missing user status, missing login info or an unknown account type opens the extended
		// popup with the unregistered-account note appended to the message. Otherwise the plain
		// popup opens. Both popups use the same Yes and No callbacks.
		if((StoveManager.inst.getUserStatus == null) || (StoveManager.inst.getUserStatus.login_info == null)
		   || (StoveManager.inst.getUserStatus.login_info.account_type == (long)eAccountType.STOVE_UNKOWN))
		{
			string commentRegister = TextManager.GetText(STRING_DEFINE.txtUnRegisterAccount);
			prefab = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP_EX);
			ConfirmPopup prefabScript = prefab.GetComponent<ConfirmPopup>();
			prefabScript.Init("", desc + commentRegister, yes, no, OnClickDiamondBuy_YES, OnClickDiamondBuy_NO);
		}
		else
		{
			prefab = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
			prefab.GetComponent<ConfirmPopup>().Init("", desc, yes, no, OnClickDiamondBuy_YES, OnClickDiamondBuy_NO);
		}
		
		//메시지창 조금 더 키우기
		Vector3 v3Scale;
		// Both popup variants get the 1.2 scale on every axis.
		v3Scale.x = 1.2f;
		v3Scale.y = 1.2f;
		v3Scale.z = 1.2f;
		
		prefab.GetComponent<ConfirmPopup>().SetCommentScale(v3Scale);
	}
	
	private void OnClickDiamondBuy_YES()
	{
		ShopItemInfo shopInfo = ReceivedData.inst.gameConfig.GetShopDiaData(messageIndex);
		string item_id = shopInfo.product_id;
		
		// The purchase only starts on Android or iPhone with the Stove flag set; anywhere else,
		// Yes just logs the id. The busy indicator shown here is hidden by OnFailedBuy or by the
		// acknowledgement handler.
		if(GlobalVar.isAndroidOrIPhonePlatform && SelectServer.inst.__useStove)
		{
			IndicatorInfinite.inst.View(null, true);
			StoveManager.inst.ItemBuy(item_id, OnSucceedBuy, OnFailedBuy);
		}
		
		Debug.Log("item_id = " + item_id);
	}
	
	private void OnClickDiamondBuy_NO()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
	}
	
	private void OnSucceedBuy()
	{
		Debug.Log("OnSucceedBuy() called");
		
		// The server answers with the acknowledgement handled below. That handler is registered
		// only while this component is enabled.
		C2G_RequestPurchaseStoveIAP packet = new C2G_RequestPurchaseStoveIAP();
		
		packet.order_id = StoveManager.inst.order_id;
		packet.signature = " "; //유니티는 signature 를 제공하지 않는다고 합니다.
		
		BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
	}
	
	private void OnFailedBuy()
	{
		Debug.LogError("OnFailedBuy() called");
		IndicatorInfinite.inst.Hide();
	}
	
	private void G2C_RequestPurchaseStoveIAPAckHandler(G2C_RequestPurchaseStoveIAPAck packet)
	{
		Debug.Log("G2C_RequestPurchaseStoveIAPAckHandler() called");
		IndicatorInfinite.inst.Hide();
		
		// On R_OK, the ruby balance is replaced by the server's result_ruby rather than increased,
		// the payment is reported, and an alert shows the total. Any other code is shown as a
		// number in a failure alert.
		if(packet.result_code == (int)eResultCode.R_OK)
		{
			ReceivedData.inst.myData.SetReserves(eGameMoneyType.RUBY, (int)packet.result_ruby);
			
			ShopItemInfo shopInfo = ReceivedData.inst.gameConfig.GetShopDiaData(messageIndex);
			
			NativeCall_Stove.Instance.sendPayment(shopInfo.product_name, 
			                                      shopInfo.price, 
			                                      shopInfo.currency_string, 1);
			
			//팝업 띄워주기.
			GameObject prefab = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
			string comment = TextManager.GetText(STRING_DEFINE.txtSucceededBuyRuby);
			
			int itemDia = shopInfo.data + shopInfo.bonus_data;
			
			comment = string.Format(comment, RetroUtil.inst.numberTransform.GetNumber__ToString(itemDia));
			
			prefab.GetComponent<AlertPopup>().Init("", comment, TextManager.GetText(STRING_DEFINE.txtCommonYes), null);
		}
		else
		{
			GameObject prefab = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
			string comment = TextManager.GetText(STRING_DEFINE.txtChargeShopFailedToBuy);
			comment = string.Format(comment, (int)packet.result_code);
			prefab.GetComponent<AlertPopup>().Init("", comment, TextManager.GetText(STRING_DEFINE.txtCommonYes), null);		
		}
	}
	#endregion
}
