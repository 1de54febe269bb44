// Stand-in for the Unity engine (headless): Application (scenes, platform, paths, quit, log callback).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static string loadedLevelNameValue = "";
		static LogCallback logCallback;
		static bool quitCancelled;
		static string persistentPath = Path.Combine(Path.GetTempPath(), "headless-unity", "persistent");

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;

		public static bool isEditor
		{
			get
			{
				return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
			// Unity's persistentDataPath can only be read; this stub lets it be set, and its
			// getter creates the folder before returning it.
			set { persistentPath = value; }
		}

		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');

		public static string loadedLevelName
		{
			get { return loadedLevelNameValue; }
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(index, null);
		}

		public static void LoadLevel(string name)
		{
			int index = Engine.SceneIndex(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered (Headless.RegisterScene).");
				return;
			}
			Engine.RequestLoad(index, null);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(index, op);
			return op;
		}

		// Sends OnApplicationQuit; unless a handler calls CancelQuit, Headless.QuitRequested becomes true.
		public static void Quit()
		{
			quitCancelled = false;
			Debug.Log("Application.Quit");
			Engine.BroadcastAll("OnApplicationQuit", null);
			if (!quitCancelled)
			{
				Headless.QuitRequested = true;
			}
		}

		public static void CancelQuit()
		{
			quitCancelled = true;
		}

		/// <summary>
		/// OpenURL only logs the URL in this stub, unlike Unity, which opens it in the browser or
		/// in the app that handles it.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler;
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = logCallback;
			if (cb == null)
			{
				return;
			}
			try
			{
				cb(condition, stackTrace, type);
			}
			catch (Exception)
			{
			}
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxEditor = 16
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}
}
