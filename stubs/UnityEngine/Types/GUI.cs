// Stand-in for the Unity engine (headless): immediate-mode GUI, GUILayout and Gizmos that draw nothing (GUI keeps what the last OnGUI pass drew, for the start's show).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill = 0,
		ScaleAndCrop = 1
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;

		// The controls of the OnGUI pass running now and of the last one: kind and text.
		static List<KeyValuePair<string, string>> drawing = new List<KeyValuePair<string, string>>();
		internal static List<KeyValuePair<string, string>> drawn = new List<KeyValuePair<string, string>>();

		internal static void BeginPass()
		{
			drawing = new List<KeyValuePair<string, string>>();
		}

		internal static void EndPass()
		{
			drawn = drawing;
		}

		public static void Box(Rect position, string text)
		{
			drawing.Add(new KeyValuePair<string, string>("box", text));
		}

		public static void Label(Rect position, string text)
		{
			drawing.Add(new KeyValuePair<string, string>("label", text));
		}

		/// <summary>Nobody clicks a GUI that is not drawn.</summary>
		public static bool Button(Rect position, string text)
		{
			drawing.Add(new KeyValuePair<string, string>("button", text));
			return false;
		}

		/// <summary>Nobody types into it either: the text comes back unchanged.</summary>
		public static string TextField(Rect position, string text)
		{
			drawing.Add(new KeyValuePair<string, string>("field", text));
			return text;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
