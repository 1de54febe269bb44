/*
 * Fills one content row of a package card: the currency icon and name for the entry's money type,
 * and a "+" amount label. It can also grey out those three visuals. A theme entry returns before
 * anything is set, and NONE or PACKAGE entries keep their icon and name but still get the amount.
 */
using UnityEngine;
using UnityEngine.UI;



public class PackageSingleItem : MonoBehaviour {

	public tk2dSprite moneyTypeSprite;
	public Text moneyTypeText;
	public Text amountText;
	
	public void Init(PackageData packageData)
	{		
		if (packageData == null) {
			Debug.LogError("data == null");
			return;
		}

		switch (packageData.type) { 
		case eGameMoneyType.RUBY:
			moneyTypeSprite.SetSprite (RetroUtil.inst.GetSpriteNameFromPurchaseType (eGameMoneyType.RUBY));
			moneyTypeText.text = RetroUtil.GetGameMoneyName(eGameMoneyType.RUBY);
			break;
		case eGameMoneyType.GOLD:
			moneyTypeSprite.SetSprite (RetroUtil.inst.GetSpriteNameFromPurchaseType (eGameMoneyType.GOLD));
			moneyTypeText.text = RetroUtil.GetGameMoneyName(eGameMoneyType.GOLD);
			break;
		case eGameMoneyType.TICKET:
			moneyTypeSprite.SetSprite (RetroUtil.inst.GetSpriteNameFromPurchaseType (eGameMoneyType.TICKET));
			moneyTypeText.text = RetroUtil.GetGameMoneyName(eGameMoneyType.TICKET);
			break;
        // Theme entries never get a row from the card builder, so this branch only guards direct
        // calls; the amount label is left untouched.
        case eGameMoneyType.THEME:
			//별도의 처리를 하지 않음. 패킷 로직에서 처리 됨
			return;
		case eGameMoneyType.GACHA_COUPON:
			moneyTypeSprite.SetSprite (RetroUtil.inst.GetSpriteNameFromPurchaseType (eGameMoneyType.GACHA_COUPON));
			moneyTypeText.text = RetroUtil.GetGameMoneyName(eGameMoneyType.GACHA_COUPON);
			break;
        case eGameMoneyType.NONE:
		case eGameMoneyType.PACKAGE:
			break;
		}

		// The amount gets a leading plus sign, so 500 shows as "+500" in the number formatter's
		// style.
		string dataString = "+" + RetroUtil.inst.numberTransform.GetNumber__ToString(packageData.data);
		amountText.text = dataString;
	}

	public void SetColorGray()
	{
		// The chained assignment gives the sprite and both texts the same gray.
		moneyTypeSprite.color = amountText.color = moneyTypeText.color = Color.gray;
	}
}
