// Written from its callers: gacha result banner kind (Gacha_TopBox, GachaLineBanner).

public enum E_GachaResultType
{
	None,
	Newest,
	Same,
	Changed,
	CanChange,
}
