// The game's download and asset cache: config XML, theme and common asset bundles, thumbnails and text tables from the CDN.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Files on the CDN (SelectServer.FTP_HOST) and where they are kept under the documents folder; ext is
/// gpGlobalPath.__Exp_AssetBundle (.aos/.ios), {theme} a theme's asset_name:
/// - musicdata/{music_file_name}, structdata/{struct_file_name}, visitordata/{visitor_file_name} -&gt; data/config/...:
///   XmlSerializer documents of List&lt;L_MusicData&gt;, List&lt;L_StructData&gt;, List&lt;L_VisitorData&gt; (always downloaded);
/// - {lang_data filename} -&gt; data/assets/common/localizing/ (TextManager's tables, always downloaded);
/// - theme/{theme}/{atlas_image}ext -&gt; data/assets/theme/atlas/ (objects "item", "bg": tk2dSpriteCollectionData, "landset": LandSet);
/// - theme/{theme}/{animation_file}ext -&gt; data/assets/theme/animation/ (main object: AnimManager);
/// - theme/{theme}/{thumbnail_image}.png, {mascot_image}.png -&gt; data/assets/thumbnail/theme/, .../mascot/;
/// - theme/{theme}/{music image_asset}.png -&gt; data/assets/thumbnail/music2/;
/// - theme/{theme_ui}ext -&gt; data/assets/common/ui/ (main object: tk2dSpriteCollectionData);
/// - theme/{theme_sound}ext -&gt; data/assets/common/audioclip/ (main object: AudioClipManager);
/// - visitor/visitor{ext} -&gt; data/assets/common/visitor/ (main object: tk2dSpriteCollectionData).
/// Bundles and thumbnails are downloaded only when not yet in the documents folder.
/// </summary>
public class AssetLoadManager : MonoBehaviour
{
	public delegate void delegateLoadHandler();
	public delegate void DelegateDownloadFinishedHandler();
	public delegate void DelegateDownloadProgressHandler(float progress, string loadingText);

	/// <summary>The current theme's atlases: [0] items, [1] decorations and backgrounds; and its lands.</summary>
	public class AtlasLoader
	{
		public tk2dSpriteCollectionData[] collectionData_BG_ITEM = new tk2dSpriteCollectionData[2];
		public LandSet landSet;
	}

	public class VisitorLoader
	{
		public tk2dSpriteCollectionData collectionData_Visitors;
	}

	public class CommonUILoader
	{
		public tk2dSpriteCollectionData collectionData;
	}

	public class AnimationLoader
	{
		public AnimManager animManager;
	}

	public class AudioClipLoader
	{
		public AudioClipManager clipManager;
	}

	const string VisitorBundle = "visitor";

	static AssetLoadManager _inst;

	public AtlasLoader loaderAtlas = new AtlasLoader();
	public VisitorLoader loaderVisitor = new VisitorLoader();
	public CommonUILoader loaderCommonUI = new CommonUILoader();
	public AnimationLoader loaderAnimation = new AnimationLoader();
	public AudioClipLoader loaderAudioClip = new AudioClipLoader();

	/// <summary>Bundles already opened, by full path (a bundle is opened once).</summary>
	readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	class Job
	{
		public string url;
		public string path;
	}

	public static AssetLoadManager inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = FindObjectOfType(typeof(AssetLoadManager)) as AssetLoadManager;
				if (_inst == null)
				{
					Debug.LogError("dont found AssetLoadManager");
				}
			}
			return _inst;
		}
	}

	static ReceivedGameConfig Config
	{
		get { return ReceivedData.inst.gameConfig; }
	}

	static string Ext
	{
		get { return gpGlobalPath.__Exp_AssetBundle; }
	}

	// ---- downloads ----

	/// <summary>Downloads the music, struct and visitor config files that the game config names.</summary>
	public void StartConfigDownload(DelegateDownloadFinishedHandler finished, DelegateDownloadProgressHandler progress)
	{
		List<Job> jobs = new List<Job>();
		AddJob(jobs, gpGlobalPath.realServerPath_Config_Music, Config.music_file_name, gpGlobalPath.__Dir__GameConfig__Music, true);
		AddJob(jobs, gpGlobalPath.realServerPath_Config_Struct, Config.struct_file_name, gpGlobalPath.__Dir__GameConfig__Struct, true);
		AddJob(jobs, gpGlobalPath.realServerPath_Config_Visitor, Config.visitor_file_name, gpGlobalPath.__Dir__GameConfig__Visitor, true);
		StartCoroutine(Download(jobs, TextManager.GetText("txtDownloadStatus_GameDataReceiving"), finished, progress));
	}

	/// <summary>
	/// Reads the downloaded config files into the game config, in the order music, struct, visitor, and calls the
	/// handler after each of the three.
	/// </summary>
	public void SetGameConfig(delegateLoadHandler handler)
	{
		List<L_MusicData> music = ReadConfig<List<L_MusicData>>(gpGlobalPath.__Dir__GameConfig__Music, Config.music_file_name);
		if (music != null)
		{
			Config.SetMusicDataFromXmlData(music);
		}
		Call(handler);

		List<L_StructData> structs = ReadConfig<List<L_StructData>>(gpGlobalPath.__Dir__GameConfig__Struct, Config.struct_file_name);
		if (structs != null)
		{
			Config.SetStructDataFromXML(structs);
		}
		Call(handler);

		List<L_VisitorData> visitors = ReadConfig<List<L_VisitorData>>(gpGlobalPath.__Dir__GameConfig__Visitor, Config.visitor_file_name);
		if (visitors != null)
		{
			Config.SetVisitorDataFromXmlData(visitors);
		}
		Call(handler);
	}

	/// <summary>Downloads the text tables, the bundles and the thumbnails of every theme and song.</summary>
	public void StartDownload(DelegateDownloadFinishedHandler finished, DelegateDownloadProgressHandler progress)
	{
		List<Job> jobs = new List<Job>();
		foreach (LangData lang in Config.lang_data)
		{
			AddJob(jobs, gpGlobalPath.realServerPath_Localizing, lang.filename, gpGlobalPath.__Dir__Common__Localizing, true);
		}
		AddJob(jobs, gpGlobalPath.realServerPath_CommonUI, Name(Config.theme_ui, Ext), gpGlobalPath.__Dir__Common__UI, false);
		AddJob(jobs, gpGlobalPath.realServerPath_ThemeAudioClip, Name(Config.theme_select_asset, Ext), gpGlobalPath.__Dir__Common__AudioClip, false);
		AddJob(jobs, gpGlobalPath.realServerPath_Visitor, VisitorBundle + Ext, gpGlobalPath.__Dir__Common__Visitor, false);
		foreach (ThemeData theme in Config.theme_data)
		{
			AddThemeJob(jobs, theme, Name(theme.atlas_image, Ext), gpGlobalPath.__Dir__Theme__Atlas);
			AddThemeJob(jobs, theme, Name(theme.animation_file, Ext), gpGlobalPath.__Dir__Theme__Animation);
			AddThemeJob(jobs, theme, Name(theme.thumbnail_image, gpGlobalPath.__Exp_PNG), gpGlobalPath.__Dir__Thumbnail__Theme);
			AddThemeJob(jobs, theme, Name(theme.mascot_image, gpGlobalPath.__Exp_PNG), gpGlobalPath.__Dir__Thumbnail__Mascot);
		}
		foreach (MusicData music in Config.music_data)
		{
			ThemeData theme = Config.getThemeFromIdx(music.theme_idx);
			if (theme != null)
			{
				AddThemeJob(jobs, theme, Name(music.image_asset, gpGlobalPath.__Exp_PNG), gpGlobalPath.__Dir__Thumbnail__Music);
			}
		}
		StartCoroutine(Download(jobs, TextManager.GetText("txtDownloadStatus_ReceivingThemeData"), finished, progress));
	}

	static string Name(string baseName, string extension)
	{
		return string.IsNullOrEmpty(baseName) ? null : baseName + extension;
	}

	static void AddThemeJob(List<Job> jobs, ThemeData theme, string file, string dir)
	{
		if (file == null)
		{
			return;
		}
		AddJob(jobs, string.Format(gpGlobalPath.realServerPath_Theme, theme.asset_name, "{0}"), file, dir, false);
	}

	/// <summary>A download of urlPattern's {0} = file into dir; skipped when the file is there already, unless always.</summary>
	static void AddJob(List<Job> jobs, string urlPattern, string file, string dir, bool always)
	{
		if (string.IsNullOrEmpty(file))
		{
			return;
		}
		Job job = new Job();
		job.url = string.Format(urlPattern, file);
		job.path = PBX_Text.GetDocumentsFilePath(dir + file);
		if (!always && File.Exists(job.path))
		{
			return;
		}
		foreach (Job other in jobs)
		{
			if (other.path == job.path)
			{
				return;
			}
		}
		jobs.Add(job);
	}

	IEnumerator Download(List<Job> jobs, string text, DelegateDownloadFinishedHandler finished, DelegateDownloadProgressHandler progress)
	{
		for (int i = 0; i < jobs.Count; i++)
		{
			if (progress != null)
			{
				progress((float)i / jobs.Count, text);
			}
			WWW www = new WWW(jobs[i].url);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError("AssetLoadManager: download failed " + jobs[i].url + " : " + www.error);
				continue;
			}
			FileManager.Instance.SaveBytes(jobs[i].path, www.bytes, true);
		}
		if (progress != null)
		{
			progress(1f, text);
		}
		if (finished != null)
		{
			finished();
		}
	}

	static T ReadConfig<T>(string dir, string file) where T : class
	{
		if (string.IsNullOrEmpty(file))
		{
			Debug.LogError("AssetLoadManager: the game config names no file for " + dir);
			return null;
		}
		byte[] bytes = FileManager.Instance.LoadBytesFromFilePath(dir + file);
		if (bytes == null)
		{
			Debug.LogError("AssetLoadManager: no config file " + dir + file);
			return null;
		}
		return PBX_ByteToXML.Deserialize(bytes, typeof(T)) as T;
	}

	static void Call(delegateLoadHandler handler)
	{
		if (handler != null)
		{
			handler();
		}
	}

	// ---- the cache ----

	/// <summary>Loads the current theme's atlases, lands, animations, the visitors and the theme sounds, then calls the handler.</summary>
	public void LoadCache(delegateLoadHandler handler)
	{
		StartCoroutine(LoadCacheRoutine(handler));
	}

	/// <summary>Loads the common UI sprites (theme icons), then calls the handler.</summary>
	public void LoadFromCommonUI(delegateLoadHandler handler)
	{
		StartCoroutine(LoadCommonUIRoutine(handler));
	}

	/// <summary>Loads the theme sounds.</summary>
	public void LoadAudioFromCache()
	{
		StartCoroutine(LoadAudioRoutine());
	}

	IEnumerator LoadCacheRoutine(delegateLoadHandler handler)
	{
		ThemeData theme = Config.getTheme();
		if (theme != null)
		{
			string atlas = Name(theme.atlas_image, Ext);
			if (atlas != null)
			{
				yield return StartCoroutine(OpenBundle(gpGlobalPath.__Dir__Theme__Atlas + atlas));
				AssetBundle bundle = Bundle(gpGlobalPath.__Dir__Theme__Atlas + atlas);
				if (bundle != null)
				{
					loaderAtlas.collectionData_BG_ITEM[0] = Part<tk2dSpriteCollectionData>(bundle, "item");
					loaderAtlas.collectionData_BG_ITEM[1] = Part<tk2dSpriteCollectionData>(bundle, "bg");
					loaderAtlas.landSet = Part<LandSet>(bundle, "landset");
				}
			}
			string animation = Name(theme.animation_file, Ext);
			if (animation != null)
			{
				yield return StartCoroutine(OpenBundle(gpGlobalPath.__Dir__Theme__Animation + animation));
				AssetBundle bundle = Bundle(gpGlobalPath.__Dir__Theme__Animation + animation);
				if (bundle != null)
				{
					loaderAnimation.animManager = Part<AnimManager>(bundle, null);
				}
			}
		}
		else
		{
			Debug.LogError("AssetLoadManager: no current theme " + DataManager.inst.themeIdx);
		}
		string visitor = gpGlobalPath.__Dir__Common__Visitor + VisitorBundle + Ext;
		yield return StartCoroutine(OpenBundle(visitor));
		if (Bundle(visitor) != null)
		{
			loaderVisitor.collectionData_Visitors = Part<tk2dSpriteCollectionData>(Bundle(visitor), null);
		}
		yield return StartCoroutine(LoadAudioRoutine());
		Call(handler);
	}

	IEnumerator LoadCommonUIRoutine(delegateLoadHandler handler)
	{
		string ui = Name(Config.theme_ui, Ext);
		if (ui != null)
		{
			string path = gpGlobalPath.__Dir__Common__UI + ui;
			yield return StartCoroutine(OpenBundle(path));
			if (Bundle(path) != null)
			{
				loaderCommonUI.collectionData = Part<tk2dSpriteCollectionData>(Bundle(path), null);
			}
		}
		Call(handler);
	}

	IEnumerator LoadAudioRoutine()
	{
		string sound = Name(Config.theme_select_asset, Ext);
		if (sound == null)
		{
			yield break;
		}
		string path = gpGlobalPath.__Dir__Common__AudioClip + sound;
		yield return StartCoroutine(OpenBundle(path));
		if (Bundle(path) != null)
		{
			AudioClipManager clipManager = Part<AudioClipManager>(Bundle(path), null);
			if (clipManager != null && !clipManager.isInitialize)
			{
				clipManager.SetCurCoinEffectIdx();
				clipManager.isInitialize = true;
			}
			loaderAudioClip.clipManager = clipManager;
		}
	}

	IEnumerator OpenBundle(string relativePath)
	{
		string path = PBX_Text.GetDocumentsFilePath(relativePath);
		if (bundles.ContainsKey(path))
		{
			yield break;
		}
		if (!File.Exists(path))
		{
			Debug.LogError("AssetLoadManager: no asset bundle " + path);
			yield break;
		}
		WWW www = new WWW(new Uri(path).AbsoluteUri);
		yield return www;
		if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
		{
			Debug.LogError("AssetLoadManager: cannot open " + path + " : " + www.error);
			yield break;
		}
		bundles[path] = www.assetBundle;
	}

	AssetBundle Bundle(string relativePath)
	{
		AssetBundle bundle;
		bundles.TryGetValue(PBX_Text.GetDocumentsFilePath(relativePath), out bundle);
		return bundle;
	}

	/// <summary>The component T of a bundle's object (null name: its main object).</summary>
	static T Part<T>(AssetBundle bundle, string name) where T : Component
	{
		GameObject go = (name == null ? bundle.mainAsset : bundle.Load(name, typeof(GameObject))) as GameObject;
		return go == null ? null : go.GetComponent<T>();
	}
}
