// Written from its callers: note skin (NoteBase.SetNoteImage).

public enum NOTE_FORM
{
	NORMAL = 0,
	CRISTAL,
	RAINBOW,
}
