// Stand-in for the Unity engine (headless): Mathf (float maths) and Random (Unity's ranges over System.Random).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}
	}

	public static class Random
	{
		private static readonly System.Random rng = new System.Random();

		/// <summary>A whole number from min up to max, max excluded (min when max &lt;= min).</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			lock (rng)
			{
				return rng.Next(min, max);
			}
		}

		/// <summary>A number from min to max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>A number from 0 to 1, both included.</summary>
		public static float value
		{
			get
			{
				lock (rng)
				{
					return (float)(rng.Next(0, 16777217) / 16777216.0);
				}
			}
		}
	}
}
