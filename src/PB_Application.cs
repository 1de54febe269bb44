/*
 * Runs the app's top-level lifecycle from a persistent object and a static coroutine. Awake
 * applies the logging flag and frame cap, and Start stores the instance that DoRun needs. DoRun
 * optionally waits for the splash, then loads the main scene. It calls OnRun each frame while
 * RunningLoop is on and ends with UnInitializeApp once _AppExit turns true. The static callbacks
 * forward Unity's quit, pause and focus events.
 */
using UnityEngine;
using System.Collections;
using PBX;

public class PB_Application : MonoBehaviour
{
	public delegate void _CallbackFunc(params object[] args);
	public delegate void _CoRoutineCallbackFunc();
	private static PB_Application _Self;
	private static bool _isReady = false;
	public bool LogToFile = false;
	public bool RunningLoop = false;
	public string MAIN_SCENE_NAME = string.Empty;
	public bool UseSplash = true;
	public int FixedFPS = -1;
	private static bool _SplashFinished = false;
	private static bool _AppExit = false;
	private static _CoRoutineCallbackFunc _OnRun = null;
	private static _CallbackFunc _OnUninit = null;
	private static _CallbackFunc _OnAppQuit = null;
	private static _CallbackFunc _OnAppPause = null;
	private static _CallbackFunc _OnAppFocus = null;
	public static bool IsReady
	{
		get { return _isReady; }
	}
	public static bool IsLogToFile
	{
		// The setter changes only the field; PBX_LOG.LOG_TO_FILE was copied in Awake and isn't
		// updated.
		get { return _Self.LogToFile; }
		set { _Self.LogToFile = value; }
	}
	public static _CoRoutineCallbackFunc OnRun { set { _OnRun = value; } }
	public static _CallbackFunc OnUninit
	{
		set { _OnUninit = value; }
	}
	public static _CallbackFunc OnAppQuit
	{
		set { _OnAppQuit = value; }
	}
	public static _CallbackFunc OnAppPause
	{
		set { _OnAppPause = value; }
	}
	public static _CallbackFunc OnAppFocus
	{
		set { _OnAppFocus = value; }
	}
	public static bool UseNative
	{
		get
		{
			return GlobalVar.isAndroidOrIPhonePlatform;
		}
	}
	// Use this for initialization
	private void Start()
	{
		_Self = this;
		DontDestroyOnLoad(this);
		_isReady = true;
	}
	private void Awake()
	{
		
		PBX_LOG.LOG_TO_FILE = LogToFile;
		// Zero or negative keeps Unity's default frame rate.
		if (FixedFPS > 0)
		{
			Application.targetFrameRate = FixedFPS;
		}
	}
	public static void ForcedAppExit()
	{
		_AppExit = true;
	}
	public static IEnumerator DoRun()
	{
		// Without a scene name the exit flag is set and, after one frame, the body below is
		// skipped, so UnInitializeApp isn't called.
		if (string.IsNullOrEmpty(_Self.MAIN_SCENE_NAME))
		{
			PBX_LOG.LogError("Need Main Scene!");
			_AppExit = true;
			yield return null;
		}
		if (!_AppExit)
		{
			// Start Logo
			if (_Self.UseSplash)
			{	
				Debug.LogWarning("Splash Init");
				_Self.SplashInit();

				while (!_SplashFinished)
				{
					yield return null;
				}
			}

			// Wait Main Scene Loading...
			Application.LoadLevel(_Self.MAIN_SCENE_NAME);
			// The new scene becomes active only after the current frame, so the loaded name is
			// polled before the main loop starts.
			while (Application.loadedLevelName != _Self.MAIN_SCENE_NAME)
			{
				yield return null;
			}

			if (_Self.RunningLoop)
			{
				while (!_AppExit)
				{
					if (_OnRun != null)
					{
						_OnRun();
					}
					yield return null;
				}
			}
			else
			{
				while (!_AppExit)
				{
					yield return null;
				}
			}
			UnInitializeApp();
		}
	}
	private void SplashInit()
	{
		// Normal
		PB_Splash.Init();
		PB_Splash.SetCallback(null, null, OnSplashFinishHandler);
		PB_Splash.BeginSplash();		
	}
	public static void UnInitializeApp()
	{
		PBX_LOG.LogDebug("- Application Uninitialize");
		if (_OnUninit != null)
			_OnUninit(null);
		// Setting the flag here stops a later OnApplicationQuit from cancelling the quit.
		_AppExit = true;
		PB_Initialize.Instance.UnInitialize();
	}
	private void OnApplicationQuit()
	{
		if (!_AppExit)
		{
			PBX_LOG.LogWarning("Abnormal Application quit!");
			if (_OnAppQuit != null)
			{
				// A quit that arrives before shutdown is cancelled and handed to the quit callback
				// with -1; without a callback Unity quits normally.
				Application.CancelQuit();
				_OnAppQuit(-1);
			}
		}
	}
	private void OnApplicationPause(bool pause)
	{
		if (_OnAppPause != null)
			_OnAppPause(pause);
	}
	private void OnApplicationFocus(bool focus)
	{
		if (_OnAppFocus != null)
			_OnAppFocus(focus);
	}
	private void OnSplashFinishHandler()
	{
		Debug.LogWarning("OnSplashFinishHandler");
		_SplashFinished = true;
		PB_Splash.UnInit();
	}
	private void OnLogCallbackHandler(string log, string stackTrace, LogType type)
	{
		PBX_LOG.LogDebug("OnLogCallbackHandler : {0},{1},{2}", log, stackTrace, type);
		// Asserts and exceptions end the run loop; ordinary logs, warnings and errors don't.
		if (type == LogType.Assert || type == LogType.Exception)
		{
			ForcedAppExit();
		}
	}
}
