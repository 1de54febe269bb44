// Written from its callers: Stove account type (guest is 0 in Load.cs; the unknown, unregistered account).

public enum eAccountType
{
	STOVE_UNKOWN = 0,
}
