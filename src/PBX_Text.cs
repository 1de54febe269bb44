// The game's path helpers: a relative path (gpGlobalPath.__Dir_*) to a full path under the writable documents folder.
using System.IO;
using UnityEngine;

public static class PBX_Text
{
	/// <summary>The full path of a file or folder under Application.persistentDataPath.</summary>
	public static string GetDocumentsFilePath(string relativePath)
	{
		return Path.Combine(Application.persistentDataPath, relativePath);
	}

	/// <summary>Same as GetDocumentsFilePath (both names are used).</summary>
	public static string GetPathForDocumentsFile(string relativePath)
	{
		return GetDocumentsFilePath(relativePath);
	}
}
