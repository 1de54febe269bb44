// Stand-in for the Unity engine (headless): Debug, one line per message to Headless.LogSink.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		/// <summary>
		/// The context argument is ignored here, unlike Unity, which uses it to point the editor
		/// console at that object.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Write(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			Exception e = exception;
			string where = "";
			if (e != null && e.StackTrace != null)
			{
				string[] lines = e.StackTrace.Split('\n');
				where = " @ " + lines[0].Trim();
			}
			Write(LogType.Exception, e == null ? "null" : e.GetType().Name + ": " + e.Message + where, e == null ? "" : e.StackTrace);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		static void Write(LogType type, object message)
		{
			Write(type, message == null ? "Null" : message.ToString(), "");
		}

		static void Write(LogType type, string text, string stackTrace)
		{
			string prefix;
			switch (type)
			{
				case LogType.Warning:
					prefix = "[Warning] ";
					break;
				case LogType.Error:
					prefix = "[Error] ";
					break;
				case LogType.Exception:
					prefix = "[Exception] ";
					break;
				case LogType.Assert:
					prefix = "[Assert] ";
					break;
				default:
					prefix = "[Log] ";
					break;
			}
			string line = prefix + (text ?? "").Replace("\r", "").Replace("\n", " | ");
			Headless.WriteLog(line);
			Application.RaiseLog(text, stackTrace ?? "", type);
		}
	}
}
