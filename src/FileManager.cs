// The game's file helper over the documents folder: a relative path is taken under it, a full path as it is.
using System.IO;
using UnityEngine;

public class FileManager
{
	static FileManager _instance;

	public static FileManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new FileManager();
			}
			return _instance;
		}
	}

	static string FullPath(string path)
	{
		return Path.IsPathRooted(path) ? path : PBX_Text.GetDocumentsFilePath(path);
	}

	/// <summary>The bytes of a file; null when it does not exist.</summary>
	public byte[] LoadBytesFromFilePath(string path)
	{
		string full = FullPath(path);
		if (!File.Exists(full))
		{
			return null;
		}
		return File.ReadAllBytes(full);
	}

	/// <summary>Writes a file, creating its folder; an existing file is kept unless overwrite is set.</summary>
	public void SaveBytes(string path, byte[] data, bool overwrite)
	{
		string full = FullPath(path);
		if (File.Exists(full) && !overwrite)
		{
			return;
		}
		// A file path needs no extension (a song package is saved as data/music2/<folder>/<name>).
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		File.WriteAllBytes(full, data);
	}

	/// <summary>
	/// Creates the folder of a file path (one with an extension, e.g. data/gameInfo.txt) or the folder path itself
	/// (e.g. data/assets/thumbnail/stove/).
	/// </summary>
	public void CheckAndCreateDirectory(string path)
	{
		string full = FullPath(path);
		string dir = Path.HasExtension(full) ? Path.GetDirectoryName(full) : full;
		if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
		{
			Directory.CreateDirectory(dir);
		}
	}

	/// <summary>
	/// Deletes a file: a path (relative to the documents folder or full), or else a bare file name, which deletes
	/// the files of that name anywhere under the documents folder (e.g. "Temp.mp3" in data/music2/, or a song
	/// package in its song folder).
	/// </summary>
	public void Delete(string name)
	{
		string full = FullPath(name);
		if (File.Exists(full))
		{
			File.Delete(full);
			return;
		}
		string root = Application.persistentDataPath;
		if (name.IndexOfAny(new char[] { '/', '\\' }) >= 0 || !Directory.Exists(root))
		{
			return;
		}
		foreach (string file in Directory.GetFiles(root, name, SearchOption.AllDirectories))
		{
			File.Delete(file);
		}
	}
}
