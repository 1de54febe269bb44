// Written from its callers: text keys for TextManager.GetText.

public static class STRING_DEFINE
{
	/// <summary>
	/// Each constant's value is its own name, and that string is the key passed to
	/// TextManager.GetText. Renaming a constant must keep its value, or the lookup changes.
	/// </summary>
	public const string txtChargeShop_DollerToRuby = "txtChargeShop_DollerToRuby";
	public const string txtChargeShopFailedToBuy = "txtChargeShopFailedToBuy";
	public const string txtCommonGold = "txtCommonGold";
	public const string txtCommonNo = "txtCommonNo";
	public const string txtCommonRuby = "txtCommonRuby";
	public const string txtCommonYes = "txtCommonYes";
	public const string txtSucceededBuyRuby = "txtSucceededBuyRuby";
	public const string txtUnRegisterAccount = "txtUnRegisterAccount";
}
