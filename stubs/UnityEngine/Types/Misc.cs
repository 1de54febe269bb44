// Stand-in for the Unity engine (headless): ScreenOrientation, SleepTimeout, UnityException and Caching.
using System;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message)
			: base(message)
		{
		}

		public UnityException(string message, Exception innerException)
			: base(message, innerException)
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
