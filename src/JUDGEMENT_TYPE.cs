// Written from its callers: note judgement; the value names the sprite judgment_text_N.

public enum JUDGEMENT_TYPE
{
	PERFECT = 0,
	EXCELLENT,
	GREATE,
	GOOD,
	MISS,
}
