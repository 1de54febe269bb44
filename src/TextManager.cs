// The game's localised text table: key -> text for the chosen language, from the local copy in Resources or the downloaded copy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// A table is an XML file &lt;Localizing&gt;&lt;text key="txtCommonYes"&gt;Yes&lt;/text&gt;...&lt;/Localizing&gt;, one per language,
/// named after the language code (en.xml, ko.xml, ...): the local copy at Resources "Localizing/&lt;lang&gt;", the
/// downloaded copy at gpGlobalPath.__Dir__Common__Localizing + "&lt;lang&gt;.xml" under the documents folder
/// (AssetLoadManager downloads the files that the game config's lang_data names).
/// </summary>
public class TextManager
{
	static TextManager _instance;

	public eLANGUAGE language = eLANGUAGE.en;

	/// <summary>True: text comes from the local copy; false: from the downloaded copy.</summary>
	public bool enableToUseLocalXML = false;

	readonly Dictionary<string, string> table = new Dictionary<string, string>();

	public static TextManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TextManager();
			}
			return _instance;
		}
	}

	/// <summary>The text of a key; null when the key is missing.</summary>
	public static string GetText(string key)
	{
		string text;
		if (key != null && Instance.table.TryGetValue(key, out text))
		{
			return text;
		}
		return null;
	}

	/// <summary>At start-up: the local table in the saved language (nothing is downloaded yet).</summary>
	public void Init()
	{
		InitFromLocal(StringToLanguage(GameInfo.Instance.language));
	}

	public void InitFromLocal()
	{
		InitFromLocal(language);
	}

	public void InitFromLocal(eLANGUAGE lang)
	{
		TextAsset asset = Resources.Load<TextAsset>("Localizing/" + lang.ToString());
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogWarning("TextManager: no local table for " + lang + ", using en");
			lang = eLANGUAGE.en;
			asset = Resources.Load<TextAsset>("Localizing/" + lang.ToString());
		}
		language = lang;
		Fill(asset == null ? null : asset.text);
	}

	public void InitFromDownloaded()
	{
		InitFromDownloaded(language);
	}

	public void InitFromDownloaded(eLANGUAGE lang)
	{
		string path = PBX_Text.GetDocumentsFilePath(gpGlobalPath.__Dir__Common__Localizing + lang.ToString() + gpGlobalPath.__Exp_XML);
		if (!File.Exists(path))
		{
			Debug.LogWarning("TextManager: no downloaded table " + path + ", using the local one");
			InitFromLocal(lang);
			return;
		}
		language = lang;
		Fill(File.ReadAllText(path));
	}

	/// <summary>A language code (GameInfo.language) to the language; en when empty or unknown.</summary>
	public eLANGUAGE StringToLanguage(string value)
	{
		eLANGUAGE lang;
		if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out lang))
		{
			return lang;
		}
		return eLANGUAGE.en;
	}

	void Fill(string xml)
	{
		table.Clear();
		if (string.IsNullOrEmpty(xml))
		{
			Debug.LogError("TextManager: empty text table");
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement e = node as XmlElement;
			if (e == null || !e.HasAttribute("key"))
			{
				continue;
			}
			table[e.GetAttribute("key")] = e.InnerText;
		}
	}
}
