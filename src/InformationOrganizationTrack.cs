/*
 * Plain data holders: NoteInfo describes one note, and TrackInfo groups a list of NoteInfo with
 * its type and long-note count.
 */
using UnityEngine;
using System.Collections.Generic;
using MidiJack;

public class NoteInfo
{
    public int tune;
    public float grid;
    public NOTE_TYPE type;
    public NOTE_FORM form;
    public float data;	//it'll use on a long note type.
    public float volume;
    public float pan;
}

public class TrackInfo
{
    public int type;
    public int longNoteCount;
    public List<NoteInfo> listNote;
}
