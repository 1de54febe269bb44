using UnityEngine;
using System.Globalization;	// UnicodeCategory를 사용하기위해.

/// <summary>
/// Picks the font from the first character only, so mixed text follows its first letter.
/// </summary>
public class TextKorean : MonoBehaviour {
	public tk2dFontData koreanFont;
	public tk2dFontData englishFont;
	// Use this for initialization
	void OnEnable () {
		
		tk2dTextMesh textMesh = gameObject.GetComponent<tk2dTextMesh>();
		
		// Only logs. The code below still uses textMesh and fails if it is missing. An empty text
		// also fails at index 0.
		if ( textMesh == null ) Debug.LogError("TextKorean.tk2dTextMesh is null");
		
		// OtherLetter also covers CJK and other scripts without case, not only Hangul.
		if( char.GetUnicodeCategory( textMesh.text, 0 ) == UnicodeCategory.OtherLetter ) // 한글
		{
			textMesh.gameObject.renderer.material = koreanFont.material;
			textMesh.font = koreanFont;
		}
		else // for English
		{
			textMesh.gameObject.renderer.material = englishFont.material;
			textMesh.font = englishFont;			
		}
	}
}
