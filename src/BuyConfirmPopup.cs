/*
 * Fills a purchase confirmation popup for either a gold or a ruby product chosen by index, and
 * closes it when OK is clicked. Each Init method sets the product sprite, then builds the message
 * from a localized format string, the currency name and the total amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyConfirmPopup : MonoBehaviour {
	
	public tk2dSprite diamondSprite;
	public Text commentText;
	
	/// <summary>
	/// The index goes straight into the shop_data list, while InitDiamond looks its product up
	/// through GetShopDiaData instead. The total is data plus bonus_data, so a product with 1000
	/// and a bonus of 200 shows 1200.
	/// </summary>
	public void InitGold(int index) 
	{
		string text;
		
		if(diamondSprite != null)
		{
			diamondSprite.SetSprite("shop_product_gold_0");
		}
		
		// The sprite is still set when commentText is missing; only the config lookup and the text
		// are skipped.
		if(commentText == null)	return;

		ShopItemInfo shopInfo = ReceivedData.inst.gameConfig.shop_data[index];
		int bonus = shopInfo.bonus_data;
		int amount = shopInfo.data;
		int itemGold = amount + bonus;
		
		text = TextManager.GetText("txtChargeShopBuyConfirm");
		text = string.Format(text, TextManager.GetText(STRING_DEFINE.txtCommonGold), itemGold);
		
		commentText.text = text;
	}
	
	public void InitDiamond(int index)
	{
		string text;

		if(diamondSprite != null)
		{
			diamondSprite.SetSprite("shop_product_ruby_0");
		}
		
		if(commentText == null) return;
		
		ShopItemInfo shopInfo = ReceivedData.inst.gameConfig.GetShopDiaData(index);
		int bonus = shopInfo.bonus_data;
		int amount = shopInfo.data;
		int itemDia = amount + bonus;
		
		text = TextManager.GetText("txtChargeShopBuyConfirm");
		text = string.Format(text, TextManager.GetText(STRING_DEFINE.txtCommonRuby), itemDia);
		
		commentText.text = text;
	}
	
	void Start () {
	
	}
	
	void OnClickOk()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.BUY_CONFIRM_POPUP);
	}
}
