// Written from its callers: currency or reward kind.

public enum eGameMoneyType
{
	NONE = 0,
	GOLD,
	RUBY,
	TICKET,
	IAP,
	PACKAGE,
	THEME,
	GACHA_COUPON,
}
