// Stand-in for the Unity engine (headless): TextMesh, TextAnchor and UnityEngine.UI Graphic/Text (text and colour kept, nothing drawn).
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
	}
}
