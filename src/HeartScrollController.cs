/*
 * Builds a horizontally scrolling list of heart (ticket) products from the game config and handles
 * buying one with rubies. While the object is enabled, it listens for the purchase ack and keeps
 * one cloned row per product; on disable it destroys them. A buy click records the row index,
 * checks rubies and opens a confirm popup. Confirming sends the request and shows the indicator.
 * The ack hides the indicator, stores the returned balances and shows an alert whose amount is
 * looked up again through messageIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeartScrollController : tk2dUIBaseDemoController
{
	public tk2dUILayout prefabItem;

	public tk2dUIScrollableArea scrollableArea;

	/// <summary>
	/// Row count from the config, read again on each InitLayout.
	/// </summary>
	private int heartItemNum;

	/// <summary>
	/// Clones owned here; null before InitLayout and after ClearLayout.
	/// </summary>
	private List<tk2dUILayout> heartItemList;

	/// <summary>
	/// Zero-based row of the last buy click; the confirm and ack steps add one to it to get the
	/// shop id.
	/// </summary>
	private int messageIndex;

	private void OnEnable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchaseItemAck>(OnG2C_RequestPurchaseItemAckHandler);
		InitLayout();
	}

	private void OnDisable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseItemAck>(OnG2C_RequestPurchaseItemAckHandler);
		ClearLayout();
	}

	/// <summary>
	/// A result_code of 0 is success; any other code is formatted into the failure alert.
	/// </summary>
	private void OnG2C_RequestPurchaseItemAckHandler(G2C_RequestPurchaseItemAck packet)
	{
		Debug.Log("HeartScrollController.OnG2C_RequestPurchaseItemAckHandler() called");
		Indicator.inst.Hide();
		if (packet.result_code == 0)
		{
			ReceivedData.inst.myData.gold = packet.result_gold;
			ReceivedData.inst.myData.total_gold = packet.result_total_gold;
			ReceivedData.inst.myData.ruby = packet.result_ruby;
			ReceivedData.inst.myData.ticket = packet.result_ticket;
			// Passes the server's ticket_at to the heart system along with the new ticket count
			// set just above.
			HeartSystem.inst.SetRechargedTime(packet.ticket_at);
			GameObject gameObject = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
			string text = TextManager.GetText("txtSucceededBuyKey");
			ShopItemInfo shopHeartData = ReceivedData.inst.gameConfig.GetShopHeartData(messageIndex + 1);
			int bonus_data = shopHeartData.bonus_data;
			int data = shopHeartData.data;
			// The alert amount is data plus bonus_data of the confirmed item, for example 5 + 1 =
			// 6.
			int arg = data + bonus_data;
			string text2 = string.Format(text, new object[1] { arg });
			gameObject.GetComponent<AlertPopup>().Init(string.Empty, text2, string.Empty);
		}
		else
		{
			GameObject gameObject2 = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
			string text3 = TextManager.GetText("txtChargeShopFailedToBuy");
			text3 = string.Format(text3, packet.result_code);
			gameObject2.GetComponent<AlertPopup>().Init(string.Empty, text3, TextManager.GetText("txtCommonYes"));
		}
	}

	/// <summary>
	/// Same horizontal layout as a spaced row list: the template is hidden, and the clones are
	/// parented under the content container and spaced by the template's bounds width.
	/// </summary>
	private void InitLayout()
	{
		DoSetActive(prefabItem.transform, false);
		heartItemNum = ReceivedData.inst.gameConfig.GetShopHeartTotal();
		heartItemList = new List<tk2dUILayout>();
		float num = 0f;
		float x = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
		for (int i = 0; i < heartItemNum; i++)
		{
			tk2dUILayout tk2dUILayout2 = Object.Instantiate(prefabItem) as tk2dUILayout;
			heartItemList.Add(tk2dUILayout2);
			tk2dUILayout2.transform.parent = scrollableArea.contentContainer.transform;
			tk2dUILayout2.transform.localPosition = new Vector3(num, 0f, 0f);
			DoSetActive(tk2dUILayout2.transform, true);
			// Passes the zero-based index; the lookup inside adds one.
			CustomizeListObject(tk2dUILayout2.transform, i);
			num += x;
		}
	}

	/// <summary>
	/// Skips when no list exists; nulling the list makes repeated calls do nothing.
	/// </summary>
	private void ClearLayout()
	{
		if (heartItemList != null)
		{
			for (int i = 0; i < heartItemList.Count; i++)
			{
				Object.Destroy(heartItemList[i].gameObject);
			}
			heartItemList.Clear();
			heartItemList = null;
		}
	}

	/// <summary>
	/// Fills one row from shop entry index + 1, but only for TICKET-type entries.
	/// </summary>
	private void CustomizeListObject(Transform contentRoot, int index)
	{
		ShopItemInfo shopHeartData = ReceivedData.inst.gameConfig.GetShopHeartData(index + 1);
		// A wrong type logs an error and returns. That clone keeps the prefab's content while it
		// stays placed in the list.
		if (shopHeartData.type != eGameMoneyType.TICKET)
		{
			Debug.LogError("type is not correct: index = " + index);
			return;
		}
		string text = TextManager.GetText(shopHeartData.product_id);
		contentRoot.gameObject.GetComponent<HeartItemTemplate>().productNameText.text = text;
		List<NotifyInfo> notifyInfos = ReceivedData.inst.gameConfig.notifyInfos;
		// A marker shows only for heart event or hot notices whose seq matches event_idx; a later
		// match overwrites the sprite set by an earlier one.
		for (int i = 0; i < notifyInfos.Count; i++)
		{
			if (notifyInfos[i].notify_type != eNotifyType.SHOP_HEART_EVENT && notifyInfos[i].notify_type != eNotifyType.SHOP_HEART_HOT)
			{
				continue;
			}
			if (notifyInfos[i].notify_type == eNotifyType.SHOP_HEART_EVENT && notifyInfos[i].seq == shopHeartData.event_idx)
			{
				contentRoot.gameObject.GetComponent<HeartItemTemplate>().eventSprite.gameObject.SetActive(true);
				contentRoot.gameObject.GetComponent<HeartItemTemplate>().eventSprite.SetSprite("shop_marker_event");
			}
			if (notifyInfos[i].notify_type == eNotifyType.SHOP_HEART_HOT && notifyInfos[i].seq == shopHeartData.event_idx)
			{
				contentRoot.gameObject.GetComponent<HeartItemTemplate>().eventSprite.gameObject.SetActive(true);
				contentRoot.gameObject.GetComponent<HeartItemTemplate>().eventSprite.SetSprite("shop_marker_hot");
			}
		}
		float price = shopHeartData.price;
		contentRoot.gameObject.GetComponent<HeartItemTemplate>().buyAmountText.text = RetroUtil.inst.numberTransform.GetNumber__ToString((int)price);
		// Heart sprites are numbered from one: row 0 uses shop_product_heart_1.
		string spriteName = "shop_product_heart_" + (index + 1);
		contentRoot.gameObject.GetComponent<HeartItemTemplate>().heartSprite.SetSprite(spriteName);
		// Zero-based row index, matching what OnClickHeartBuyButton takes.
		contentRoot.gameObject.GetComponent<HeartItemTemplate>().buyButton.messageIndex = index;
		int bonus_data = shopHeartData.bonus_data;
		int data = shopHeartData.data;
		int num = data + bonus_data;
		// No bonus hides the bonus label, sale tip and breakdown.
		if (bonus_data == 0)
		{
			contentRoot.gameObject.GetComponent<HeartItemTemplate>().bonusText.gameObject.SetActive(false);
			contentRoot.gameObject.GetComponent<HeartItemTemplate>().saleTipSprite.gameObject.SetActive(false);
			contentRoot.gameObject.GetComponent<HeartItemTemplate>().calculateText.gameObject.SetActive(false);
		}
		else
		{
			// Truncated percent of the base: bonus 1 over data 5 gives 20, shown as +20%.
			int num2 = (int)((float)bonus_data / (float)data * 100f);
			string text2 = "+" + num2 + "%";
			contentRoot.gameObject.GetComponent<HeartItemTemplate>().bonusText.text = text2;
			string text3 = RetroUtil.inst.numberTransform.GetNumber__ToString(data) + "+" + RetroUtil.inst.numberTransform.GetNumber__ToString(bonus_data);
			contentRoot.gameObject.GetComponent<HeartItemTemplate>().calculateText.text = text3;
		}
		contentRoot.gameObject.GetComponent<HeartItemTemplate>().amountText.text = RetroUtil.inst.numberTransform.GetNumber__ToString(num);
	}

	/// <summary>
	/// Stores the clicked row, then either offers the diamond tab when rubies fall short or shows a
	/// confirm popup with the amount and price.
	/// </summary>
	public void OnClickHeartBuyButton(int _messageIndex)
	{
		messageIndex = _messageIndex;
		ShopItemInfo shopHeartData = ReceivedData.inst.gameConfig.GetShopHeartData(messageIndex + 1);
		// Only a balance strictly below the price counts as not enough.
		if (ReceivedData.inst.myData.ruby < shopHeartData.price)
		{
			Debug.Log("ReceivedData.inst.myData.ruby == " + ReceivedData.inst.myData.ruby);
			GameObject gameObject = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
			string commentText = TextManager.GetText("txtNotEnoughRuby");
			string okButtonText = TextManager.GetText("txtCommonYes");
			string cancelButtonText = TextManager.GetText("txtCommonNo");
			// Only an OK action is given; it switches the charge shop to the diamond tab.
			gameObject.GetComponent<ConfirmPopup>().Init(string.Empty, commentText, okButtonText, cancelButtonText, GoDiamondTap);
			return;
		}
		int bonus_data = shopHeartData.bonus_data;
		int data = shopHeartData.data;
		int arg = data + bonus_data;
		float price = shopHeartData.price;
		GameObject gameObject2 = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
		string text = TextManager.GetText("txtChargeShop_RubyToKey");
		// The arguments are the total hearts, then the ruby price.
		string commentText2 = string.Format(text, arg, price);
		string okButtonText2 = TextManager.GetText("txtCommonYes");
		string cancelButtonText2 = TextManager.GetText("txtCommonNo");
		gameObject2.GetComponent<ConfirmPopup>().Init(string.Empty, commentText2, okButtonText2, cancelButtonText2, OnClickHeartBuy_YES, OnClickHeartBuy_NO);
		Vector3 commentScale = default(Vector3);
		commentScale.x = 1.2f;
		commentScale.y = 1.2f;
		commentScale.z = 1.2f;
		// Enlarges the comment text to 1.2 on every axis.
		gameObject2.GetComponent<ConfirmPopup>().SetCommentScale(commentScale);
	}

	/// <summary>
	/// Looks up the charge shop by its clone name; that object must exist when OK is pressed.
	/// </summary>
	private void GoDiamondTap()
	{
		GameObject.Find("ChargeShopPopup(Clone)").GetComponent<ChargeShopPopup>().OnClickDiamondTab();
	}

	/// <summary>
	/// Requests the stored row's product id and shows the indicator until the ack handler hides it.
	/// </summary>
	private void OnClickHeartBuy_YES()
	{
		ShopItemInfo shopHeartData = ReceivedData.inst.gameConfig.GetShopHeartData(messageIndex + 1);
		string product_id = shopHeartData.product_id;
		Debug.Log("product_id = " + product_id);
		C2G_RequestPurchaseItem c2G_RequestPurchaseItem = new C2G_RequestPurchaseItem();
		c2G_RequestPurchaseItem.item_id = product_id;
		BRIVONOR.Singleton<Network>.Instance.SendPacket(c2G_RequestPurchaseItem);
		Indicator.inst.View(null, true);
	}

	/// <summary>
	/// Declining closes the popup without sending anything.
	/// </summary>
	private void OnClickHeartBuy_NO()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
	}
}
