// Written from its callers: which slot string SlotPositionInfo parses.

public enum e_SlotPositionType
{
	Bg,
	Item,
}
