// Written from its callers: UI languages; the names are the stored language codes.

public enum eLANGUAGE
{
	ko,
	en,
	jp,
	tc,
	th,
}
