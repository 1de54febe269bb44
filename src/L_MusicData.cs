// Data record of the server packets and the downloaded config XML (XmlSerializer), written from its callers.
using System;
using System.Collections.Generic;

[Serializable]
public class L_MusicData
{
	public int music_idx;
	public int theme_idx;
	public string title;
	public string image_asset;
	public string file_asset;
	public int bpm;
	public List<int> level;
}
