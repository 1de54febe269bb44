/*
 * Runs a capsule-draw screen from a server purchase acknowledgement to a result view.
 * PlayGachaAnimation stores the drawn struct and item indices in the underscore fields and records
 * whether the slot already has an equipped item. It then either plays the coin, lever and capsule
 * coroutine or goes straight to ShowResultPopup. ShowResultPopup swaps the machine view for the
 * result view, draws the item sprites, records the item locally, fills the messages and plays
 * sounds, and it equips the item automatically when the slot was empty. Init must run first
 * because it caches anim_Ball, and isGachaPlaying and isShowGachaPopup gate input between these
 * steps.
 */
using GameDataEnum;
using System.Collections;
using TileTypes;
using UnityEngine;
using UnityEngine.UI;


public class GachaMachine : MonoBehaviour
{
	/// <summary>
	/// Clip names played on anim_Ball, the shake balls and the lever. PlayRollAnim also reads their
	/// lengths through GetClip to time its waits, so each name must match a clip on the component
	/// that plays it.
	/// </summary>
	private const string Gacha_Ball_Roll = "Gacha_Ball_Roll_anim";
	private const string Gacha_Ball_SizeUp = "Gacha_Ball_SizeUp_anim";
	private const string Gacha_Ball_Shake = "Gacha_Ball_Shake_anim";
	private const string Gacha_Lever_Roll = "Gacha_Lever_Roll_anim";


	#region 커스텀 함수
	/// <summary>
	/// Invoked with no arguments in ShowGachaPopup when it returns from the result view to the
	/// machine, so it must be assigned before that branch can run.
	/// </summary>
	public AlertPopup.delegateOnOkButton cancelHandler;
	//------------------------------------------------------------------
	#endregion

	#region 다이나믹 사운드 캐싱
	[System.Serializable]
	public class DynamicSprite
	{
		public tk2dSprite icon;
		public tk2dSlicedSprite body_bottom;
		public tk2dSlicedSprite selectedThemeBoxs;
		public Text txtThemeName;

		/// <summary>
		/// Looks the theme up by DataManager.inst.themeAddress, so the label matches the selected
		/// theme only after SetThemeIdxFromAddress has run, as it does at the top of
		/// SetDynamicSprite.
		/// </summary>
		public void SetThemeNameBox()
		{
			string themeName = TextManager.GetText(ReceivedData.inst.gameConfig.theme_data[DataManager.inst.themeAddress].asset_name);
			txtThemeName.text = themeName;
		}

		public void HideThemeBox()
		{
			selectedThemeBoxs.gameObject.SetActive(false);
		}

		public void ShowThemeBox()
		{
			selectedThemeBoxs.gameObject.SetActive(true);
		}
	}

	[System.Serializable]
	public class CostViewObjects
	{
		public tk2dSprite costType;
		public Text costValue;

		public string strTypeRuby { get { return RetroUtil.inst.GetSpriteNameFromPurchaseType(eGameMoneyType.RUBY); } }
		public string strTypeCoin { get { return RetroUtil.inst.GetSpriteNameFromPurchaseType(eGameMoneyType.GOLD); } }
		public string strTypeGacha { get { return RetroUtil.inst.GetSpriteNameFromPurchaseType(eGameMoneyType.GACHA_COUPON); } }

		public void Show()
		{
			costType.gameObject.SetActive(true);
			costValue.gameObject.SetActive(true);
			SetObjects();
		}

		public void Hide()
		{
			costType.gameObject.SetActive(false);
			costValue.gameObject.SetActive(false);
		}

		/// <summary>
		/// A coupon wins over the theme price: any positive coupon amount shows the coupon icon and
		/// the count formatted through txtCommonItemCount. Otherwise the theme's gacha_type picks
		/// the icon and gacha_value is shown through the comma formatter. Only RUBY and GOLD set a
		/// sprite, so any other type keeps whatever sprite was already there.
		/// </summary>
		public void SetObjects()
		{
			if (GameItemManager.inst.gachaCoupon.amount > 0)
			{
				costType.SetSprite(strTypeGacha);
				costValue.text = string.Format(TextManager.GetText("txtCommonItemCount"), GameItemManager.inst.gachaCoupon.amount.ToString());
			}
			else
			{
				ThemeData themeData = ReceivedData.inst.gameConfig.getTheme();
				switch (themeData.gacha_type)
				{
					case eGameMoneyType.RUBY: { costType.SetSprite(strTypeRuby); } break;
					case eGameMoneyType.GOLD: { costType.SetSprite(strTypeCoin); } break;
				}
				costValue.text = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(themeData.gacha_value);
			}
		}
	}

	[System.Serializable]
	public class ResultCommentSet
	{
		/// <summary>
		/// Read by index 0, 1 and 2. ResultSoundAndText writes entries 0 and 2 and
		/// ItemChangeProcess writes all three, so the array needs at least three entries.
		/// </summary>
		public Text[] txtMesh;
	}
	//------------------------------------------------------------------
	#endregion

	#region 인스펙터 변수
	public GachaMachineImageSet gachaMachineImageSet;
	public GachaLineBanner lineBar;
	public Gacha_TopBox topBox;

	public Animation anim;
	public AudioClip selectSound;
	//------------------------------------------------------------------
	#endregion

	#region 일반 변수
	private bool[] isPopupShownBefore = new bool[2];

	public DynamicSprite dynamicSprite = new DynamicSprite();
	public CostViewObjects costView = new CostViewObjects();

	public FlashBangManager flashBangManager;
	public AudioSource adsGacha_InsertCoin_Result;	//기기에 동전을 넣거나 결과 메시지 음성
	public AudioSource adsGacha_Roll;				//기기에서 캡슐 전달용 사운드

	public AudioClip
		clipInsertCoin,
		clipRollingAndFallingCapsule,
		clipGetHoldOn,
		clipGetNewest;

	public GameObject
		obj_gachaSet,
		obj_gachaScrollSet;

	public GameObject
		obj_Ball;
	Animation
		anim_Ball;
	public Animation[] animShakeBalls;
	public Animation animRollLever;
	public Animation animLeverCoin;

	//애니메이션이 끝에서 ShowGachaPopup()을 불러왔기 때문에, 의도하지 않고 불러오는 상황이 생겨서 ShowGachaPopup()을 막기 위한 용도.
	public bool isShowGachaPopup = true;

	/// <summary>
	/// Set in PlayGachaAnimation and cleared in ShowResultPopup. While it is true, Update ignores
	/// Escape and ShowGachaPopup does nothing.
	/// </summary>
	public bool isGachaPlaying;

	//애니메이션이 끝난 직후에, 이미지와 메시지를 출력시키기 위해서 임시로 저장해 두었던 변수.
	private int
		_structIdx = default(int),
		_itemIdx = default(int);
	/// <summary>
	/// Null when the packet carries struct_idx 0. CreateNewItem and ItemChangeProcess dereference
	/// it, so they rely on a nonzero struct having been drawn.
	/// </summary>
	private StructData _structData;
	private L_StructInfo
		_itemInfo_Newest,
		_itemInfo_Exist;
	private MyStruct _myItem;

	//뽑기 결과 화면
	public GameObject obj_resultSet;
	public tk2dSprite
		imgResultItemImage_ExistItem;
	public tk2dSprite
		imgResultItemImage_NewItem;
	public Text
		txtResultItemName_Exist,
		txtResultItemName_Newest;
	public VisitorCount
		visitorExist,
		visitorNewest;

	public tk2dSprite imgHome_Back;
	public Text
		txtHome,
		txtBack;

	/// <summary>
	/// Target width and height passed to ImageResizing.Init: 120 for plain sprites and 100 for
	/// tiled ones.
	/// </summary>
	private float
		fixedImageSizeNone = 120f,
		fixedImageSizeTiled = 100f;

	public ResultCommentSet resultCommentSet;

	/// <summary>
	/// Chosen in ResultStructImage and read in ResultSoundAndText. None matches no case there, so
	/// the upper text entries stay null and no result sound plays.
	/// </summary>
	public enum E_GachaResult
	{
		None = -1,
		IsNewest = 0,
		CanChange,
		ShitSame,
	}
	private E_GachaResult eGachaResult = E_GachaResult.None;

	/// <summary>
	/// Set in PlayGachaAnimation only when the slot has an equipped item.
	/// </summary>
	private bool _isSameEquipmentItem;
	/// <summary>
	/// When this is false, ResultSoundAndText equips the drawn item into the slot and sends the
	/// change.
	/// </summary>
	private bool _isEquipmentedItemInSlot;
	//------------------------------------------------------------------
	#endregion


	/// <summary>
	/// 서버로부터 뽑기 결과 메세지가 도착했을 때 플레이시키는 함수.
	/// </summary>
	/// <param name="packet">Packet.</param>
	public bool PlayGachaAnimation(G2C_RequestPurchaseGachaAck packet, bool playAnimation = true)
	{
		// With struct_idx 0 the data references are cleared, but _itemInfo_Exist and both
		// equipment flags are not reset here and keep the values from the previous draw.
		_structIdx = packet.struct_idx;
		_itemIdx = packet.item_idx;

		if (_structIdx != 0)
		{
			_structData = ReceivedData.getStructData(_structIdx);
			_itemInfo_Newest = ReceivedData.getStructInfo(_structIdx, _itemIdx);
			// Looks up the item currently equipped in the drawn struct's slot. SetVisitorCount and
			// the CanChange text read it to show the item being replaced.
			_itemInfo_Exist = ReceivedData.getStructInfo(_structIdx, GetCurrentEquipmentItemIdx(_structData.slot_number));
			_myItem = ReceivedData.getMyStruct(_structIdx);

			if (CheckCurrentEquipmentState(_structData.slot_number))
			{
				Debug.Log("아이템을 이미 장착 중 입니다.");
				_isEquipmentedItemInSlot = true;
				Debug.LogWarning(string.Concat(
					"장착중인 아이템 Idx: ", GetCurrentEquipmentItemIdx(_structData.slot_number),
					"\n새 아이템 Idx: ", _structIdx
				));

				if (GetCurrentEquipmentItemIdx(_structData.slot_number) == _itemIdx)
				{
					Debug.Log("새로 획득한 아이템이 현재 장착중인 아이템과 같습니다.");
					_isSameEquipmentItem = true;
				}
				else
				{
					_isSameEquipmentItem = false;
					Debug.Log("새로 획득한 아이템은 현재 장착중인 아이템이 아닙니다.");
				}
			}
			else
			{
				_isEquipmentedItemInSlot = false;
				Debug.Log("슬롯에 장착된 아이템이 없습니다.");
			}
		}
		else
		{
			_structData = null;
			_itemInfo_Newest = null;
			_myItem = null;
			eGachaResult = E_GachaResult.None;
		}

		// Set before the machine is shown so that input stays blocked until ShowResultPopup clears
		// it, whichever branch runs below.
		isGachaPlaying = true;

		// The machine is shown even when the animation is skipped, and ShowResultPopup then hides
		// it again straight away.
		ShowMachine(true);

		if (playAnimation)
		{
			//캡슐이 튀어나올 때 플레이시키는 애니메이션(마무리 전 단계)
			LoadAtlasAndPlayAnimation();
		}
		else
		{
			ShowResultPopup();
		}

		return true;
	}

	/// <summary>
	/// 현재 장착중인 아이템인지 확인하는 함수.
	/// </summary>
	/// <returns><c>true</c>, if current equipment state was checked, <c>false</c> otherwise.</returns>
	/// <param name="slotNum">Slot number.</param>
	private bool CheckCurrentEquipmentState(int slotNum)
	{
		return ReceivedData.inst.myData.getEquipmentStateCheck(slotNum);
	}

	private int GetCurrentEquipmentItemIdx(int slotNum)
	{
		return ReceivedData.inst.myData.getEquipmentedItemIDX(slotNum);
	}

	/// <summary>
	/// 캡슐이 튀어나올 때 플레이시키는 애니메이션(마무리 전 단계)
	/// </summary>
	private void LoadAtlasAndPlayAnimation()
	{
		// PlayRollAnimation is passed as the load callback, so the coroutine starts only once the
		// asset cache has finished loading.
		AssetLoadManager.inst.LoadCache(PlayRollAnimation);
	}

	private void PlayRollAnimation()
	{
		StartCoroutine(PlayRollAnim());
	}

	private IEnumerator PlayRollAnim()
	{
		// Fetched before the fade so that the same sprite's alpha can be stepped down and then
		// restored at the end.
		var ball = anim_Ball.gameObject.GetComponent<tk2dSprite>();

		costView.Hide();
		animLeverCoin.Play("Gacha_LeverCoin_Drop");
		animRollLever.Play("stop");

		// The coin drop plays in full before any sound or ball motion starts.
		yield return new WaitForSeconds(animLeverCoin.GetClip("Gacha_LeverCoin_Drop").length);

		// Each source is stopped before its clip is swapped, so a sound left over from an earlier
		// draw does not keep playing.
		adsGacha_InsertCoin_Result.Stop();
		adsGacha_InsertCoin_Result.clip = clipInsertCoin;
		adsGacha_InsertCoin_Result.Play();

		adsGacha_Roll.Stop();
		adsGacha_Roll.clip = clipRollingAndFallingCapsule;
		adsGacha_Roll.Play();

		animLeverCoin.Play("Gacha_LeverCoin_Roll");

		anim_Ball.Stop();
		anim_Ball.Play(Gacha_Ball_Roll);

		PlayShakeAnimation();

		// The ball rolls and the other balls shake together for the length of the roll clip.
		yield return new WaitForSeconds(anim_Ball.GetClip(Gacha_Ball_Roll).length);

		anim_Ball.Stop();
		anim_Ball.Play(Gacha_Ball_SizeUp);

		// The size-up clip is split into four equal waits, and the ball's alpha drops from 1 to
		// 0.75, 0.5 and 0.25 between them. For a 2 second clip that is four 0.5 second steps.
		yield return new WaitForSeconds(anim_Ball.GetClip(Gacha_Ball_SizeUp).length * 0.25f);

		ball.color = new Color(1.0f, 1.0f, 1.0f, 0.75f);

		yield return new WaitForSeconds(anim_Ball.GetClip(Gacha_Ball_SizeUp).length * 0.25f);

		ball.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

		yield return new WaitForSeconds(anim_Ball.GetClip(Gacha_Ball_SizeUp).length * 0.25f);

		ball.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);

		yield return new WaitForSeconds(anim_Ball.GetClip(Gacha_Ball_SizeUp).length * 0.25f);

		flashBangManager.PlayBang();
		// Alpha is reset to opaque under the flash so that the ball starts fully visible on the
		// next draw.
		ball.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		ShowResultPopup();
	}

	public void PlayShakeAnimation()
	{
		for (int i = 0; i < animShakeBalls.Length; i++)
		{
			animShakeBalls[i].Stop();
			animShakeBalls[i].Play(Gacha_Ball_Shake);
		}
		animRollLever.Play(Gacha_Lever_Roll);
	}

	private void ShowResultPopup()
	{
		// Marks the result view as current, so the next ShowGachaPopup returns to the machine
		// instead of leaving for the lobby.
		isShowGachaPopup = false;

		ShowMachine(false);
		// Must run before ResultSoundAndText, because it sets eGachaResult and draws the items
		// whose positions the name labels follow.
		ResultStructImage();
		ResultSoundAndText();
		isGachaPlaying = false;

		Indicator.inst.Hide();
	}

	/// <summary>
	/// 뽑기 버튼을 눌러 팝업을 생성하는 함수
	/// </summary>
	public void ShowGachaPopup()
	{
		// Does nothing in tutorial mode or while a draw is running. From the machine view it
		// clears drawn objects and loads the lobby. From the result view it runs cancelHandler,
		// shows the machine, resets the ball animation and lever rotation, and removes the drawn
		// result items.
		if (ReceivedData.inst.isTutorialMode == true)
		{
			return;
		}

		if (isGachaPlaying == true)
		{
			return;
		}
		else
		{
			if (isShowGachaPopup == true)
			{
				isShowGachaPopup = false;
				DrawManager.inst.removeAllObject();
				DispacherAnimation.inst.DoDeactive();

				MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);
			}
			else
			{
				cancelHandler();

				isShowGachaPopup = true;

				ShowMachine(true);

				anim_Ball.Play("Gacha_Ball_Init_anim");
				animRollLever.gameObject.transform.localRotation = new Quaternion();


				//다른 이미지가 출력되고 있는 화면에서 팝업했을 때를 대비.
				DrawManager.inst.removeAllObject();
				DispacherAnimation.inst.DoDeactive();
			}
		}
	}

	/// <summary>
	/// Selects a theme by address and redraws the machine for it. The machine is grayed when
	/// getTheme returns null for that theme index. The method also refreshes the cost, swaps the
	/// icon and bottom body sprites, plays the select sound, sets the theme name and restarts the
	/// machine animation from the beginning.
	/// </summary>
	public void SetDynamicSprite(int __themeAddress)
	{
		DataManager.inst.SetThemeIdxFromAddress(__themeAddress);
		int themeIdx = ReceivedData.inst.gameConfig.getThemeFromAddress(__themeAddress).theme_idx;

		if (ReceivedData.inst.myData.getTheme(themeIdx) == null)
		{
			gachaMachineImageSet.DoGrayColor();
		}
		else
		{
			gachaMachineImageSet.DoOriginalColor();
		}

		costView.SetObjects();

		// Sprite names are a fixed prefix plus RetroUtil.GetTimeNumberToString(themeIdx), so the
		// common UI collection needs one icon and one body sprite for each theme number.
		dynamicSprite.icon.SetSprite(AssetLoadManager.inst.loaderCommonUI.collectionData, "gacha_icon_" + RetroUtil.GetTimeNumberToString(themeIdx));
		dynamicSprite.body_bottom.SetSprite(AssetLoadManager.inst.loaderCommonUI.collectionData, "gacha_body_bottom_" + RetroUtil.GetTimeNumberToString(themeIdx));

		AudioSystem.inst.PlayEffect_Ex_PlayOneShot(1, selectSound);

		dynamicSprite.SetThemeNameBox();

		anim.Stop();
		anim.Play();
	}

	/// <summary>
	/// Shows the test button only in gacha test mode, clears tutorial actions and copies the common
	/// volume onto both audio sources. It also hooks the line banner button to the item change
	/// path, caches anim_Ball for the coroutine and for ShowGachaPopup, refreshes the cost and
	/// resets the popup flags.
	/// </summary>
	public void Init()
	{
		if (GlobalVar.gachaResult_TestMode == true)
		{
			objTestButton.SetActive(true);
		}
		else
		{
			objTestButton.SetActive(false);
		}

		if(ReceivedData.inst.isTutorialMode == true)
		{
			TTD_Tutorial.inst.ClearAction();
		}

		adsGacha_InsertCoin_Result.volume = AudioSystem.inst.volumeCommon;
		adsGacha_Roll.volume = AudioSystem.inst.volumeCommon;

		lineBar.SetHandler(OnClickedChangeItemButton);

		anim_Ball = obj_Ball.GetComponent<Animation>();

		costView.SetObjects();

		for (int i = 0; i < isPopupShownBefore.Length; i++)
		{
			isPopupShownBefore[i] = false;
		}
	}

	/// <summary>
	/// Escape is ignored while a draw plays, in tutorial mode or while either indicator is playing.
	/// When the machine is shown, Escape switches to the result view; otherwise it loads the lobby.
	/// </summary>
	private void Update()
	{
		if (isGachaPlaying == true)
		{
			return;
		}

		if(ReceivedData.inst.isTutorialMode == true)
		{
			return;
		}

		if (Indicator.inst.getPlayState || IndicatorInfinite.inst.getPlayState)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (this._isShow == true)
			{
				ShowMachine(false);
			}
			else
			{
				MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);
			}
		}
	}

	private bool _isShow;
	/// <summary>
	/// Switches between two views. Showing the machine activates the gacha sets, hides the result
	/// set, shows the theme box and cost, uses the home icon and sets nextPage to LOBBY. Showing
	/// the result does the reverse, uses the back icon and sets nextPage to GACHA.
	/// </summary>
	private void ShowMachine(bool isShow)
	{
		this._isShow = isShow;
		if (this._isShow)
		{
			GlobalVar.nextPage = MainSystemManager.PREFAB_INDEX.LOBBY;
			obj_gachaScrollSet.SetActive(true);
			obj_gachaSet.SetActive(true);
			obj_resultSet.SetActive(false);
			// 자동으로 업데이트 되는 이미지에 관한 것들.
			dynamicSprite.ShowThemeBox();

			costView.Show();

			imgHome_Back.SetSprite("btn_home_icon");
			txtHome.gameObject.SetActive(true);
			txtBack.gameObject.SetActive(false);
		}
		else
		{
			imgHome_Back.SetSprite("btn_back_icon");
			txtHome.gameObject.SetActive(false);
			txtBack.gameObject.SetActive(true);

			GlobalVar.nextPage = MainSystemManager.PREFAB_INDEX.GACHA;
			obj_gachaScrollSet.SetActive(false);
			obj_gachaSet.SetActive(false);
			obj_resultSet.SetActive(true);

			dynamicSprite.HideThemeBox();
			costView.Hide();
		}
	}

	/// <summary>
	/// 뽑힌 아이템의 이미지와 이름 출력.
	/// </summary>
	private void ResultStructImage()
	{
		// The existing item placeholder is hidden and the new item placeholder is moved back to x
		// = 0. This resets any layout left by a previous CanChange result before a case is chosen.
		imgResultItemImage_ExistItem.gameObject.SetActive(false);
		imgResultItemImage_NewItem.transform.position = new Vector3(0.0f, imgResultItemImage_NewItem.transform.position.y, imgResultItemImage_NewItem.transform.position.z);

		// A zero struct index stops here, which also skips CreateNewItem and DoPlayGame.
		if (_structIdx == 0)
		{
			Debug.LogError("_structIdx is 0");
			return;
		}

		// This is the item equipped for the struct, not _myItem. Comparing its item_idx with the
		// drawn item selects the case below.
		MyStruct myItem = ReceivedData.inst.myData.getMyEquipmentItem(_structIdx);

		// 튜토리얼일 경우
		if (ReceivedData.inst.isTutorialMode == true)
		{
			topBox.SetTopBox(E_GachaResultType.Newest);
			lineBar.SetLineBanner(E_GachaResultType.Newest);
			eGachaResult = E_GachaResult.IsNewest;

			Vec3 drawCloneItemPosition = new Vec3();
			drawCloneItemPosition.SetXYZ(imgResultItemImage_NewItem.transform.position);
			// Items are drawn 90 units above their placeholder sprite, and the same offset is used
			// in DrawExistItem and ItemChangeProcess.
			drawCloneItemPosition.y += 90.0f;
			GameObject obj = null;
			obj = DrawManager.inst.DrawItemToSprite(transform, _structIdx, _itemIdx, drawCloneItemPosition);
			txtResultItemName_Newest.transform.position = new Vector3(obj.transform.position.x, txtResultItemName_Newest.transform.position.y, txtResultItemName_Newest.transform.position.z);

			// Resizing comes after the name label has been aligned to the object's x, and that x
			// stays the same because the resize step only moves the object vertically.
			SetObjectAnchorAndReSizing(ref obj);
			SetVisitorCount(obj);
		}

		// 갖고 있는 아이템이고, 보유중인 아이템과 뽑은 아이템이 같을 경우
		else if (myItem != null && myItem.item_idx == _itemIdx)
		{
			// Sends a tracking event whose theme label is the theme index followed by the theme
			// name in parentheses, for example 3(name).
			NativeCall_TapJoy.Instance.trackEventGacha(
				DataManager.inst.themeIdx + "(" + DataManager.inst.getThemeName() + ")",
				"데코중복",
				DataManager.inst.themeIdx + "(" + DataManager.inst.getThemeName() + ")");

			topBox.SetTopBox(E_GachaResultType.Same);
			lineBar.SetLineBanner(E_GachaResultType.Same);
			eGachaResult = E_GachaResult.ShitSame;

			Vec3 drawCloneItemPosition = new Vec3();
			drawCloneItemPosition.SetXYZ(imgResultItemImage_NewItem.transform.position);
			drawCloneItemPosition.y += 90.0f;
			GameObject obj = null;
			obj = DrawManager.inst.DrawItemToSprite(transform, _structIdx, _itemIdx, drawCloneItemPosition);
			txtResultItemName_Newest.transform.position = new Vector3(obj.transform.position.x, txtResultItemName_Newest.transform.position.y, txtResultItemName_Newest.transform.position.z);

			SetObjectAnchorAndReSizing(ref obj);
			SetVisitorCount(obj);
		}

		// 갖고 있지 않은 아이템일 경우
		else if (myItem == null)
		{
			NativeCall_TapJoy.Instance.trackEventGacha(
				DataManager.inst.themeIdx + "(" + DataManager.inst.getThemeName() + ")", 
				"신규데코", 
				DataManager.inst.themeIdx + "(" + DataManager.inst.getThemeName() + ")");
			
			topBox.SetTopBox(E_GachaResultType.Newest);
			lineBar.SetLineBanner(E_GachaResultType.Newest);
			eGachaResult = E_GachaResult.IsNewest;

			Vec3 drawCloneItemPosition = new Vec3();
			drawCloneItemPosition.SetXYZ(imgResultItemImage_NewItem.transform.position);
			drawCloneItemPosition.y += 90.0f;
			GameObject obj = null;
			obj = DrawManager.inst.DrawItemToSprite(transform, _structIdx, _itemIdx, drawCloneItemPosition);
			txtResultItemName_Newest.transform.position = new Vector3(obj.transform.position.x, txtResultItemName_Newest.transform.position.y, txtResultItemName_Newest.transform.position.z);

			SetObjectAnchorAndReSizing(ref obj);
			SetVisitorCount(obj);
		}

		// 갖고 있는 아이템과 뽑은 아이템이 다른 경우
		else if (myItem != null)
		{
			NativeCall_TapJoy.Instance.trackEventGacha(
				DataManager.inst.themeIdx + "(" + DataManager.inst.getThemeName() + ")",
				"위치중복",
				DataManager.inst.themeIdx + "(" + DataManager.inst.getThemeName() + ")");

			topBox.SetTopBox(E_GachaResultType.CanChange);
			lineBar.SetLineBanner(E_GachaResultType.CanChange);
			eGachaResult = E_GachaResult.CanChange;

			Vector3 tempPosition = imgResultItemImage_ExistItem.transform.position;
			// The new item goes to the mirror image of the existing placeholder's x. An existing
			// placeholder at x = -150 puts the new item at x = 150, so the two sit side by side.
			tempPosition.x = -tempPosition.x;
			Vec3 drawCloneItemPosition = new Vec3();
			drawCloneItemPosition.SetXYZ(tempPosition);
			drawCloneItemPosition.y += 90.0f;
			GameObject obj = null;
			obj = DrawManager.inst.DrawItemToSprite(transform, _structIdx, _itemIdx, drawCloneItemPosition);
			txtResultItemName_Newest.transform.position = new Vector3(obj.transform.position.x, txtResultItemName_Newest.transform.position.y, txtResultItemName_Newest.transform.position.z);

			SetObjectAnchorAndReSizing(ref obj);
			SetVisitorCount(obj);

			// The new item placeholder is moved to follow the drawn object, which replaces the x =
			// 0 reset made at the top of the method.
			imgResultItemImage_NewItem.transform.position = new Vector3(obj.transform.position.x, imgResultItemImage_NewItem.transform.position.y, imgResultItemImage_NewItem.transform.position.z);

			// Runs after SetVisitorCount for the new item, because that call hides the existing
			// item's visitor widgets and this path shows them again.
			DrawExistItem();
		}

		// Records the drawn item only after the result images have been classified and drawn, so
		// the ownership checks above still see the state from before this draw.
		CreateNewItem();

		DispacherAnimation.inst.DoPlayGame();
	}

	private void DrawExistItem()
	{
		imgResultItemImage_ExistItem.gameObject.SetActive(true);

		Vec3 drawCloneItemPosition = new Vec3();
		drawCloneItemPosition.SetXYZ(imgResultItemImage_ExistItem.transform.position);
		drawCloneItemPosition.y += 90.0f;
		GameObject obj = null;
		// Looks the equipped item up again. This path is reached only from the CanChange branch,
		// where getMyEquipmentItem returned a non-null item.
		obj = DrawManager.inst.DrawItemToSprite(transform, _structIdx, ReceivedData.inst.myData.getMyEquipmentItem(_structIdx).item_idx, drawCloneItemPosition);

		SetObjectAnchorAndReSizing(ref obj);
		SetVisitorCount(obj, true);
	}

	/// <summary>
	/// Tutorial mode only sends the tutorial tracking event. Otherwise a level 1 MyStruct for this
	/// struct, item and current theme is added to myStructs when the player does not already have
	/// that pair, so a repeated draw adds nothing.
	/// </summary>
	private void CreateNewItem()
	{
		if(ReceivedData.inst.isTutorialMode == true)
		{
			Debug.LogWarning("튜토리얼 입니다.");
			NativeCall_TapJoy.Instance.trackEventTutorialDeco();
			return;
		}

		if (ReceivedData.inst.myData.getMyStruct(_structIdx, _itemIdx) == null)
		{
			Debug.LogWarning("item을 갖고 있지 않아 추가합니다.");
			//새 배치 정보 생성.
			_myItem = new MyStruct();
			_myItem.level = 1;
			_myItem.struct_idx = _structData.struct_idx;
			_myItem.item_idx = _itemIdx;
			_myItem.themeIdx = DataManager.inst.themeIdx;
			ReceivedData.inst.myData.myStructs.Add(_myItem);
		}
		else
		{
			Debug.LogWarning("이미 갖고 있는 아이템.");
		}
	}

	/// <summary>
	/// 방문객수를 담당하는 클래스
	/// </summary>
	[System.Serializable]
	public class VisitorCount
	{
		public tk2dSprite sprite;
		public Text txtMesh;
		public Text txtVisitorGettingGold;
	}

	/// <summary>
	/// 방문객수를 세팅해주는 함수
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="isExistItem"></param>
	private void SetVisitorCount(GameObject obj, bool isExistItem = false)
	{
		// isExistItem picks the existing item's widgets and _itemInfo_Exist; otherwise the newest
		// item's widgets and _itemInfo_Newest are used. The existing item's sprite and count are
		// shown only on the existing item call and hidden on the other one. The grade selects the
		// visitor image, and the count is shown as x plus the number, for example x3.
		VisitorCount visitorCount = null;
		int visitorCountValue = 0;
		int gradeValue = 0;

		if(isExistItem == true)
		{
			visitorCount = visitorExist;
			visitorCountValue = _itemInfo_Exist.visitor_count;
			gradeValue = _itemInfo_Exist.grade;
			visitorExist.sprite.gameObject.SetActive(true);
			visitorExist.txtMesh.gameObject.SetActive(true);
		}
		else
		{
			visitorCount = visitorNewest;
			visitorCountValue = _itemInfo_Newest.visitor_count;
			gradeValue = _itemInfo_Newest.grade;
			visitorExist.sprite.gameObject.SetActive(false);
			visitorExist.txtMesh.gameObject.SetActive(false);
		}

		VisitorData visitorData = ReceivedData.inst.gameConfig.getVisitor(gradeValue);
		string spriteName = visitorData.image_asset;

		visitorCount.sprite.SetSprite(AssetLoadManager.inst.loaderVisitor.collectionData_Visitors, spriteName);
		visitorCount.sprite.transform.localPosition = new UnityEngine.Vector3(-28.0f, 28.0f, visitorCount.sprite.transform.localPosition.z);

		// The count label is offset from the icon in local space and takes its z from the icon, so
		// both render at the same depth.
		visitorCount.txtMesh.text = "x" + visitorCountValue.ToString();
		visitorCount.txtMesh.transform.localPosition = new UnityEngine.Vector3(16.0f, 48.0f, visitorCount.sprite.transform.localPosition.z);


		VisitorData visitorSpawnData = ReceivedData.inst.gameConfig.getVisitors(gradeValue);
		float staySec = visitorSpawnData.gold_delay;
		// Gold per stay is gold_value times the visitor count. For example, gold_value 10 with 3
		// visitors gives 30, which is formatted into the guide text together with gold_delay
		// seconds.
		float getGold_d = visitorSpawnData.gold_value * visitorCountValue;
		string strVisitorGettingGoldGuide = TextManager.GetText("txtVisitorGettingGoldGuide");
		visitorCount.txtVisitorGettingGold.text = string.Format(strVisitorGettingGoldGuide,
			staySec, getGold_d);
	}

	/// <summary>
	/// 생성한 오브젝트의 앵커를 하단으로 변경시켜주는 함수.
	/// </summary>
	/// <param name="refObject"></param>
	private void SetObjectAnchorAndReSizing(ref GameObject refObject)
	{
		// When half the untrimmed height is greater than the bounds' center y, the object is
		// raised by center y plus half the height. A sprite centered at y = 0 with height 80 is
		// raised by 40. The object is then scaled through ImageResizing to fit the 120 by 120 box.
		var spriteObject = refObject.GetComponentInChildren<tk2dSprite>();
		var tiledSprite = refObject.GetComponentInChildren<tk2dTiledSprite>();

		if(spriteObject != null)
		{
			Bounds _bounds = spriteObject.GetUntrimmedBounds();
			Vector3 _size = _bounds.size;
			if ((_size.y / 2.0f) > _bounds.center.y)
			{
				refObject.transform.position = new Vector3(
						refObject.transform.position.x,
						refObject.transform.position.y + _bounds.center.y + (_bounds.size.y * 0.5f),
						refObject.transform.position.z
					);
			}

			ImageResizing.inst.Init(fixedImageSizeNone, fixedImageSizeNone);
			refObject.transform.localScale = ImageResizing.inst.CalculateSize(spriteObject.GetBounds().size.x, spriteObject.GetBounds().size.y);
		}
		else if (tiledSprite != null)
		{
			Debug.LogError("이제 여기 타면 안되~~~~~");
			Debug.LogError("이제 여기 타면 안되~~~~~");
			Debug.LogError("이제 여기 타면 안되~~~~~");
			Debug.LogError("이제 여기 타면 안되~~~~~");
			Debug.LogError("이제 여기 타면 안되~~~~~");

			Debug.Log("이것은 tiled sprite");
			ImageResizing.inst.Init(fixedImageSizeTiled, fixedImageSizeTiled);
			refObject.transform.localScale = ImageResizing.inst.CalculateSize(tiledSprite.GetBounds().size.x, tiledSprite.GetBounds().size.y);
		}

		Debug.Log("refObject.layer: " + refObject.layer);

		// Only the root object's layer changes here, since Unity layers are set per GameObject,
		// and child objects keep their own layers.
		refObject.layer = LayerMask.NameToLayer("Popup");

		Debug.Log("refObject.layer: " + refObject.layer);
	}

	/// <summary>
	/// 상단에 출력시키는 텍스트와 음성을 출력시켜주는 함수.
	/// </summary>
	private void ResultSoundAndText()
	{
		// Each of the three message steps picks a variant at random, because Random.Range with
		// ints excludes the upper bound and so gives 1 to 3. An example key is
		// txtGachaResultIsNewItem_Step2_Type3. Step 3 is formatted with the theme name. Only
		// entries 0 and 2 are written to the labels below.
		string[] strUpperText = new string[3];

		switch (eGachaResult)
		{
			case E_GachaResult.IsNewest:
			{
				string strResultPath;
				for (int i = 0; i < strUpperText.Length; i++)
				{
					int message = UnityEngine.Random.Range(1, 4);
					if (i == 2)
					{
						strResultPath = "txtGachaResultIsNewItem_Step" + (i + 1).ToString() + "_Type" + message.ToString();
						strResultPath = TextManager.GetText(strResultPath);
						strUpperText[i] = string.Format(strResultPath, DataManager.inst.themeName);
					}
					else
					{
						strResultPath = "txtGachaResultIsNewItem_Step" + (i + 1).ToString() + "_Type" + message.ToString();
						strResultPath = TextManager.GetText(strResultPath);
						strUpperText[i] = strResultPath;
					}
					Debug.Log(eGachaResult + "\n" + strUpperText[i]);
				}

				txtResultItemName_Newest.text = TextManager.GetText(_itemInfo_Newest.image_asset);
				txtResultItemName_Exist.text = string.Empty;

				// New and CanChange results play the newest clip, while a repeat of the equipped
				// item plays the hold-on clip.
				adsGacha_InsertCoin_Result.PlayOneShot(clipGetNewest);
			}
			break;

			case E_GachaResult.CanChange:
			{
				string strResultPath;
				for (int i = 0; i < strUpperText.Length; i++)
				{
					int message = UnityEngine.Random.Range(1, 4);
					if (i == 2)
					{
						strResultPath = "txtGachaResultCanChange_Step" + (i + 1).ToString() + "_Type" + message.ToString();
						strResultPath = TextManager.GetText(strResultPath);
						strUpperText[i] = string.Format(strResultPath, DataManager.inst.themeName);
					}
					else
					{
						strResultPath = "txtGachaResultCanChange_Step" + (i + 1).ToString() + "_Type" + message.ToString();
						strResultPath = TextManager.GetText(strResultPath);
						strUpperText[i] = strResultPath;
					}
					Debug.Log(eGachaResult + "\n" + strUpperText[i]);
				}

				txtResultItemName_Newest.text = TextManager.GetText(_itemInfo_Newest.image_asset);

				// _itemInfo_Exist can be null when the lookup for the slot's equipped item finds
				// nothing, and in that case the existing item's name is left blank.
				if (_itemInfo_Exist != null)
				{
					txtResultItemName_Exist.text = TextManager.GetText(_itemInfo_Exist.image_asset);
				}
				else
				{
					txtResultItemName_Exist.text = string.Empty;
				}

				adsGacha_InsertCoin_Result.PlayOneShot(clipGetNewest);
			}
			break;

			case E_GachaResult.ShitSame:
			{
				string strResultPath;
				for (int i = 0; i < strUpperText.Length; i++)
				{
					int message = UnityEngine.Random.Range(1, 4);
					if (i == 2)
					{
						strResultPath = "txtGachaResultIsExistItem_Step" + (i + 1).ToString() + "_Type" + message.ToString();
						strResultPath = TextManager.GetText(strResultPath);
						strUpperText[i] = string.Format(strResultPath, DataManager.inst.themeName);
					}
					else
					{
						strResultPath = "txtGachaResultIsExistItem_Step" + (i + 1).ToString() + "_Type" + message.ToString();
						strResultPath = TextManager.GetText(strResultPath);
						strUpperText[i] = strResultPath;
					}
					Debug.Log(eGachaResult + "\n" + strUpperText[i]);
				}

				txtResultItemName_Newest.text = TextManager.GetText(_itemInfo_Newest.image_asset);
				txtResultItemName_Exist.text = string.Empty;

				adsGacha_InsertCoin_Result.PlayOneShot(clipGetHoldOn);
			}
			break;
		}

		resultCommentSet.txtMesh[0].text = strUpperText[0];
		resultCommentSet.txtMesh[2].text = strUpperText[2];

		// A zero struct index ends here, so nothing is equipped and no tutorial step runs.
		if (_structIdx == 0)
		{
			return;
		}

		//슬롯에 장착된 아이템이 없다면 뽑은 아이템을 바로 장착한다.
		if (_isEquipmentedItemInSlot == false)
		{
			// Equips the drawn item straight away when the slot was empty and sends the change, so
			// no change button press is needed.
			ReceivedData.inst.myData.ChangeThemeSlotAndSendPacket(_structData.slot_number, _itemIdx);
		}

		if(ReceivedData.inst.isTutorialMode == true)
		{
			// Invoke finds the method by its string name, so renaming TUTORIAL_END would stop this
			// two second delayed step without a compile error.
			Invoke("TUTORIAL_END", 2.0f);
			TTD_Tutorial.inst.PlayOrder(20, true);
		}
	}

	/// <summary>
	/// First step of the closing tutorial chain. Guide 9 closes into TUTORIAL_END_2, guide 10
	/// closes into TUTO_LAST_HANDLER, and that handler ends tutorial mode.
	/// </summary>
	private void TUTORIAL_END()
	{
		TTD_Tutorial.inst.ClearAction();
		TTD_Tutorial.inst.PlayGuidePopup("txtTutoGuide_9", 
			new Vector2(0f, 1f), 
			TUTORIAL_END_2);
	}

	private void TUTORIAL_END_2()
	{
		TTD_Tutorial.inst.ClearAction();
		TTD_Tutorial.inst.PlayGuidePopup("txtTutoGuide_10", 
			new Vector2(0f, 1f), 
			TUTO_LAST_HANDLER);
	}

	private void TUTO_LAST_HANDLER()
	{
		TTD_Tutorial.inst.ClearAction();
		DrawManager.inst.removeAllObject();
		DispacherAnimation.inst.DoDeactive();

		// The flag is cleared before the lobby loads, so the next screen no longer runs in
		// tutorial mode.
		ReceivedData.inst.isTutorialMode = false;
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);
	}

	#region 아이템 변경
	private void OnClickedChangeItemButton()
	{
		ItemChangeProcess();
	}

	/// <summary>
	/// Equips the drawn item in its slot, sends the change and flashes. It then removes the two
	/// side by side items and redraws only the new one at x = 0. The middle message line shows
	/// txtGachaChangedItem and the other two lines are blanked.
	/// </summary>
	private void ItemChangeProcess()
	{
		Debug.Log("_structData.slot_number: " + _structData.slot_number + "\n_itemIdx: " + _itemIdx);
		topBox.SetTopBox(E_GachaResultType.Changed);
		lineBar.SetLineBanner(E_GachaResultType.Newest);
		ReceivedData.inst.myData.ChangeThemeSlotAndSendPacket(_structData.slot_number, _itemIdx);
		flashBangManager.PlayBang();

		DrawManager.inst.removeAllObject();
		DispacherAnimation.inst.DoDeactive();

		txtResultItemName_Exist.text = string.Empty;

		resultCommentSet.txtMesh[0].text = string.Empty;
		resultCommentSet.txtMesh[1].text = TextManager.GetText("txtGachaChangedItem");
		resultCommentSet.txtMesh[2].text = string.Empty;

		imgResultItemImage_ExistItem.gameObject.SetActive(false);
		imgResultItemImage_NewItem.gameObject.SetActive(false);

		imgResultItemImage_NewItem.gameObject.SetActive(true);
		imgResultItemImage_NewItem.transform.position = new Vector3(0.0f, imgResultItemImage_NewItem.transform.position.y, imgResultItemImage_NewItem.transform.position.z);
		Vec3 drawCloneItemPosition = new Vec3();
		drawCloneItemPosition.SetXYZ(imgResultItemImage_NewItem.transform.position);
		drawCloneItemPosition.y += 90.0f;
		GameObject obj = null;
		obj = DrawManager.inst.DrawItemToSprite(transform, _structIdx, _itemIdx, drawCloneItemPosition);
		txtResultItemName_Newest.transform.position = new Vector3(obj.transform.position.x, txtResultItemName_Newest.transform.position.y, txtResultItemName_Newest.transform.position.z);
		// SetVisitorCount does not read obj, so calling it before the resize here gives the same
		// result as calling it after.
		SetVisitorCount(obj);

		SetObjectAnchorAndReSizing(ref obj);
		adsGacha_InsertCoin_Result.PlayOneShot(clipGetNewest);
	}
	#endregion

	#region 테스트 코드
	public GameObject objTestButton;
	public int
		testMode_processCount = 0,
		testMode_structIdx = 1,
		testMode_itemIdx = 1,
		testMode_slotIdx = 1;

	/// <summary>
	/// Resets the attempt counter so that each button press can try up to five lookups.
	/// </summary>
	private void OnClickSetNextResult()
	{
		testMode_processCount = 0;
		TestMode_CheckNextItem();
	}

	/// <summary>
	/// Walks the current theme's items in order. It tries (slot, item), then item 1 of the next
	/// slot, and after that it wraps to slot 1 item 1 and recurses. The counter stops the recursion
	/// after five calls. For example, if slot 2 has items 1 to 3, the call after item 3 finds no
	/// item 4 and plays slot 3 item 1.
	/// </summary>
	private void TestMode_CheckNextItem()
	{
		if (++testMode_processCount > 5)
		{
			testMode_processCount = 0;
			return;
		}

		var gameConfig = ReceivedData.inst.gameConfig;
		int r__themeIdx = DataManager.inst.themeIdx;

		StructData tempStruct = gameConfig.getItemData(r__themeIdx, testMode_slotIdx, testMode_itemIdx);

		if (tempStruct == null)
		{
			Debug.Log("현재 슬롯에 다음 아이템이 없음." +
				"  [ 슬롯 번호 ] : " + testMode_slotIdx + 
				"\n [ 아이템 번호 ] : " + testMode_itemIdx);

			++testMode_slotIdx;
			testMode_itemIdx = 1;

			tempStruct = gameConfig.getItemData(r__themeIdx, testMode_slotIdx, testMode_itemIdx);

			if (tempStruct == null)
			{
				testMode_slotIdx = 1;
				testMode_itemIdx = 1;

				TestMode_CheckNextItem();
				return;
			}

			testMode_structIdx = tempStruct.struct_idx;

			TestMode_SetResult();
			// The index is incremented after the result is played, so the packet carries the item
			// that was found and the next call starts at the item after it.
			++testMode_itemIdx;
			Debug.LogWarning("itemIdx: " + testMode_itemIdx);
		}
		else
		{
			testMode_structIdx = tempStruct.struct_idx;

			TestMode_SetResult();
			++testMode_itemIdx;
			Debug.LogWarning("itemIdx: " + testMode_itemIdx);
		}
	}

	private void TestMode_SetResult()
	{
		Debug.LogWarning("TestMode_SetResult()" +
			"\testMode_structIdx: " + testMode_structIdx + 
			"\ntestMode_itemIdx: " + testMode_itemIdx + 
			"\ntestMode_slotIdx: " + testMode_slotIdx + 
			"\n");

		DrawManager.inst.removeAllObject();
		DispacherAnimation.inst.DoDeactive();
		
		// A fake acknowledgement for the found struct and item, played with the animation off so
		// the result view appears immediately.
		G2C_RequestPurchaseGachaAck packet = new G2C_RequestPurchaseGachaAck();
		packet.is_exist = false;
		packet.item_idx = testMode_itemIdx;
		packet.result_code = eResultCode.SUCCESS;
		packet.result_gold = ReceivedData.inst.myData.gold;
		packet.struct_idx = testMode_structIdx;
		PlayGachaAnimation(packet, false);
	}
	#endregion
}
