// Written from its callers: roulette and box reward kind.

public enum eRewardType
{
	NONE = 0,
	GOLD,
	RUBY,
	ITEM,
	ITEM_CODE,
	ETC,
}
