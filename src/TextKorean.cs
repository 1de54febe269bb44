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
		
		// Logs and stops if textMesh is missing. An empty text uses the English font.
		if ( textMesh == null ) { Debug.LogError("TextKorean.tk2dTextMesh is null"); return; }
		
		// OtherLetter also covers CJK and other scripts without case, not only Hangul.
		if( !string.IsNullOrEmpty( textMesh.text ) && char.GetUnicodeCategory( textMesh.text, 0 ) == UnicodeCategory.OtherLetter ) // 한글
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
