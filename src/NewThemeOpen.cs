/*
 * Announces a newly opened theme. Init must be called with a theme index after the prefab is
 * loaded. It fills the name and song-count texts from localized templates, sets the title icon if
 * one is assigned, and attaches a mascot thumbnail under the theme icon holder. OK closes the
 * popup by removing its prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewThemeOpen : MonoBehaviour {
	public tk2dSprite titleIconSprite;
	public GameObject themeIcon;		// 테마 아이콘 이미지 UI
	public Text themeNameText;			// 테마 이름 텍스트
	public Text contentText;			// 테마 내용 문구

	private int themeAddress;
	private int themeIdx;

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	public void Init(int _themeIndex)
	{
		themeIdx = _themeIndex;

		// 테마명
		string themeNameString = TextManager.GetText("txtNewThemeContent0");
		// The theme's asset_name is itself a text key, so it is looked up before filling the {0}
		// placeholder of txtNewThemeContent0.
		ThemeData cacheData = ReceivedData.inst.gameConfig.getThemeFromIdx(themeIdx);
		string remThemeName = TextManager.GetText(cacheData.asset_name);
		themeNameString = string.Format(themeNameString, remThemeName);
		themeNameText.text = themeNameString;
		
		// 테마 곡 수
		string themeContentString = TextManager.GetText("txtNewThemeContent1");
		themeContentString = string.Format(themeContentString, ReceivedData.inst.gameConfig.GetThemeMusicNumber(themeIdx));
		contentText.text = themeContentString;

		// The title icon is optional. Its sprite name is "gacha_icon_" followed by the theme index
		// converted by RetroUtil.GetTimeNumberToString.
		if(titleIconSprite != null)
		{
			Debug.Log("titleIconSprite gacha_icon_" + RetroUtil.GetTimeNumberToString(themeIdx));
			titleIconSprite.SetSprite(AssetLoadManager.inst.loaderCommonUI.collectionData, "gacha_icon_"+RetroUtil.GetTimeNumberToString((int)themeIdx));
		}

		InitThumbnail();
	}

	void InitThumbnail()
	{
		ThemeData t_themeData = ReceivedData.inst.gameConfig.getThemeFromIdx(themeIdx);
		// The thumbnail is requested at 308 by 261. It is reparented under themeIcon with zero
		// local position and unit scale, so it sits centered on the holder, and it is named after
		// the mascot image.
		tk2dSprite sprite = ThumbnailMgr.GetThumbnail(gpGlobalPath.__Dir__Thumbnail__Mascot + t_themeData.mascot_image, 308, 261);
		sprite.gameObject.layer = 16;
		sprite.transform.parent = themeIcon.transform;
		sprite.transform.localPosition = new Vector3(0,0,0);
		sprite.transform.localScale = new Vector3(1, 1, 1);
		sprite.gameObject.name = t_themeData.mascot_image;
	}

	private void OnClickOK()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.NEW_THEME_OPEN);
	}
}
