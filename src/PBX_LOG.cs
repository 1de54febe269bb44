// The game's in-house logger: Debug lines, optionally also appended to a log file in the documents folder.
using System;
using System.IO;
using UnityEngine;

public static class PBX_LOG
{
	/// <summary>When set, each line is also appended to &lt;persistentDataPath&gt;/log.txt.</summary>
	public static bool LOG_TO_FILE = false;

	public static void LogDebug(string format, params object[] args)
	{
		string line = Format(format, args);
		Debug.Log(line);
		ToFile("DEBUG", line);
	}

	public static void LogWarning(string format, params object[] args)
	{
		string line = Format(format, args);
		Debug.LogWarning(line);
		ToFile("WARNING", line);
	}

	public static void LogError(string format, params object[] args)
	{
		string line = Format(format, args);
		Debug.LogError(line);
		ToFile("ERROR", line);
	}

	static string Format(string format, object[] args)
	{
		return args == null || args.Length == 0 ? format : string.Format(format, args);
	}

	static void ToFile(string level, string line)
	{
		if (!LOG_TO_FILE)
		{
			return;
		}
		File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + line + Environment.NewLine);
	}
}
