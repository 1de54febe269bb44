/*
 * Fills a purchase popup for one game item type with up to three quantity and price offers taken
 * from that item's config, and closes it through a stored callback. Init should run once the
 * object is active. It sets isActive, which the shop checks when escape is pressed. OnClickedClose
 * clears isActive, runs the callback, and then hides the object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using System.Linq;

public class GameItemBuyPopup : MonoBehaviour
{
    public delegate void CloseCallBack();

    /// <summary>
    /// Stored callback that OnClickedClose runs before the popup hides; the shop passes its item
    /// refresh here so slot counts update after a purchase.
    /// </summary>
    CloseCallBack closeCallBack;

    public Text txtSelectedItemName;
    public Text txtSelectedItemDescribed;

    /// <summary>
    /// One offer slot wired in the inspector; Init fills its amount, price and cost icon from one
    /// costValue entry of the config.
    /// </summary>
    [System.Serializable]
    public class ItemDef
    {
        public Text txtItemCost;
        public Text txtItemCount;
        public eGameMoneyType costType;
        public tk2dSprite imgCostType;
        public tk2dSprite imgItem;
        public eGameItemType itemIdx;
        public int itemCost;
        public int itemCount;
        public void Init()
        {
        }
    }

    public GameItemManager.GameItemConfig curConfig;
    public List<ItemDef> itemDefs = new List<ItemDef>();

    public bool isActive;

    public void SetCloseCallBack(CloseCallBack __closeCallBack)
    {
        closeCallBack = __closeCallBack;
    }
    public void Init(eGameItemType __itemIdx)
    {
        isActive = true;
        curConfig = GameItemManager.inst.GetItemConfigFromIdx(__itemIdx);
        if (curConfig == null)
        {
            Debug.LogError("idx is null: " + __itemIdx);
            return;
        }
        // The offer count is capped at three: a config with 5 costValue entries shows 3 offers,
        // and one with 2 entries shows 2 and blanks the third slot.
        int maxItemCount = 3;
        if (curConfig.costValue.Count >= maxItemCount)
        {
            maxItemCount = 3;
        }
        else
        {
            maxItemCount = curConfig.costValue.Count;
        }

        string selectedItemName = TextManager.GetText("txtSelectedItemName_" + ((int)curConfig.itemType).ToString());
        string selectedItemDescribed = TextManager.GetText("txtSelectedItemDescribed_" + ((int)curConfig.itemType).ToString());

        txtSelectedItemName.text = selectedItemName;
        txtSelectedItemDescribed.text = selectedItemDescribed;

        // The loop always walks three slots, so itemDefs must hold at least three entries; slots
        // past maxItemCount have their texts cleared and their icons hidden.
        for (int i = 0; i < 3; i++)
        {
            if (i < maxItemCount)
            {
                itemDefs[i].itemIdx = curConfig.itemType;
                itemDefs[i].itemCount = curConfig.costValue[i].amount;
                itemDefs[i].itemCost = curConfig.costValue[i].value;

                string itemCount = TextManager.GetText("txtGameItemBuyCount_size");

                // The count template is formatted only when it holds a {0} placeholder; otherwise
                // the bare amount is shown.
                if (itemCount.Contains("{0}"))
                {
                    itemDefs[i].txtItemCount.text = string.Format(itemCount, itemDefs[i].itemCount.ToString());
                }
                else
                {
                    itemDefs[i].txtItemCount.text = itemDefs[i].itemCount.ToString();
                }
                itemDefs[i].txtItemCost.text = itemDefs[i].itemCost.ToString();
                itemDefs[i].costType = curConfig.costType;
                itemDefs[i].imgCostType.gameObject.SetActive(true);
                itemDefs[i].imgCostType.SetSprite(RetroUtil.inst.GetSpriteNameFromPurchaseType(itemDefs[i].costType));
                itemDefs[i].imgItem.gameObject.SetActive(true);
                itemDefs[i].imgItem.SetSprite(GameItemManager.inst.getItemSpriteName(__itemIdx));
                itemDefs[i].Init();
            }
            else
            {
                itemDefs[i].txtItemCount.text = string.Empty;
                itemDefs[i].txtItemCost.text = string.Empty;
                itemDefs[i].imgCostType.gameObject.SetActive(false);
                itemDefs[i].imgItem.gameObject.SetActive(false);
            }
        }
    }

    private void OnClickedBuy(int __messageBoxIdx)
    {
        if (curConfig == null)
        {
            Debug.LogError("config is null");
            return;
        }

        // Passes OnClickedClose as the completion callback, so the popup closes once the buy
        // question is handled.
        GameItemManager.inst.QuestionToBuy(curConfig.itemType, __messageBoxIdx, OnClickedClose);
    }

    public void OnClickedClose()
    {
        isActive = false;
        if (closeCallBack != null)
        {
            closeCallBack();
        }

        gameObject.SetActive(false);
    }

    

}
