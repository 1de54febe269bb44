// Written from its callers: charge shop tabs (ChargeShopPopup.Init).

public enum eChargeTabType
{
	DIAMOND_TAB,
	GOLD_TAB,
	HEART_TAB,
	PACKAGE_TAB,
}
