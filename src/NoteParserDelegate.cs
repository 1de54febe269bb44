using System.Collections.Generic;

/// <summary>
/// Receives the parsed chart: result "0" on success, the modes and the audio-name table (index to file name).
/// </summary>
public interface NoteParserDelegate
{
	void OnResultNoteParser(string result, List<ModeInfo> listMode, Dictionary<int, string> dicAudioName);
}
