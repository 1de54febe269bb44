// Stand-in for the Unity engine (headless): the host API that the start, the tests and the device stand-in use (not Unity).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
	public static class Headless
	{
		static readonly object queueLock = new object();
		static List<Action> mainQueue = new List<Action>();
		static readonly object logLock = new object();

		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static bool QuitRequested { get; set; }

		public static Action<string> LogSink { get; set; } = Console.WriteLine;

		public static Func<string, string, object[], object> AndroidBridge { get; set; }

		// Destroys everything and clears scenes, queues, input and time (for tests).
		public static void Reset()
		{
			Engine.Reset();
			Engine.scenes.Clear();
			Coroutines.Reset();
			Invokes.Reset();
			Placeholders.Reset();
			Resources.Reset();
			Input.Reset();
			Time.Reset();
			GUI.BeginPass();
			GUI.EndPass();
			lock (queueLock)
			{
				mainQueue = new List<Action>();
			}
			QuitRequested = false;
			Application.loadedLevelNameValue = "";
		}

		/// <summary>The controls that the last OnGUI pass drew: kind (box, label, button, field) and text.</summary>
		public static IReadOnlyList<KeyValuePair<string, string>> GuiDrawn
		{
			get { return GUI.drawn; }
		}

		public static void RegisterScene(int index, string name, Action build)
		{
			Engine.scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		/// <summary>
		/// What the absent prefab gives a component of type T: set on each T added to a placeholder, after the
		/// placeholder rules and before its Awake.
		/// </summary>
		public static void RegisterInspectorValues<T>(Action<T> set) where T : Component
		{
			Placeholders.RegisterValues(typeof(T), c => set((T)c));
		}

		// A placeholder root in the current scene.
		public static GameObject CreateRoot(string name)
		{
			return new GameObject(name, true);
		}

		public static void LoadScene(int index)
		{
			if (Engine.inFrame)
			{
				Engine.RequestLoad(index, null);
			}
			else
			{
				Engine.LoadScene(index);
			}
		}

		public static void Frame()
		{
			Engine.Frame();
		}

		const double FrameSeconds = 1.0 / 60.0;

		public static void RunFrames(float seconds)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (sw.Elapsed.TotalSeconds < seconds)
			{
				OneTimedFrame();
			}
		}

		public static bool RunUntil(Func<bool> cond, float timeoutSeconds)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!cond())
			{
				if (sw.Elapsed.TotalSeconds >= timeoutSeconds)
				{
					return false;
				}
				OneTimedFrame();
			}
			return true;
		}

		static void OneTimedFrame()
		{
			Stopwatch f = Stopwatch.StartNew();
			Engine.Frame();
			double left = FrameSeconds - f.Elapsed.TotalSeconds;
			if (left > 0)
			{
				Thread.Sleep(TimeSpan.FromSeconds(left));
			}
		}

		public static void RunOnMainThread(Action a)
		{
			lock (queueLock)
			{
				mainQueue.Add(a);
			}
		}

		internal static void RunQueued()
		{
			List<Action> run;
			lock (queueLock)
			{
				run = mainQueue;
				mainQueue = new List<Action>();
			}
			foreach (Action a in run)
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		// What Android's UnitySendMessage does: delivered to the active object of that name in the next frame.
		public static void SendMessageToObject(string objectName, string method, string message)
		{
			RunOnMainThread(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go is null)
				{
					Debug.LogWarning("UnitySendMessage: no active object named " + objectName + " (" + method + ")");
					return;
				}
				go.SendMessage(method, message);
			});
		}

		public static void KeyDown(KeyCode k)
		{
			Input.Feed(new Input.Event(Input.EventKind.KeyDown, k, 0f, 0f));
		}

		public static void KeyUp(KeyCode k)
		{
			Input.Feed(new Input.Event(Input.EventKind.KeyUp, k, 0f, 0f));
		}

		public static void Touch(float x, float y, bool down)
		{
			Input.Feed(new Input.Event(down ? Input.EventKind.TouchDown : Input.EventKind.TouchUp, KeyCode.None, x, y));
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			return new List<GameObject>(Engine.SceneObjects());
		}

		public static bool IsPlaceholder(GameObject go)
		{
			return !(go is null) && go.placeholder;
		}

		// Not in the contract's list: OnApplicationPause / OnApplicationFocus to every active MonoBehaviour.
		public static void SendApplicationPause(bool paused)
		{
			Engine.BroadcastAll("OnApplicationPause", paused);
		}

		public static void SendApplicationFocus(bool focused)
		{
			Engine.BroadcastAll("OnApplicationFocus", focused);
		}

		internal static void WriteLog(string line)
		{
			lock (logLock)
			{
				Action<string> sink = LogSink;
				if (sink != null)
				{
					sink(line);
				}
			}
		}
	}
}
