// The .jam chart parser: the missing half of the partial class NoteParser.
//
// .jam chart format (plain XML, ASCII only: NoteGame decodes the file with Encoding.ASCII)
// -------------------------------------------------------------------------------------
// <jam fadeOutTune="16" fadeOutGrid="0">        fadeOut*: optional; the end line of the short ("half") version
//   <audio>                                      the audio-name table (Dictionary<int,string>)
//     <file index="0" name="song.wav"/>          index: any int; name: exactly a .wav packed in the same .omp
//                                                (AudioLoader matches clips by it; a ".mp3" entry stands for the
//                                                package's one mp3, saved as Temp.mp3; list at least one file)
//     <file index="1" name="clap.wav"/>
//   </audio>
//   <mode beat="4" numBeat="4" grid="192" difficulty="0" keyCount="3" numTune="32">
//     <track type="1">                           one <track> per TrackInfo, in order
//       <note tune="0" grid="0" type="NORMAL" form="NORMAL" data="0" volume="1" pan="0"/>
//     </track>
//     <track type="0"> ... </track>
//   </mode>
//   <mode ...> ... </mode>                       one <mode> per ModeInfo (key count / difficulty)
// </jam>
//
// mode: beat = beats per tune (a tune is one bar), numBeat = the beat unit (4 = quarter note; the bpm counts
//   quarter notes), grid = the chart's resolution in steps per tune (editor snapping only), difficulty = the
//   KeySetting.difficulty index, keyCount = number of lanes (3, 4, 5 or 7), numTune = length of the chart in tunes.
//   noteTotal and trackTypeCount are not written: the parser counts them.
// track type (0..5): 0 = a lane the player plays; the n-th type-0 track of a mode is lane n (0-based).
//   1 = background music: each note starts its audio file on the music source (normally one note at 0/0).
//   2 = key sounds played automatically at their time. 3..5 = auto tracks like 2.
// note: tune = the bar (int), grid = position inside the bar as a fraction 0 <= grid < 1 (time of a note =
//   (tune + grid) bars), type = NORMAL | LONG_FIRST | LONG_END, form = NORMAL | CRISTAL | RAINBOW (score rate
//   1, 1.5, 2), volume 0..1, pan -1..1. data: for LONG_FIRST the length of the long note in tunes (its LONG_END
//   note follows in the same track at tune + grid + data); for notes of tracks of type 1..5 the index of the
//   audio file in <audio>; otherwise 0. Attributes left out read as 0 (volume as 1, type/form as NORMAL).
// Half mode (isHalf): the end line is fadeOutTune/fadeOutGrid (default: half of the mode's numTune, grid 0).
//   Notes past the end line (isHigherThanEndline) are dropped, a long note that ends past it is dropped with
//   its end, and numTune becomes the end line rounded up, so the play ends (music fading out) there.
// Modes kept: those of the asked keyCount and difficulty; when none has that keyCount, those of the
//   difficulty; when none has that difficulty either, all of them (keyCount 0 keeps every key count).
// noteTotal = the notes of lane tracks (NORMAL, LONG_FIRST and LONG_END each count as one judgement).

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

public partial class NoteParser
{
	IEnumerator Parsing(string xmlText, int keyCount, int difficulty, bool isHalf)
	{
		List<ModeInfo> listMode = new List<ModeInfo>();
		Dictionary<int, string> dicAudioName = new Dictionary<int, string>();
		string result = "0";

		try
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xmlText);
			XmlElement root = doc.DocumentElement;

			foreach (XmlNode node in root.SelectNodes("audio/file"))
			{
				dicAudioName[ReadInt(node, "index", 0)] = ReadString(node, "name");
			}

			List<ModeInfo> allModes = new List<ModeInfo>();
			foreach (XmlNode modeNode in root.SelectNodes("mode"))
			{
				ModeInfo mode = new ModeInfo();
				mode.beat = ReadInt(modeNode, "beat", 4);
				mode.numBeat = ReadInt(modeNode, "numBeat", 4);
				mode.grid = ReadInt(modeNode, "grid", 192);
				mode.difficulty = ReadInt(modeNode, "difficulty", 0);
				mode.keyCount = ReadInt(modeNode, "keyCount", 3);
				mode.numTune = ReadInt(modeNode, "numTune", 0);

				if (isHalf)
				{
					_FadeOutTune = root.HasAttribute("fadeOutTune") ? ReadFloat(root, "fadeOutTune", 0) : mode.numTune / 2;
					_FadeOutGrid = root.HasAttribute("fadeOutGrid") ? ReadFloat(root, "fadeOutGrid", 0) : 0;
					mode.numTune = Mathf.Min(mode.numTune, (int)Math.Ceiling(_FadeOutTune + _FadeOutGrid));
				}

				foreach (XmlNode trackNode in modeNode.SelectNodes("track"))
				{
					TrackInfo track = new TrackInfo();
					track.type = ReadInt(trackNode, "type", 0);
					track.listNote = new List<NoteInfo>();

					foreach (XmlNode noteNode in trackNode.SelectNodes("note"))
					{
						NoteInfo note = new NoteInfo();
						note.tune = ReadInt(noteNode, "tune", 0);
						note.grid = ReadFloat(noteNode, "grid", 0);
						note.type = ReadEnum(noteNode, "type", NOTE_TYPE.NORMAL);
						note.form = ReadEnum(noteNode, "form", NOTE_FORM.NORMAL);
						note.data = ReadFloat(noteNode, "data", 0);
						note.volume = ReadFloat(noteNode, "volume", 1);
						note.pan = ReadFloat(noteNode, "pan", 0);

						if (isHalf)
						{
							if (isHigherThanEndline(note.tune, note.grid))
							{
								continue;
							}
							if (note.type == NOTE_TYPE.LONG_FIRST)
							{
								float end = note.tune + note.grid + note.data;
								int endTune = (int)Math.Floor(end);
								if (isHigherThanEndline(endTune, end - endTune))
								{
									continue;
								}
							}
						}

						if (note.type == NOTE_TYPE.LONG_FIRST)
						{
							track.longNoteCount++;
						}
						track.listNote.Add(note);
					}

					if (track.type >= 0 && track.type < mode.trackTypeCount.Length)
					{
						mode.trackTypeCount[track.type]++;
					}
					if (track.type == 0)
					{
						mode.noteTotal += track.listNote.Count;
					}
					mode.listTrack.Add(track);
				}

				allModes.Add(mode);
			}

			listMode = SelectModes(allModes, keyCount, difficulty);
			if (listMode.Count == 0)
			{
				result = "-1";
				Debug.LogError("NoteParser - the chart has no mode");
			}
		}
		catch (Exception e)
		{
			result = "-1";
			Debug.LogError("NoteParser - cannot parse the chart: " + e.Message);
		}

		// NoteGame waits for this call in a busy loop right after starting the coroutine, so it
		// must come before the first yield.
		if (_delegate != null)
		{
			_delegate.OnResultNoteParser(result, listMode, dicAudioName);
		}

		yield break;
	}

	static List<ModeInfo> SelectModes(List<ModeInfo> allModes, int keyCount, int difficulty)
	{
		List<ModeInfo> byDifficulty = allModes.FindAll(m => m.difficulty == difficulty);
		if (byDifficulty.Count == 0)
		{
			return allModes;
		}
		if (keyCount > 0)
		{
			List<ModeInfo> byBoth = byDifficulty.FindAll(m => m.keyCount == keyCount);
			if (byBoth.Count > 0)
			{
				return byBoth;
			}
		}
		return byDifficulty;
	}

	static string ReadString(XmlNode node, string name)
	{
		XmlAttribute attr = node.Attributes[name];
		return attr != null ? attr.Value : string.Empty;
	}

	static int ReadInt(XmlNode node, string name, int fallback)
	{
		XmlAttribute attr = node.Attributes[name];
		return attr != null ? int.Parse(attr.Value, CultureInfo.InvariantCulture) : fallback;
	}

	static float ReadFloat(XmlNode node, string name, float fallback)
	{
		XmlAttribute attr = node.Attributes[name];
		return attr != null ? float.Parse(attr.Value, CultureInfo.InvariantCulture) : fallback;
	}

	static T ReadEnum<T>(XmlNode node, string name, T fallback) where T : struct
	{
		XmlAttribute attr = node.Attributes[name];
		return attr != null ? (T)Enum.Parse(typeof(T), attr.Value, true) : fallback;
	}
}
