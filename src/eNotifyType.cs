// Written from its callers: notice kind (L_NotifyInfo.notify_type).

public enum eNotifyType
{
	MAIN = 0,
	NEW_THEME,
	EVENT_THEME,
	SHOP_RUBY_HOT,
	SHOP_RUBY_EVENT,
	SHOP_GOLD_HOT,
	SHOP_GOLD_EVENT,
	SHOP_HEART_HOT,
	SHOP_HEART_EVENT,
	SHOP_NEW_PACKAGE,
}
