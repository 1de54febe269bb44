// Stand-in for the Unity engine (headless): ScreenOrientation, SleepTimeout, UnityException and Caching.
using System;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Portrait = 1,
		LandscapeLeft = 3
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class UnityException : Exception
	{
		public UnityException(string message)
			: base(message)
		{
		}
	}

	/// <summary>The download cache: WWW.LoadFromCacheOrDownload downloads every time, so it is always ready.</summary>
	public static class Caching
	{
		public static bool enabled { get; set; } = true;
		public static bool ready { get { return true; } }
	}
}
