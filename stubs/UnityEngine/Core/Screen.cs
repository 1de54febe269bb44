// Stand-in for the Unity engine (headless): Screen, a fixed-size screen (1280x720 unless the start sets it).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;

		public static int height { get; set; } = 720;

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		public static int sleepTimeout { get; set; }
	}
}
