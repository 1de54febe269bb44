using UnityEngine;

/*************************************************************************************
 *  프로그램명 : Landmark
 *
 *  프로그램 설명 : 테마 스크롤을 구성하는 하나의 아이템.
 **************************************************************************************/
public class MusicTabItemTemplate : MonoBehaviour 
{
    /// <summary>
    /// Sprite whose alpha and scale the scroll controller changes to highlight the centred theme.
    /// </summary>
    public tk2dSprite themeIconSprite;

    /// <summary>
    /// Theme indices start at 1, and the icon name is built by appending the formatted index to
    /// "gacha_icon_".
    /// </summary>
    public void Init(int _themeIndex)
    {
        themeIconSprite.SetSprite(AssetLoadManager.inst.loaderCommonUI.collectionData, "gacha_icon_" + RetroUtil.GetTimeNumberToString(_themeIndex));
    }
    // Use this for initialization
	void Start () 
    {
	
	}
}
