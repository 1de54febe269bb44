/*
 * Sets a label in textMeshes[0] and, when asked, copies the same text into textMeshes[1] as a
 * shadow with its own color, at the given offset with local z forced to 1.
 */
using UnityEngine;

public class ShadowText : MonoBehaviour 
{
	public Color TextColor;
	public Color ShadowColor;
	public string text;
	public Vector3 shadowPos;
	
	public TextMesh[] textMeshes;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void SetShadowText(Color _textColor, Color _shadowColor, string _text, Vector3 _shadowPos, bool isShadowView)
	{
		textMeshes[0].color = _textColor;
		textMeshes[0].text = _text;

		// When the shadow is hidden, textMeshes[1] keeps whatever it showed before.
		if (!isShadowView)
		{
			return;
		}

		textMeshes[1].color = _shadowColor;
		textMeshes[1].text = _text;
		_shadowPos.z = 1;
		textMeshes[1].transform.localPosition = _shadowPos;
	}
}
