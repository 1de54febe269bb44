// The game's screen and popup manager: one current screen (ChangePrefab) with a stack of popups on top (LoadPrefab).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each PREFAB_INDEX is a prefab at Resources "Prefabs/&lt;index name&gt;". An instance gets the screen's main
/// component (the table below) at once, so callers can GetComponent it right after LoadPrefab/ChangePrefab.
/// Screens and popups are scene roots of their own (not children of this object), so that the placeholder
/// rules of the engine stand-in fill each screen's fields from that screen only.
/// </summary>
public class MainSystemManager : MonoBehaviour
{
	public enum PREFAB_INDEX
	{
		NONE = 0,
		INTRO,
		LOAD,
		LOBBY,
		GAME,
		RESULT,
		GACHA,
		BATTLE,
		READY,
		ARLAM,
		TOP_AREA,
		PLAY_REWARD,
		AlERTPOPUP,
		CONFIRMPOPUP,
		CONFIRMPOPUP_EX,
		AD_BANNER_POPUP,
		GOLD_GACHA_BANNER_POPUP,
		BUY_CONFIRM_POPUP,
		CHARGE_SHOP_POPUP,
		COFFEE_COUPON_POPUP,
		DAILY_ATTENDANCE,
		DECO_BOOK,
		FRIENDS_POPUP,
		GAME_ITEM_SHOP_POPUP,
		GAME_PAUSE_POPUP,
		GET_KEY_POPUP,
		KEY_CHARGE_POPUP,
		LACK_OF_KEY_POPUP,
		LANGUAGE_POPUP,
		LEADERBOARD_POPUP,
		MAILBOX,
		MUSIC_CHOICE_POPUP,
		MUSIC_LIST_POPUP,
		NEW_THEME_OPEN,
		NICKNAME_CONFIRM_POPUP,
		NICKNAME_POPUP,
		NOTICE,
		PostGold,
		RATE_POPUP,
		RECOMMENDED_FRIEND_POPUP,
		REQUEST_KEY,
		SETTING_POPUP,
		SPECIAL_PACKAGE_POPUP,
		SPOT_PRODUCT_THEME,
		STARTER_PACKAGE_POPUP,
		SUPERBAND_PACKAGE_POPUP,
		THEME_REWARD_POPUP,
		TIP_DIALOG,
		UNREGISTER_POPUP,
		UNREGISTER_WAITING_POPUP,
		None,
	}

	/// <summary>The main component of each prefab; indexes not listed have none.</summary>
	static readonly Dictionary<PREFAB_INDEX, Type> mainComponents = new Dictionary<PREFAB_INDEX, Type>
	{
		{ PREFAB_INDEX.INTRO, typeof(IntroProduction) },
		{ PREFAB_INDEX.LOAD, typeof(Load) },
		{ PREFAB_INDEX.LOBBY, typeof(Lobby) },
		{ PREFAB_INDEX.GAME, typeof(NoteGame) },
		{ PREFAB_INDEX.RESULT, typeof(Result) },
		{ PREFAB_INDEX.GACHA, typeof(Gacha) },
		{ PREFAB_INDEX.TOP_AREA, typeof(TopArea) },
		{ PREFAB_INDEX.PLAY_REWARD, typeof(PlayRewardProduction) },
		{ PREFAB_INDEX.AlERTPOPUP, typeof(AlertPopup) },
		{ PREFAB_INDEX.CONFIRMPOPUP, typeof(ConfirmPopup) },
		{ PREFAB_INDEX.CONFIRMPOPUP_EX, typeof(ConfirmPopup) },
		{ PREFAB_INDEX.AD_BANNER_POPUP, typeof(AdBannerPopup) },
		{ PREFAB_INDEX.GOLD_GACHA_BANNER_POPUP, typeof(GoldBannerPopup) },
		{ PREFAB_INDEX.BUY_CONFIRM_POPUP, typeof(BuyConfirmPopup) },
		{ PREFAB_INDEX.CHARGE_SHOP_POPUP, typeof(ChargeShopPopup) },
		{ PREFAB_INDEX.COFFEE_COUPON_POPUP, typeof(CoffeeCouponPopup) },
		{ PREFAB_INDEX.DAILY_ATTENDANCE, typeof(Attendance) },
		{ PREFAB_INDEX.DECO_BOOK, typeof(DecoBook) },
		{ PREFAB_INDEX.FRIENDS_POPUP, typeof(Friends) },
		{ PREFAB_INDEX.GAME_ITEM_SHOP_POPUP, typeof(GameItemShop) },
		{ PREFAB_INDEX.GAME_PAUSE_POPUP, typeof(PausePopup) },
		{ PREFAB_INDEX.GET_KEY_POPUP, typeof(GetKeyPopup) },
		{ PREFAB_INDEX.KEY_CHARGE_POPUP, typeof(KeyChargePopup) },
		{ PREFAB_INDEX.LACK_OF_KEY_POPUP, typeof(LackOfKeyPopup) },
		{ PREFAB_INDEX.LANGUAGE_POPUP, typeof(LanguagePopup) },
		{ PREFAB_INDEX.LEADERBOARD_POPUP, typeof(Leaderboard) },
		{ PREFAB_INDEX.MAILBOX, typeof(MailboxPopup) },
		{ PREFAB_INDEX.MUSIC_CHOICE_POPUP, typeof(MusicChoicePopup) },
		{ PREFAB_INDEX.MUSIC_LIST_POPUP, typeof(MusicListPopup) },
		{ PREFAB_INDEX.NEW_THEME_OPEN, typeof(NewThemeOpen) },
		{ PREFAB_INDEX.NICKNAME_CONFIRM_POPUP, typeof(NicknameConfirmPopup) },
		{ PREFAB_INDEX.NICKNAME_POPUP, typeof(NicknamePopup) },
		{ PREFAB_INDEX.NOTICE, typeof(Notice) },
		{ PREFAB_INDEX.PostGold, typeof(PostGold) },
		{ PREFAB_INDEX.RATE_POPUP, typeof(RatePopup) },
		{ PREFAB_INDEX.RECOMMENDED_FRIEND_POPUP, typeof(RecommendedFriendPopup) },
		{ PREFAB_INDEX.REQUEST_KEY, typeof(RequestKey) },
		{ PREFAB_INDEX.SETTING_POPUP, typeof(SettingPopup) },
		{ PREFAB_INDEX.SPECIAL_PACKAGE_POPUP, typeof(SpecialPackagePopup) },
		{ PREFAB_INDEX.SPOT_PRODUCT_THEME, typeof(SpotProductTheme) },
		{ PREFAB_INDEX.STARTER_PACKAGE_POPUP, typeof(StarterPackagePopup) },
		{ PREFAB_INDEX.SUPERBAND_PACKAGE_POPUP, typeof(SuperbandPackagePopup) },
		{ PREFAB_INDEX.THEME_REWARD_POPUP, typeof(ThemeRewardPopup) },
		{ PREFAB_INDEX.TIP_DIALOG, typeof(TipDialog) },
		{ PREFAB_INDEX.UNREGISTER_POPUP, typeof(UnregisterPopup) },
		{ PREFAB_INDEX.UNREGISTER_WAITING_POPUP, typeof(UnregisterWaitingPopup) },
	};

	/// <summary>
	/// Components that a prefab holds on its children, where the code reaches them only through the child's GameObject.
	/// Those children start inactive: the main component switches on the one it shows.
	/// </summary>
	static readonly Dictionary<PREFAB_INDEX, KeyValuePair<string, Type>[]> partComponents = new Dictionary<PREFAB_INDEX, KeyValuePair<string, Type>[]>
	{
		{ PREFAB_INDEX.CHARGE_SHOP_POPUP, new KeyValuePair<string, Type>[]
			{
				new KeyValuePair<string, Type>("diamondTab", typeof(DiamondScrollController)),
				new KeyValuePair<string, Type>("goldTab", typeof(GoldScrollController)),
				new KeyValuePair<string, Type>("heartTab", typeof(HeartScrollController)),
				new KeyValuePair<string, Type>("packageTab", typeof(PackageScrollController)),
			}
		},
		// The admin button holds the console that its click opens (it sends OnCheat to its own object).
		{ PREFAB_INDEX.SETTING_POPUP, new KeyValuePair<string, Type>[]
			{
				new KeyValuePair<string, Type>("objAdminCheat", typeof(AdminCheater)),
			}
		},
	};

	/// <summary>
	/// The other components on a prefab's root object, added before the main one (whose fields then find them there):
	/// parts that no field of the main component names, or that hold many fields of their own.
	/// </summary>
	static readonly Dictionary<PREFAB_INDEX, Type[]> rootParts = new Dictionary<PREFAB_INDEX, Type[]>
	{
		{ PREFAB_INDEX.GACHA, new Type[] { typeof(GachaMachine) } },
		{ PREFAB_INDEX.MUSIC_LIST_POPUP, new Type[] { typeof(MusicTabScrollController) } },
		{ PREFAB_INDEX.DECO_BOOK, new Type[] { typeof(DecoBookScrollController) } },
	};

	/// <summary>Loaded with LoadPrefab but parts of the screen below them, not popups the back key closes.</summary>
	static readonly PREFAB_INDEX[] screenParts = { PREFAB_INDEX.TOP_AREA, PREFAB_INDEX.PLAY_REWARD };

	class Opened
	{
		public PREFAB_INDEX index;
		public GameObject obj;
	}

	static MainSystemManager _instance;

	/// <summary>The screen shown last by ChangePrefab (NONE when none).</summary>
	public static PREFAB_INDEX curPrefabIndex = PREFAB_INDEX.NONE;

	/// <summary>The screen this scene opens when nothing is open at Start (scene 0: INTRO, which SelectServer opens itself).</summary>
	public PREFAB_INDEX startPrefabIndex = PREFAB_INDEX.INTRO;

	/// <summary>True while the GAME screen is the current screen.</summary>
	public bool isGaming;

	/// <summary>The current screen's object, null when none.</summary>
	public GameObject curObject { get; private set; }

	readonly List<Opened> popups = new List<Opened>();

	public static MainSystemManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(MainSystemManager)) as MainSystemManager;
				if (_instance == null)
				{
					Debug.LogError("dont found MainSystemManager");
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	void Start()
	{
		if (curObject == null && startPrefabIndex != PREFAB_INDEX.INTRO && startPrefabIndex != PREFAB_INDEX.NONE && startPrefabIndex != PREFAB_INDEX.None)
		{
			ChangePrefab(startPrefabIndex);
		}
	}

	void OnDestroy()
	{
		if (ReferenceEquals(_instance, this))
		{
			_instance = null;
		}
	}

	static GameObject Create(PREFAB_INDEX index)
	{
		GameObject prefab = Resources.Load<GameObject>("Prefabs/" + index.ToString());
		if (prefab == null)
		{
			Debug.LogError("MainSystemManager: no prefab Prefabs/" + index);
			return null;
		}
		GameObject obj = Instantiate(prefab) as GameObject;
		Type main;
		bool hasMain = mainComponents.TryGetValue(index, out main);
		// named as Unity names an instance of the prefab of that screen: the code finds "Lobby(Clone)"
		obj.name = (hasMain ? main.Name : index.ToString()) + "(Clone)";
		if (!obj.activeSelf)
		{
			obj.SetActive(true);
		}
		Type[] parts;
		if (rootParts.TryGetValue(index, out parts))
		{
			foreach (Type part in parts)
			{
				obj.AddComponent(part);
			}
		}
		if (hasMain && obj.GetComponent(main) == null)
		{
			obj.AddComponent(main);
		}
		KeyValuePair<string, Type>[] childParts;
		if (partComponents.TryGetValue(index, out childParts))
		{
			foreach (KeyValuePair<string, Type> part in childParts)
			{
				GameObject child = obj.transform.Find(part.Key).gameObject;
				child.SetActive(false);
				if (child.GetComponent(part.Value) == null)
				{
					child.AddComponent(part.Value);
				}
			}
		}
		return obj;
	}

	/// <summary>Opens a popup on top of the current screen.</summary>
	public static GameObject LoadPrefab(PREFAB_INDEX index)
	{
		MainSystemManager manager = Instance;
		GameObject obj = Create(index);
		if (obj != null)
		{
			Opened opened = new Opened();
			opened.index = index;
			opened.obj = obj;
			manager.popups.Add(opened);
		}
		return obj;
	}

	/// <summary>Replaces the current screen: the screen and all popups go, the new screen is returned.</summary>
	public static GameObject ChangePrefab(PREFAB_INDEX index)
	{
		MainSystemManager manager = Instance;
		manager.RemoveAll();
		curPrefabIndex = index;
		manager.isGaming = index == PREFAB_INDEX.GAME;
		manager.curObject = Create(index);
		return manager.curObject;
	}

	/// <summary>
	/// Closes the top-most popup of that index; variants of one popup (same main component, e.g. CONFIRMPOPUP
	/// and CONFIRMPOPUP_EX) count as the same, since ConfirmPopup closes itself as CONFIRMPOPUP.
	/// </summary>
	public static void RemovePrefab(PREFAB_INDEX index)
	{
		MainSystemManager manager = Instance;
		Type main;
		mainComponents.TryGetValue(index, out main);
		for (int i = manager.popups.Count - 1; i >= 0; i--)
		{
			Opened opened = manager.popups[i];
			if (opened.obj == null)
			{
				manager.popups.RemoveAt(i);
				continue;
			}
			Type other;
			mainComponents.TryGetValue(opened.index, out other);
			if (opened.index == index || (main != null && main == other))
			{
				manager.popups.RemoveAt(i);
				Close(opened.obj);
				return;
			}
		}
	}

	/// <summary>Closes the current screen and every popup.</summary>
	public static void RemovePrefabAll()
	{
		MainSystemManager manager = Instance;
		manager.RemoveAll();
		curPrefabIndex = PREFAB_INDEX.NONE;
		manager.isGaming = false;
	}

	/// <summary>
	/// The screen goes off at once (its OnDisable runs before the next screen's Start), so what it does on leaving
	/// comes before the next screen's first requests.
	/// </summary>
	void RemoveAll()
	{
		while (popups.Count > 0)
		{
			Opened opened = popups[popups.Count - 1];
			popups.RemoveAt(popups.Count - 1);
			CloseNow(opened.obj);
		}
		if (curObject != null)
		{
			CloseNow(curObject);
		}
		curObject = null;
	}

	static void CloseNow(GameObject obj)
	{
		if (obj != null)
		{
			obj.SetActive(false);
		}
		Close(obj);
	}

	static void Close(GameObject obj)
	{
		if (obj != null)
		{
			Destroy(obj);
		}
	}

	/// <summary>Opens the alert popup with a text of the text table.</summary>
	public static void CreateAlertFromTextManager(string textKey, AlertPopup.delegateOnOkButton onOk = null)
	{
		GameObject obj = LoadPrefab(PREFAB_INDEX.AlERTPOPUP);
		obj.GetComponent<AlertPopup>().Init(string.Empty, TextManager.GetText(textKey), TextManager.GetText("txtCommonYes"), onOk);
	}

	/// <summary>Opens the yes/no popup; onYes runs when the user confirms.</summary>
	public static void CreateConfirm(string message, ConfirmPopup.delegateOnOkButton onYes)
	{
		GameObject obj = LoadPrefab(PREFAB_INDEX.CONFIRMPOPUP);
		obj.GetComponent<ConfirmPopup>().Init(string.Empty, message, TextManager.GetText("txtCommonYes"), TextManager.GetText("txtCommonNo"), onYes);
	}

	public void PlayEffect_Back()
	{
		AudioSystem audio = FindObjectOfType(typeof(AudioSystem)) as AudioSystem;
		if (audio != null)
		{
			audio.PlayEffect_Common();
		}
	}

	/// <summary>True while a popup (not a part of the screen) is open: the back key closes it first.</summary>
	public bool CheckPrefabLoaded()
	{
		return TopPopup() >= 0;
	}

	/// <summary>Closes the top-most popup (the music choice popup through its close button).</summary>
	public void RemoveLastPrefab()
	{
		int i = TopPopup();
		if (i >= 0)
		{
			Opened opened = popups[i];
			if (opened.index == PREFAB_INDEX.MUSIC_CHOICE_POPUP)
			{
				// Closed as by its close button, which tells the shop to unselect the music choice slot.
				opened.obj.SendMessage("OnClickClose");
				return;
			}
			popups.RemoveAt(i);
			Close(opened.obj);
		}
	}

	/// <summary>The screen does not take touches while a popup is over it.</summary>
	public bool IsTouchLock()
	{
		return TopPopup() >= 0;
	}

	int TopPopup()
	{
		for (int i = popups.Count - 1; i >= 0; i--)
		{
			if (popups[i].obj == null)
			{
				popups.RemoveAt(i);
				continue;
			}
			if (Array.IndexOf(screenParts, popups[i].index) < 0)
			{
				return i;
			}
		}
		return -1;
	}
}
