/*
 * Builds and drives a horizontally scrolling theme picker. OnEnable makes one item per theme from
 * the prefab and lays the items out side by side. It then places the container at the current
 * theme and starts the auto-scroller. Each frame, Update reads taps, advances the auto-scroll and
 * restyles the items. UpdateItems does real work only while autoScroll.isSuccess is set, and it
 * clears that flag when it finishes. So one restyle follows each completed scroll or each
 * SetCurTheme call. DataManager.inst.themeAddress indexes both themeItemArray and iconSprites, and
 * tapping the selected mascot starts play through the lobby.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class ScrollCameraController : tk2dUIBaseDemoController
{
	public enum E_LoadProcess
	{
		LoadOfSelected,
		LoadOfAll
	}

	/// <summary>
	/// Tint for a theme thumbnail and play button when ReceivedData.getThemeOpenState() is false;
	/// set to mid gray in the constructor.
	/// </summary>
	private Color notOpenedColor;

	private Color openedColor;

	public bool isLock;

	public tk2dUILayout prefabItem;

	public tk2dSprite themeThumbSprite;

	private int themeItemNum;

	/// <summary>
	/// Filled by OnEnable with one layout per theme, at indices 0 to count-1. It has one extra slot
	/// that is never filled, so it stays null.
	/// </summary>
	public tk2dUILayout[] themeItemArray;

	/// <summary>
	/// Parallel to themeItemArray; UpdateItems skips null entries, which covers the trailing empty
	/// slot.
	/// </summary>
	public tk2dSprite[] iconSprites;

	public Text songNumberText;

	public AudioClip themeScrollSoundClip_touch;

	public AudioClip themeScrollSoundClip_slide;

	public tk2dSprite spriteBtnPlay;

	public tk2dSprite spriteBtnGacha;

	public tk2dUIScrollableArea scrollableArea;

	public GameObject content;

	public ScrollCameraController.E_LoadProcess e_LoadProcess;

	/// <summary>
	/// Checked by UpdateThumbnail in LoadOfAll mode; while false, every theme thumbnail is queued
	/// with AddThumbnail on each call.
	/// </summary>
	private bool isLoadedAllOfThumbnail;

	private Vector3 thumbnailScale = new Vector3(1.95f, 1.61f, 1f);

	private bool isSelected;

	/// <summary>
	/// World-space point of the last press or release, from Camera.main.ScreenToWorldPoint.
	/// </summary>
	private Vector3 touchPosition = Vector3.zero;

	private MusicStaticScrollController.ColliderTransform colliderTransform = new MusicStaticScrollController.ColliderTransform();

	public BoxCollider boxTopCollider;

	public Lobby lobby;

	/// <summary>
	/// World x at press, compared with _ClickUpX to tell a tap from a swipe.
	/// </summary>
	private float _ClickDownX;

	private float _ClickUpX;

	public AutoScroll autoScroll = new AutoScroll();

	public bool isContentPosInt = true;

	/// <summary>
	/// Highlight given to the current icon when a press lands inside the top collider's bounds.
	/// </summary>
	private Color yellowColor = new Color(1f, 0.984f, 0.5f);

	public ScrollCameraController()
	{
		this.notOpenedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		this.openedColor = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// Binds a theme index and name, then scans the notify list in order. The first entry whose seq
	/// equals __eventIdx enables the "new" or "event" marker and stops the scan, so at most one
	/// marker turns on per item.
	/// </summary>
	private void SetData(ThemeItemTemplate itemTemplate, int themeIdx, string themeName, int __eventIdx)
	{
		itemTemplate.themeIndex = themeIdx;
		itemTemplate.SetThemeName(themeName);
		itemTemplate.SetMascotColor(themeIdx);
		List<NotifyInfo> notifyInfos = ReceivedData.inst.gameConfig.notifyInfos;
		for (int i = 0; i < notifyInfos.Count; i++)
		{
			if (notifyInfos[i].notify_type == eNotifyType.NEW_THEME || notifyInfos[i].notify_type == eNotifyType.EVENT_THEME)
			{
				if (notifyInfos[i].notify_type == eNotifyType.NEW_THEME && notifyInfos[i].seq == __eventIdx)
				{
					itemTemplate.newMaker.gameObject.SetActive(true);
					break;
				}
				if (notifyInfos[i].notify_type == eNotifyType.EVENT_THEME && notifyInfos[i].seq == __eventIdx)
				{
					itemTemplate.eventMaker.gameObject.SetActive(true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Runs in a fixed order. The items are built first and SetCurTheme positions the container and
	/// sets isSuccess. InitColliderTransform captures the tap area before Update reads any clicks.
	/// Finally UpdateItems styles the current item.
	/// </summary>
	private void OnEnable()
	{
		this.themeItemNum = ReceivedData.inst.gameConfig.theme_data.Count;
		this.themeItemArray = new tk2dUILayout[this.themeItemNum + 1];
		this.iconSprites = new tk2dSprite[this.themeItemNum + 1];
		// Hides the template so only the instantiated copies show.
		base.DoSetActive(this.prefabItem.transform, false);
		float contentLength = 0f;
		// Each item is placed one prefab width after the previous one. With a width of 200 and
		// three themes, items sit at x = 0, 200 and 400, and ContentLength becomes 600.
		float itemWidth = this.prefabItem.GetMaxBounds().x - this.prefabItem.GetMinBounds().x;
		for (int i = 0; i < ReceivedData.inst.gameConfig.theme_data.Count; i++)
		{
			tk2dUILayout item = UnityEngine.Object.Instantiate(this.prefabItem) as tk2dUILayout;
			this.themeItemArray[i] = item;
			item.transform.parent = this.scrollableArea.contentContainer.transform;
			item.gameObject.name = "contents " + i;
			item.transform.localPosition = new Vector3(contentLength, 0f, 0f);
			base.DoSetActive(item.transform, true);
			ThemeItemTemplate _itemTemplate = item.GetComponent<ThemeItemTemplate>();
			int themeIdx = ReceivedData.inst.gameConfig.getThemeFromAddress(i).theme_idx;
			if (i < ReceivedData.inst.gameConfig.theme_data.Count)
			{
				string themeName = TextManager.GetText(ReceivedData.inst.gameConfig.theme_data[i].asset_name);
				this.SetData(_itemTemplate, themeIdx, themeName, ReceivedData.inst.gameConfig.theme_data[i].event_idx);
			}
			else
			{
				this.SetData(_itemTemplate, themeIdx, string.Empty, ReceivedData.inst.gameConfig.theme_data[i].event_idx);
			}
			this.iconSprites[i] = this.themeItemArray[i].GetComponent<ThemeItemTemplate>().iconSprite;
			_itemTemplate = null;
			contentLength += itemWidth;
		}
		this.scrollableArea.ContentLength = contentLength;
		// Runs after ContentLength is set, so the container position it sets applies to the full
		// item row.
		this.SetCurTheme();
		this.InitColliderTransform();
		this.autoScroll.Init(this.scrollableArea, this.themeScrollSoundClip_slide, false);
		this.autoScroll.UpdateAutoScroll();
		this.UpdateItems();
	}

	/// <summary>
	/// Moves the container's local x to the negative of themeAddress, keeping y and z. It then sets
	/// isSuccess so the following UpdateItems pass restyles the items.
	/// </summary>
	public void SetCurTheme()
	{
		this.scrollableArea.contentContainer.transform.localPosition = new Vector3(-DataManager.inst.themeAddress, this.scrollableArea.contentContainer.transform.localPosition.y, this.scrollableArea.contentContainer.transform.localPosition.z);
		this.autoScroll.isSuccess = true;
		this.UpdateItems();
	}

	private void Update()
	{
		this.CheckContentPosition();
		this.UpdateClick();
		this.autoScroll.UpdateAutoScroll();
		this.UpdateItems();
		this.UpdateContainerMove();
	}

	/// <summary>
	/// Flags whether the content's world x is a whole number. The int cast truncates, so x = 3.0
	/// gives true and x = 3.5 gives false.
	/// </summary>
	private void CheckContentPosition()
	{
		float posX = this.content.transform.position.x;
		int posXInt = (int)posX;
		if ((float)posXInt == posX)
		{
			this.isContentPosInt = true;
		}
		else
		{
			this.isContentPosInt = false;
		}
	}

	private void PlayTouchSound()
	{
		if (!ReceivedData.inst.isTutorialMode)
		{
			AudioSystem.inst.PlayEffect_Ex_PlayOneShot(0, this.themeScrollSoundClip_touch);
		}
	}

	/// <summary>
	/// While a left/right button scroll is active, feeds ContainerMove the container x truncated to
	/// int each frame. The direction flag and the last argument follow isRightPositioning.
	/// </summary>
	private void UpdateContainerMove()
	{
		if (!this.autoScroll.isClickedButton)
		{
			return;
		}
		if (this.autoScroll.isRightPositioning)
		{
			this.autoScroll.ContainerMove(true, (int)this.scrollableArea.contentContainer.transform.localPosition.x, -1);
		}
		else
		{
			this.autoScroll.ContainerMove(false, (int)this.scrollableArea.contentContainer.transform.localPosition.x, 0);
		}
	}

	/// <summary>
	/// Shows the selected theme's large thumbnail. The sprite's name is set to the image name, and
	/// a new sprite is fetched only when that name differs from the theme's image, so repeated
	/// calls for the same theme load nothing.
	/// </summary>
	private void UpdateThumbnail()
	{
		ThemeData themeFromIdx = ReceivedData.inst.gameConfig.getThemeFromIdx(DataManager.inst.themeIdx);
		if (themeFromIdx == null)
		{
			this.themeThumbSprite.gameObject.SetActive(false);
			UnityEngine.Debug.LogWarning("== null");
		}
		if (themeFromIdx != null && themeFromIdx.thumbnail_image != this.themeThumbSprite.name && this.e_LoadProcess == ScrollCameraController.E_LoadProcess.LoadOfSelected)
		{
			// LoadOfSelected path: loads one 320x320 thumbnail and tints it, and the play button,
			// by the theme's open state.
			tk2dSprite thumbnail = ThumbnailMgr.GetThumbnail(gpGlobalPath.__Dir__Thumbnail__Theme + themeFromIdx.thumbnail_image, 320, 320);
			Color color;
			if (!ReceivedData.getThemeOpenState())
			{
				color = this.notOpenedColor;
			}
			else
			{
				color = this.openedColor;
			}
			thumbnail.color = color;
			this.spriteBtnPlay.color = color;
			thumbnail.gameObject.transform.localScale = this.thumbnailScale;
			thumbnail.gameObject.layer = 11;
			// The new sprite takes over the old one's position and parent before the old object is
			// destroyed, so it appears in the same place.
			if (this.themeThumbSprite != null)
			{
				this.themeThumbSprite.gameObject.SetActive(false);
				thumbnail.transform.position = this.themeThumbSprite.transform.position;
				thumbnail.transform.parent = this.themeThumbSprite.transform.parent;
				UnityEngine.Object.Destroy(this.themeThumbSprite.gameObject);
			}
			this.themeThumbSprite = thumbnail;
			this.themeThumbSprite.gameObject.SetActive(true);
			this.themeThumbSprite.name = themeFromIdx.thumbnail_image;
		}
		// LoadOfAll path: takes the thumbnail from ThumbnailMgr's list. The previous sprite is
		// only hidden here, not destroyed.
		if (this.e_LoadProcess == ScrollCameraController.E_LoadProcess.LoadOfAll)
		{
			ThemeData[] array = new ThemeData[ReceivedData.inst.gameConfig.theme_data.Count];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = ReceivedData.inst.gameConfig.theme_data[i];
			}
			if (array != null && array.Length > 0 && !this.isLoadedAllOfThumbnail)
			{
				for (int j = 0; j < array.Length; j++)
				{
					ThumbnailMgr.AddThumbnail(gpGlobalPath.__Dir__Thumbnail__Theme + array[j].thumbnail_image);
				}
			}
			if (themeFromIdx != null && themeFromIdx.thumbnail_image != this.themeThumbSprite.name)
			{
				tk2dSprite thumbnailByList = ThumbnailMgr.GetThumbnailByList(themeFromIdx.thumbnail_image);
				thumbnailByList.gameObject.layer = 11;
				if (this.themeThumbSprite != null)
				{
					this.themeThumbSprite.gameObject.SetActive(false);
					thumbnailByList.transform.position = this.themeThumbSprite.transform.position;
				}
				this.themeThumbSprite = thumbnailByList;
				this.themeThumbSprite.gameObject.SetActive(true);
				this.themeThumbSprite.name = themeFromIdx.thumbnail_image;
			}
		}
	}

	/// <summary>
	/// Skips work unless a scroll or SetCurTheme has just set isSuccess and the current icon
	/// exists. The current item is shown at full alpha and scale 1, with its markers at (-112, 20)
	/// and its mascot animating. Every other item gets alpha 0.7 and scale 0.5, with the icon at
	/// (0, -42) and the markers at (-56, -32). Their bubble and play hint are hidden and their
	/// animation stopped.
	/// </summary>
	private void UpdateItems()
	{
		if (!this.autoScroll.isSuccess)
		{
			return;
		}
		if (this.iconSprites[DataManager.inst.themeAddress] == null)
		{
			return;
		}
		this.UpdateThumbnail();
		int themeAddress = DataManager.inst.themeAddress;
		tk2dSprite newMaker = this.themeItemArray[themeAddress].GetComponent<ThemeItemTemplate>().newMaker;
		tk2dSprite eventMaker = this.themeItemArray[themeAddress].GetComponent<ThemeItemTemplate>().eventMaker;
		Color color = this.iconSprites[themeAddress].color;
		color.a = 1f;
		this.iconSprites[themeAddress].color = color;
		this.iconSprites[themeAddress].transform.localPosition = new Vector3(0f, 0f, 0f);
		this.iconSprites[themeAddress].scale = new Vector3(1f, 1f, 1f);
		newMaker.color = color;
		newMaker.transform.localPosition = new Vector3(-112f, 20f, 0f);
		newMaker.scale = new Vector3(1f, 1f, 1f);
		eventMaker.color = color;
		eventMaker.transform.localPosition = new Vector3(-112f, 20f, 0f);
		eventMaker.scale = new Vector3(1f, 1f, 1f);
		this.themeItemArray[themeAddress].GetComponent<ThemeItemTemplate>().SetNewBubble();
		this.themeItemArray[themeAddress].GetComponent<ThemeItemTemplate>().mascotAnimation.Play();
		// Fills the song-count label from the localized "txtNewSongNumber" format with the current
		// theme's music count.
		int themeMusicNumber = ReceivedData.inst.gameConfig.GetThemeMusicNumber(DataManager.inst.themeIdx);
		string text = TextManager.GetText("txtNewSongNumber");
		text = string.Format(text, themeMusicNumber);
		this.songNumberText.text = text;
		for (int i = 0; i < this.themeItemNum + 1; i++)
		{
			if (i != themeAddress)
			{
				if (!(this.iconSprites[i] == null))
				{
					Color color2 = this.iconSprites[i].color;
					color2.a = 0.7f;
					this.iconSprites[i].color = color2;
					this.iconSprites[i].transform.localPosition = new Vector3(0f, -42f, 0f);
					this.iconSprites[i].scale = new Vector3(0.5f, 0.5f, 0.5f);
					newMaker = this.themeItemArray[i].GetComponent<ThemeItemTemplate>().newMaker;
					newMaker.color = color2;
					newMaker.transform.localPosition = new Vector3(-56f, -32f, 0f);
					newMaker.scale = new Vector3(0.5f, 0.5f, 0.5f);
					eventMaker = this.themeItemArray[i].GetComponent<ThemeItemTemplate>().eventMaker;
					eventMaker.color = color2;
					eventMaker.transform.localPosition = new Vector3(-56f, -32f, 0f);
					eventMaker.scale = new Vector3(0.5f, 0.5f, 0.5f);
					this.themeItemArray[i].GetComponent<ThemeItemTemplate>().newBubbleSprite.gameObject.SetActive(false);
					this.themeItemArray[i].GetComponent<ThemeItemTemplate>().mascotAnimation.Stop();
					this.themeItemArray[i].GetComponent<ThemeItemTemplate>().playNaviSprite.gameObject.SetActive(false);
				}
			}
		}
		// Clearing the flag limits the restyle to once per scroll or SetCurTheme call, even though
		// Update calls this method every frame.
		this.autoScroll.isSuccess = false;
	}

	/// <summary>
	/// Ignored once themeAddress reaches indexOfLastTheme - 1. Otherwise it starts a rightward
	/// auto-scroll, hides all play hints and recolors the next item's mascot by ownership.
	/// </summary>
	private void OnClickRight()
	{
		UnityEngine.Debug.Log("OnClickRight() called");
		if (DataManager.inst.themeAddress >= DataManager.inst.indexOfLastTheme - 1)
		{
			UnityEngine.Debug.Log("Return");
			return;
		}
		UnityEngine.Debug.LogWarning(DataManager.inst.themeAddress);
		UnityEngine.Debug.LogWarning(DataManager.inst.indexOfLastTheme);
		this.autoScroll.isClickedButton = true;
		this.autoScroll.isRightPositioning = true;
		for (int i = 0; i < this.themeItemNum; i++)
		{
			this.themeItemArray[i].GetComponent<ThemeItemTemplate>().playNaviSprite.gameObject.SetActive(false);
		}
		ThemeData themeFromAddress = ReceivedData.inst.gameConfig.getThemeFromAddress(DataManager.inst.themeAddress + 1);
		this.themeItemArray[DataManager.inst.themeAddress + 1].GetComponent<ThemeItemTemplate>().SetMascotColor(themeFromAddress.theme_idx);
	}

	/// <summary>
	/// Ignored at address 0. Otherwise it starts a leftward auto-scroll, nudges the container 0.01
	/// to the right and recolors the previous item's mascot.
	/// </summary>
	private void OnClickLeft()
	{
		UnityEngine.Debug.Log("OnClickLeft() called");
		if (DataManager.inst.themeAddress <= 0)
		{
			return;
		}
		this.autoScroll.isClickedButton = true;
		this.autoScroll.isRightPositioning = false;
		this.scrollableArea.contentContainer.transform.localPosition += new Vector3(0.01f, 0f, 0f);
		for (int i = 0; i < this.themeItemNum; i++)
		{
			this.themeItemArray[i].GetComponent<ThemeItemTemplate>().playNaviSprite.gameObject.SetActive(false);
		}
		ThemeData themeFromAddress = ReceivedData.inst.gameConfig.getThemeFromAddress(DataManager.inst.themeAddress - 1);
		this.themeItemArray[DataManager.inst.themeAddress - 1].GetComponent<ThemeItemTemplate>().SetMascotColor(themeFromAddress.theme_idx);
	}

	private void OnScroll()
	{
		for (int i = 0; i < this.themeItemNum; i++)
		{
			this.themeItemArray[i].GetComponent<ThemeItemTemplate>().playNaviSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Caches the top collider's world center and size once; IsTouchedCollider compares taps
	/// against this snapshot.
	/// </summary>
	private void InitColliderTransform()
	{
		this.colliderTransform.center = this.boxTopCollider.transform.position;
		this.colliderTransform.width = this.boxTopCollider.size.x;
		this.colliderTransform.height = this.boxTopCollider.size.y;
	}

	/// <summary>
	/// When the player account is new, swipe scrolling is turned off during the tutorial and on
	/// otherwise. Touch handling runs only while GlobalVar.enableToTouchThemeMascot is true.
	/// </summary>
	private void UpdateClick()
	{
		if (ReceivedData.inst.myData.bCreateNew)
		{
			if (ReceivedData.inst.isTutorialMode)
			{
				this.scrollableArea.allowSwipeScrolling = false;
			}
			else
			{
				this.scrollableArea.allowSwipeScrolling = true;
			}
		}
		if (!GlobalVar.enableToTouchThemeMascot)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			this.isSelected = false;
			this.themeItemArray[DataManager.inst.themeAddress].GetComponent<ThemeItemTemplate>().SetMascotColor(DataManager.inst.themeIdx);
			this.touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this._ClickDownX = this.touchPosition.x;
			UnityEngine.Debug.Log("mouse down = " + this.touchPosition);
			// A press inside the collider marks the gesture as selected and tints the current icon
			// yellow.
			if (this.IsTouchedCollider(this.touchPosition))
			{
				this.isSelected = true;
				this.iconSprites[DataManager.inst.themeAddress].color = this.yellowColor;
			}
		}
		else if (Input.GetMouseButtonUp(0) && !this.isSelected)
		{
			UnityEngine.Debug.Log("mouse up");
			this.themeItemArray[DataManager.inst.themeAddress].GetComponent<ThemeItemTemplate>().SetMascotColor(DataManager.inst.themeIdx);
		}
		else if (Input.GetMouseButtonUp(0) && this.isSelected)
		{
			this.touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this._ClickUpX = this.touchPosition.x;
			UnityEngine.Debug.Log("mouse up = " + this.touchPosition);
			// On release after a selected press, every mascot's color is reset by ownership, and
			// the lookup order follows getThemeFromAddress.
			for (int i = 0; i < ReceivedData.inst.gameConfig.theme_data.Count; i++)
			{
				ThemeData themeFromAddress = ReceivedData.inst.gameConfig.getThemeFromAddress(i);
				this.themeItemArray[i].GetComponent<ThemeItemTemplate>().SetMascotColor(themeFromAddress.theme_idx);
			}
			bool isTouched = this.IsTouchedCollider(this.touchPosition);
			// Counts as a tap only if the release is still inside the collider and within 50 units
			// of the press x. A press at 10 and release at 55 starts play; a release at 70 does
			// not.
			if (isTouched && this._ClickDownX + 50f >= this._ClickUpX && this._ClickDownX - 50f <= this._ClickUpX)
			{
				UnityEngine.Debug.Log("Start Game On UpdateClick()");
				base.Invoke("InvokeOnClickPlayButton", 0.2f);
			}
		}
	}

	/// <summary>
	/// Runs 0.2 s after a tap. It sets the icon gray if the player lacks the theme and white if
	/// they have it, then hands off to the lobby.
	/// </summary>
	private void InvokeOnClickPlayButton()
	{
		if (ReceivedData.inst.myData.getTheme(DataManager.inst.themeIdx) == null)
		{
			this.iconSprites[DataManager.inst.themeAddress].color = Color.gray;
		}
		else if (ReceivedData.inst.myData.getTheme(DataManager.inst.themeIdx) != null)
		{
			this.iconSprites[DataManager.inst.themeAddress].color = Color.white;
		}
		this.lobby.OnClickPlayButton();
	}

	/// <summary>
	/// Inclusive box test using center ± half extents. With center (0, 0) and widthHalf 100, x from
	/// -100 to 100 passes.
	/// </summary>
	private bool IsTouchedCollider(Vector3 touch)
	{
		return touch.x >= this.colliderTransform.center.x - this.colliderTransform.widthHalf && touch.x <= this.colliderTransform.center.x + this.colliderTransform.widthHalf && touch.y >= this.colliderTransform.center.y - this.colliderTransform.heightHalf && touch.y <= this.colliderTransform.center.y + this.colliderTransform.heightHalf;
	}
}
