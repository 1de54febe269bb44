// Written from its callers: in-game items; GameItemShop shows type i + 1 in slot i, 0 is an empty entry.

public enum eGameItemType
{
	NONE = 0,
	MUSIC_CHOICE = 1,
	GOLD_BOOSTER = 2,
	GOLD_LUCKY_BOX = 3,
	GACHA_COUPON = 4,
}
