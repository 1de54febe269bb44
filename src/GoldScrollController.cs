/*
 * Builds a horizontally scrolling list of gold products from the game config and handles buying
 * one with rubies. While the object is enabled, it listens for the purchase ack and keeps one
 * cloned row per product; on disable it stops listening and destroys the rows. A buy click stores
 * the row index in messageIndex, checks the ruby balance and opens a confirm popup. Confirming
 * sends a purchase request and shows the indicator. The ack hides the indicator, copies the
 * returned balances into the player data and shows a result alert, reading the product again
 * through messageIndex. So messageIndex must still hold the clicked row when the ack arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GoldScrollController : tk2dUIBaseDemoController
{
    public tk2dUILayout prefabItem;
    public tk2dUIScrollableArea scrollableArea;
    /// <summary>
    /// Row count taken from the config on each InitLayout; the loop builds exactly this many rows.
    /// </summary>
    private int goldItemNum;
    /// <summary>
    /// Clones owned by this controller; null until InitLayout runs and again after ClearLayout.
    /// </summary>
    private List<tk2dUILayout> goldItemList;
    /// <summary>
    /// Zero-based row of the last buy click, set in OnClickGoldBuyButton and read by
    /// OnClickGoldBuy_YES and the ack handler, each of which adds one to get the shop id.
    /// </summary>
    private int messageIndex;

    /// <summary>
    /// Paired with OnDisable: the handler is registered and the rows are rebuilt each time the
    /// object becomes active, so the list reflects the config at that moment.
    /// </summary>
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
    /// Runs for each purchase ack while enabled. A result_code of 0 counts as success; any other
    /// value is formatted into the failure alert.
    /// </summary>
    private void OnG2C_RequestPurchaseItemAckHandler(G2C_RequestPurchaseItemAck packet)
    {
        Indicator.inst.Hide();
        if (packet.result_code == 0)
        {
            // Reports the new total gold as a ranking score, passed as a decimal string.
            NativeCall_GameCenter.Instance.ReportScore(NativeCall_GameCenter.RANKING_TYPE.RANKING_TOTALGOLD, packet.result_total_gold.ToString());
            ReceivedData.inst.myData.gold = packet.result_gold;
            ReceivedData.inst.myData.total_gold = packet.result_total_gold;
            ReceivedData.inst.myData.ruby = packet.result_ruby;
            ReceivedData.inst.myData.ticket = packet.result_ticket;
            HeartSystem.inst.SetRechargedTime(packet.ticket_at);
            GameObject alertPopupObject = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
            string text = TextManager.GetText("txtSucceededBuyGold");
            // Rebuilds the gained amount from the item the player confirmed: with data 1000 and
            // bonus_data 200 the alert shows 1200.
            ShopItemInfo info = ReceivedData.inst.gameConfig.GetShopGoldData(messageIndex + 1);
            int bonusData = info.bonus_data;
            int data = info.data;
            int alertData = data + bonusData;
            string alertText = string.Format(text, alertData);
            alertPopupObject.GetComponent<AlertPopup>().Init(string.Empty, alertText, string.Empty);
        }
        else
        {
            GameObject alertPopupObject = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
            string text = TextManager.GetText("txtChargeShopFailedToBuy");
            text = string.Format(text, packet.result_code);
            alertPopupObject.GetComponent<AlertPopup>().Init(string.Empty, text, TextManager.GetText("txtCommonYes"));
        }
    }

    /// <summary>
    /// Hides the template so only clones show, then places the clones side by side in the scroll
    /// content, each shifted by the template's bounds width.
    /// </summary>
    private void InitLayout()
    {
        DoSetActive(prefabItem.transform, false);
        goldItemNum = ReceivedData.inst.gameConfig.GetShopGoldTotal();
        goldItemList = new List<tk2dUILayout>();
        float posX = 0;
        // Width comes from the layout bounds; with a width of 150, rows land at x = 0, 150, 300
        // and so on.
        float objectSizeX = (this.prefabItem.GetMaxBounds() - this.prefabItem.GetMinBounds()).x;

        for (int i = 0; i < goldItemNum; i++)
        {
            tk2dUILayout item = UnityEngine.Object.Instantiate(prefabItem) as tk2dUILayout;
            goldItemList.Add(item);
            // Parenting before setting localPosition makes the offset relative to the content
            // container.
            item.transform.parent = scrollableArea.contentContainer.transform;
            item.transform.localPosition = new Vector3(posX, 0, 0);
            DoSetActive(item.transform, true);
            // Passes the zero-based loop index; CustomizeListObject adds one when it looks up the
            // product.
            CustomizeListObject(item.transform, i);
            posX += objectSizeX;
        }
    }

    /// <summary>
    /// The null check lets this run when no layout was built, and nulling the list makes a second
    /// call do nothing.
    /// </summary>
    private void ClearLayout()
    {
        if (this.goldItemList != null)
        {
            for (int i = 0; i < goldItemList.Count; i++)
            {
                UnityEngine.Object.Destroy(goldItemList[i].gameObject);
            }
            goldItemList.Clear();
            goldItemList = null;
        }
    }

    /// <summary>
    /// Fills one cloned row from the shop entry at index + 1: name, optional event or hot marker,
    /// ruby price, product sprite, button index, bonus and total amount.
    /// </summary>
    private void CustomizeListObject(Transform contentRoot, int index)
    {
        ShopItemInfo item = ReceivedData.inst.gameConfig.GetShopGoldData(index + 1);
        string itemProductName = TextManager.GetText(item.product_id);
        contentRoot.gameObject.GetComponent<GoldItemTemplate>().productNameText.text = itemProductName;
        List<NotifyInfo> notifyInfoList = ReceivedData.inst.gameConfig.notifyInfos;
        // Only gold event and hot notices whose seq equals the item's event_idx show a marker; if
        // both kinds match, the later one in the list sets the sprite. With no match, the marker
        // keeps the prefab's state.
        for (int i = 0; i < notifyInfoList.Count; i++)
        {
            if (notifyInfoList[i].notify_type != eNotifyType.SHOP_GOLD_EVENT
                && notifyInfoList[i].notify_type != eNotifyType.SHOP_GOLD_HOT)
                continue;
            if (notifyInfoList[i].notify_type == eNotifyType.SHOP_GOLD_EVENT
                && notifyInfoList[i].seq == item.event_idx)
            {
                contentRoot.gameObject.GetComponent<GoldItemTemplate>().eventSprite.gameObject.SetActive(true);
                contentRoot.gameObject.GetComponent<GoldItemTemplate>().eventSprite.SetSprite("shop_marker_event");
            }

            if (notifyInfoList[i].notify_type == eNotifyType.SHOP_GOLD_HOT
                && notifyInfoList[i].seq == item.event_idx)
            {
                contentRoot.gameObject.GetComponent<GoldItemTemplate>().eventSprite.gameObject.SetActive(true);
                contentRoot.gameObject.GetComponent<GoldItemTemplate>().eventSprite.SetSprite("shop_marker_hot");
            }
        }

        float productPrice = item.price;
        contentRoot.gameObject.GetComponent<GoldItemTemplate>().buyAmountText.text = RetroUtil.inst.numberTransform.GetNumber__ToString((int)productPrice);
        // Sprite names use the zero-based index, so row 0 uses shop_product_gold_0.
        string spriteName = "shop_product_gold_" + index;
        contentRoot.gameObject.GetComponent<GoldItemTemplate>().goldSprite.SetSprite(spriteName);

        // The button keeps the zero-based row index, the form that OnClickGoldBuyButton takes.
        contentRoot.gameObject.GetComponent<GoldItemTemplate>().buyButton.messageIndex = index;

        int bonusData = item.bonus_data;
        int data = item.data;
        int amountData = data + bonusData;

        // With no bonus, the bonus label, sale tip and breakdown are hidden, and the total equals
        // data.
        if (bonusData == 0)
        {
            contentRoot.gameObject.GetComponent<GoldItemTemplate>().bonusText.gameObject.SetActive(false);
            contentRoot.gameObject.GetComponent<GoldItemTemplate>().saleTipSprite.gameObject.SetActive(false);
            contentRoot.gameObject.GetComponent<GoldItemTemplate>().calculateText.gameObject.SetActive(false);
        }
        else
        {
            // The bonus is shown as a truncated percent of the base amount: bonus_data 150 over
            // data 1000 gives 15, shown as +15%.
            int percent = (int)((float)bonusData / (float)data * 100);
            string bonusText = "+" + percent + "%";
            contentRoot.gameObject.GetComponent<GoldItemTemplate>().bonusText.text = bonusText;
            // The breakdown reads as base plus bonus, for example 1000+150.
            string calculateText = RetroUtil.inst.numberTransform.GetNumber__ToString(data) + "+" + RetroUtil.inst.numberTransform.GetNumber__ToString(bonusData);
            contentRoot.gameObject.GetComponent<GoldItemTemplate>().calculateText.text = calculateText;
        }

        contentRoot.gameObject.GetComponent<GoldItemTemplate>().amountText.text = RetroUtil.inst.numberTransform.GetNumber__ToString(amountData);
    }

    /// <summary>
    /// Entry point for a row's buy click. It stores the row so the confirm and ack steps find the
    /// same product, then either offers the ruby shop or asks for confirmation.
    /// </summary>
    public void OnClickGoldBuyButton(int _messageIndex)
    {
        this.messageIndex = _messageIndex;
        ShopItemInfo item = ReceivedData.inst.gameConfig.GetShopGoldData(messageIndex + 1);
        // Prices are in rubies; a balance equal to the price is enough to go on.
        if (ReceivedData.inst.myData.ruby < item.price)
        {
            Debug.Log("ReceivedData.inst.myData.ruby == " + ReceivedData.inst.myData.ruby);
            GameObject confirmPopupObject1 = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
            string commentText1 = TextManager.GetText("txtNotEnoughRuby");
            string okButtonText1 = TextManager.GetText("txtCommonYes");
            string cancelButtonText1 = TextManager.GetText("txtCommonNo");
            // Only an OK action is passed here, and it leads to the diamond tab.
            confirmPopupObject1.GetComponent<ConfirmPopup>().Init(string.Empty, commentText1, okButtonText1, cancelButtonText1, GoDiamondTap);

        }else{
			int bonusData = item.bonus_data;
			int data = item.data;
			int amountData = data + bonusData;
			float productPrice = item.price;
			GameObject confirmPopupObject2 = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
			string text = TextManager.GetText("txtChargeShop_RubyToGold");
			// The message gets the total gold (data plus bonus) and then the ruby price, in that
			// order.
			string commentText2 = string.Format(text, amountData, productPrice);
			string okButtonText2 = TextManager.GetText("txtCommonYes");
			string cancelButtonText2 = TextManager.GetText("txtCommonNo");
			confirmPopupObject2.GetComponent<ConfirmPopup>().Init(string.Empty, commentText2, okButtonText2, cancelButtonText2, OnClickGoldBuy_YES, OnClickGoldBuy_NO);
			Vector3 commentScale2;
			commentScale2.x = 1.2f;
			commentScale2.y = 1.2f;
			commentScale2.z = 1.2f;
			// The comment text is enlarged to 1.2 on every axis for this popup.
			confirmPopupObject2.GetComponent<ConfirmPopup>().SetCommentScale(commentScale2);
		}
    }

    /// <summary>
    /// Finds the charge shop by its clone name and switches it to the diamond tab; that object must
    /// be present in the scene when OK is pressed.
    /// </summary>
    private void GoDiamondTap()
    {
        GameObject.Find("ChargeShopPopup(Clone)").GetComponent<ChargeShopPopup>().OnClickDiamondTab();
    }

    /// <summary>
    /// Sends the purchase request for the stored row's product id and shows the indicator, which
    /// the ack handler hides.
    /// </summary>
    private void OnClickGoldBuy_YES()
    {
        ShopItemInfo item = ReceivedData.inst.gameConfig.GetShopGoldData(messageIndex + 1);
        string productName = item.product_id;
        Debug.Log("product_id = " + productName);

        C2G_RequestPurchaseItem packet = new C2G_RequestPurchaseItem();
        packet.item_id = productName;
        BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
        Indicator.inst.View(null, true);
    }

    /// <summary>
    /// Declining only closes the confirm popup; nothing is sent.
    /// </summary>
    private void OnClickGoldBuy_NO()
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
    }
}
