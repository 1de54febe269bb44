// Stand-in for the Unity engine (headless): Time, frames measured in real time.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		internal static Stopwatch clock = Stopwatch.StartNew();
		internal static double lastFrameReal;
		static float scale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		public static float realtimeSinceStartup
		{
			get { return (float)clock.Elapsed.TotalSeconds; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			clock = Stopwatch.StartNew();
			lastFrameReal = 0;
			scale = 1f;
			time = 0f;
			deltaTime = 0f;
			smoothDeltaTime = 0f;
			frameCount = 0;
		}

		// Measures the real time since the last frame; called at the start of each frame.
		internal static void Advance()
		{
			double now = clock.Elapsed.TotalSeconds;
			float dt = (float)(now - lastFrameReal);
			lastFrameReal = now;
			if (dt > maximumDeltaTime)
			{
				dt = maximumDeltaTime;
			}
			deltaTime = dt * scale;
			time += deltaTime;
			smoothDeltaTime = smoothDeltaTime == 0f ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
			frameCount++;
		}
	}
}
