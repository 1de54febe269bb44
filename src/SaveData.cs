// The game's XML persistence: an object saved with XmlSerializer into the cache folder (PathManager) and loaded back.
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class SaveData
{
	static SaveData _instance;

	public static SaveData Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SaveData();
			}
			return _instance;
		}
	}

	static string FullPath(string path)
	{
		return Path.IsPathRooted(path) ? path : Path.Combine(PathManager.getCacheDirPath(false), path);
	}

	public void Save(string path, object data)
	{
		string full = FullPath(path);
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		XmlSerializer serializer = new XmlSerializer(data.GetType());
		using (FileStream stream = File.Create(full))
		{
			serializer.Serialize(stream, data);
		}
	}

	/// <summary>The object saved at path; null when there is no such file.</summary>
	public object Load(string path, Type type)
	{
		string full = FullPath(path);
		if (!File.Exists(full))
		{
			Debug.LogWarning("SaveData: no file " + full);
			return null;
		}
		XmlSerializer serializer = new XmlSerializer(type);
		using (FileStream stream = File.OpenRead(full))
		{
			return serializer.Deserialize(stream);
		}
	}
}
