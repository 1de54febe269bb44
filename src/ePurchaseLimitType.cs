// Written from its callers: package purchase limit.

public enum ePurchaseLimitType
{
	NONE = 0,
	ONCE,
	ACCOUNT,
	MONTH,
}
