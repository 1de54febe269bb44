/*
 * Holds one gacha machine's visuals and swaps in the theme-specific icon and body-bottom sprites.
 * SetDynamicSprite maps the address to a theme index, grays the machine if the player lacks that
 * theme, and loads sprites named after the index. The zoom methods only show or hide the body.
 */
using UnityEngine;
using System;

[Serializable]
public class GachaMachineTemplate : MonoBehaviour
{
	[Serializable]
	public class DynamicSprite
	{
		public tk2dSprite icon;
		public tk2dSlicedSprite body_bottom;
	}

	public GachaMachineImageSet gachaMachineImageSet;
	public GameObject objBody;
	public DynamicSprite dynamicSprite = new DynamicSprite();

	/// <summary>
	/// 테마 어드레스가 변경됨에 따라 이미지를 교체해줌.
	/// </summary>
	/// <param name="__themeAddress">Theme address.</param>
	public void SetDynamicSprite(int __themeAddress)
	{
		int theme_idx = ReceivedData.inst.gameConfig.getThemeFromAddress(__themeAddress).theme_idx;
		
		// An owned theme does not call DoOriginalColor, so any colors set earlier are left as they
		// are.
		if(ReceivedData.inst.myData.getTheme(theme_idx) == null)
		{
			gachaMachineImageSet.DoGrayColor();
		}

		dynamicSprite.icon.SetSprite(AssetLoadManager.inst.loaderCommonUI.collectionData, 
		                             "gacha_icon_" + RetroUtil.GetTimeNumberToString(theme_idx));
		
		dynamicSprite.body_bottom.SetSprite(AssetLoadManager.inst.loaderCommonUI.collectionData, 
		                                    "gacha_body_bottom_" + RetroUtil.GetTimeNumberToString(theme_idx));
	}

	public void DoZoomOut()
	{
		objBody.SetActive(true);
	}

	public void DoZoomIn()
	{
		objBody.SetActive(false);
	}
}
