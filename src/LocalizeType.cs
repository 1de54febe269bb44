// Written from its callers: XML node names of ClientStringData (English is the fallback).

public enum LocalizeType
{
	English,
}
