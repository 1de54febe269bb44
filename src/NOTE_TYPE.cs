// Written from its callers: note type of a parsed chart (NoteInfo.type).

public enum NOTE_TYPE
{
	NORMAL = 0,
	LONG_FIRST,
	LONG_END,
}
