/*
 * Holds the sprites and mascot parts of one theme entry in the scroller. It styles them from the
 * theme data: mascot image, ownership color and a "new" bubble for recent themes. PlayGame selects
 * the theme and switches to the game scene after the asset cache loads.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ThemeItemTemplate : MonoBehaviour
{
	public tk2dSprite iconSprite;

	public tk2dSprite newMaker;

	public tk2dSprite eventMaker;

	public tk2dSprite newBubbleSprite;

	public GameObject mascotObject;

	public Animation mascotAnimation;

	public tk2dSprite playNaviSprite;

	/// <summary>
	/// Set by ScrollCameraController.SetData before SetThemeName, which looks the theme up by this
	/// value.
	/// </summary>
	public int themeIndex = -1;

	public void SetThemeName(string __name)
	{
		ThemeData themeFromIdx = ReceivedData.inst.gameConfig.getThemeFromIdx(this.themeIndex);
		if (themeFromIdx != null)
		{
			this.SetMascot(themeFromIdx);
		}
		this.SetNewBubble();
	}

	/// <summary>
	/// Shows the bubble and grays the icon while the current time is no later than created_at plus
	/// three days; exactly three days still counts.
	/// </summary>
	public void SetNewBubble()
	{
		ThemeData themeFromIdx = ReceivedData.inst.gameConfig.getThemeFromIdx(this.themeIndex);
		if (themeFromIdx != null)
		{
			DateTime created_at = themeFromIdx.created_at;
			DateTime currentTime = ReceivedData.inst.myData.getCurrentTime();
			if (currentTime <= created_at.AddDays(3.0))
			{
				this.newBubbleSprite.gameObject.SetActive(true);
				this.iconSprite.color = Color.gray;
			}
		}
	}

	public void SetNameAndPlayNavi(int _themeIndex)
	{
		if (ReceivedData.inst.myData.getTheme(_themeIndex) == null)
		{
			this.playNaviSprite.gameObject.SetActive(false);
		}
		else if (ReceivedData.inst.myData.getTheme(_themeIndex) != null)
		{
			this.playNaviSprite.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Gray when the player has no entry for the theme, white when they do.
	/// </summary>
	public void SetMascotColor(int _themeIndex)
	{
		if (ReceivedData.inst.myData.getTheme(_themeIndex) == null)
		{
			this.iconSprite.color = Color.gray;
		}
		else if (ReceivedData.inst.myData.getTheme(_themeIndex) != null)
		{
			this.iconSprite.color = Color.white;
		}
	}

	/// <summary>
	/// Loads a 308x261 mascot image, parents it under mascotObject at a fixed offset, and makes it
	/// the icon sprite that later coloring uses.
	/// </summary>
	public void SetMascot(ThemeData themeData)
	{
		tk2dSprite thumbnail = ThumbnailMgr.GetThumbnail(gpGlobalPath.__Dir__Thumbnail__Mascot + themeData.mascot_image, 308, 261);
		thumbnail.gameObject.layer = 11;
		thumbnail.transform.parent = this.mascotObject.transform;
		thumbnail.transform.localPosition = new Vector3(4f, -40f, -4f);
		this.iconSprite = thumbnail;
	}

	/// <summary>
	/// Game runs as the LoadCache callback, so the scene change waits for the cache to load.
	/// </summary>
	public void PlayGame()
	{
		DataManager.inst.SetThemeIdxFromIdx(this.themeIndex);
		AssetLoadManager.inst.LoadCache(new AssetLoadManager.delegateLoadHandler(this.Game));
	}

	private void Game()
	{
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GAME);
	}

	public void HideInfomation()
	{
	}

	private void Update()
	{
		this.UpdateMascotAni();
	}

	private void UpdateMascotAni()
	{
	}
}
