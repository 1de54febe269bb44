// Stand-in for 2D Toolkit (headless): text meshes keep their text, color, scale and font; nothing is drawn.
using UnityEngine;

public class tk2dFontData : MonoBehaviour
{
	public Material material;
}

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField]
	private string _text = string.Empty;
	[SerializeField]
	private Color _color = Color.white;
	[SerializeField]
	private Vector3 _scale = new Vector3(1f, 1f, 1f);
	[SerializeField]
	private tk2dFontData _font;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public tk2dFontData font
	{
		get { return _font; }
		set { _font = value; }
	}
}
