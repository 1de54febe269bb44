// The start (not Unity): what the Unity player and the absent scenes do — the settings of the phone, scene 0 and scene 1 with their roots and Inspector values.
using System;
using System.Collections.Generic;
using DeviceStandIn;
using UnityEngine;

namespace Player
{
	public class PlayerSettings
	{
		/// <summary>Application.persistentDataPath: the game's documents folder.</summary>
		public string DataPath;
		public int LoginPort = 7001;
		public string CdnUrl = "http://127.0.0.1:7080/";
		public string GameHost = "127.0.0.1";
	}

	/// <summary>
	/// Scene 0 holds the start-up objects (SelectServer and NativeManager keep themselves with DontDestroyOnLoad,
	/// the rest goes with the load of scene 1); scene 1 holds the managers again, with the screen manager opening LOAD
	/// and the download and lobby managers. Roots are built inactive, their Inspector values set, then switched on
	/// in order (SelectServer last, as its Awake starts the game and looks the others up).
	/// </summary>
	public static class Scenes
	{
		/// <summary>The native callback receivers: objects named for UnitySendMessage (SystemAction has no component).</summary>
		static readonly Type[] receivers =
		{
			typeof(StoveAction), typeof(BillingAction), typeof(VungleAction), typeof(ADMobAction), typeof(FaceBookAction),
			typeof(GameCenter), typeof(OmletAction), typeof(TapJoyAction), typeof(IGAWorksAction), typeof(WebAction),
		};

		/// <summary>The managers the code finds with FindObjectOfType from scene 0 on.</summary>
		static readonly Type[] managers =
		{
			typeof(ReceivedData), typeof(DataManager), typeof(AudioSystem), typeof(StoveManager), typeof(VungleManager),
			typeof(EventManager), typeof(NetworkManager), typeof(Indicator), typeof(IndicatorInfinite), typeof(GameItemManager),
			typeof(DrawManager), typeof(FacebookManager), typeof(TTD_Tutorial), typeof(MyDebug),
		};

		public static void Register(PlayerSettings s)
		{
			Application.platform = RuntimePlatform.Android;
			Application.persistentDataPath = s.DataPath;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Screen.width = 1280;
			Screen.height = 720;
			BRIVONOR.Network.LoginPort = s.LoginPort;

			DeviceSettings device = new DeviceSettings();
			device.GameHost = s.GameHost;
			device.LoginPort = s.LoginPort;
			device.CdnUrl = s.CdnUrl;
			Device.Register(device);

			Headless.RegisterScene(0, "Intro", BuildScene0);
			Headless.RegisterScene(1, "Game", BuildScene1);
		}

		static void BuildScene0()
		{
			List<GameObject> roots = new List<GameObject>();

			// The placeholder rules give NativeManager.lifeCycle a child; it holds the LifeCycle (back key), off in
			// scene 0 and switched on by SelectServer once scene 1 has loaded.
			NativeManager native = Root<NativeManager>(roots);
			native.lifeCycle.name = "LifeCycle";
			native.lifeCycle.AddComponent<LifeCycle>();
			native.lifeCycle.SetActive(false);

			AddCommon(roots);
			Root<MainSystemManager>(roots).startPrefabIndex = MainSystemManager.PREFAB_INDEX.INTRO;

			SelectServer select = Root<SelectServer>(roots);
			select.__useStove = true;
			select.__useGetConfig = true;

			Activate(roots);
		}

		static void BuildScene1()
		{
			List<GameObject> roots = new List<GameObject>();
			AddCommon(roots);
			Root<AssetLoadManager>(roots);
			Root<ProductionManager>(roots);
			Root<MainSystemManager>(roots).startPrefabIndex = MainSystemManager.PREFAB_INDEX.LOAD;
			// The admin notice panel (its title and text inside) listens for the server's notices on every screen; it
			// opens when one comes.
			AdminNotice notice = Root<AdminNotice>(roots);
			notice.txtHead.transform.SetParent(notice.objAdminNotice.transform, false);
			notice.txtBody.transform.SetParent(notice.objAdminNotice.transform, false);
			notice.objAdminNotice.SetActive(false);
			SetPrefabValues();
			Activate(roots);
		}

		/// <summary>
		/// The Inspector values of the prefabs (Resources "Prefabs/&lt;PREFAB_INDEX&gt;"), set on the prefab asset, which
		/// stays inactive so that its components wake only in the instances that MainSystemManager opens.
		/// </summary>
		static void SetPrefabValues()
		{
			// The roulette's button reads "push" until the spin ends; the result panel opens at the end of the spin. Its
			// texts are texts of their own.
			RouletteAnimation roulette = Prefab<Attendance>(MainSystemManager.PREFAB_INDEX.DAILY_ATTENDANCE).rouletteAnimation;
			roulette.buttonText = Child<UnityEngine.UI.Text>(roulette, "buttonText");
			roulette.buttonText.text = TextManager.GetText("txtPushButton");
			roulette.resultRewardText1 = Child<UnityEngine.UI.Text>(roulette, "resultRewardText1");
			roulette.contentText = Child<UnityEngine.UI.Text>(roulette, "contentText");
			roulette.resultReward.rewardText = Child<UnityEngine.UI.Text>(roulette.resultReward, "rewardText");
			roulette.resultReward.gameObject.SetActive(false);

			// The tapping window's parts are inside its body; one pig sound for each of the six bonus boxes of a day; the
			// result texts show at the end.
			PlayRewardProduction pig = Prefab<PlayRewardProduction>(MainSystemManager.PREFAB_INDEX.PLAY_REWARD);
			foreach (Component part in new Component[] { pig.imageAndText, pig.txtGetRubyCount, pig.txtTimer, pig.txtPigTouchHelper, pig.txtResultTitle, pig.txtResultBody })
			{
				part.transform.SetParent(pig.objBody.transform, false);
			}
			pig.pigClips = new AudioClip[6];
			for (int i = 0; i < pig.pigClips.Length; i++)
			{
				pig.pigClips[i] = Resources.Load<AudioClip>("Sound/pig_" + i);
			}
			pig.txtResultTitle.gameObject.SetActive(false);
			pig.txtResultBody.gameObject.SetActive(false);
			pig.resultAnim.gameObject.SetActive(false);
			pig.flashBangManager.flashSprite = Child<tk2dSprite>(pig.flashBangManager, "flashSprite");
			pig.flashBangManager.flashSprite.gameObject.SetActive(false);
			// The pig of the lobby walks between its two limits.
			PlayRewardInfo pigInfo = Child<PlayRewardInfo>(pig, "PlayRewardInfo");
			pigInfo.__MOVE_AREA_LEFT_LIMIT = -400f;
			pigInfo.__MOVE_AREA_RIGHT_LIMIT = 400f;

			// The mail list in the mailbox; a row shows up to five senders (a bundle of key mails) and one of its two
			// buttons; the "no mail" text shows when there is none.
			MailboxScrollController mails = Child<MailboxScrollController>(Prefab<MailboxPopup>(MainSystemManager.PREFAB_INDEX.MAILBOX), "MailList");
			mails.txtMail_NeedHaveMail.gameObject.SetActive(false);
			MailboxItemTemplate row = mails.prefabItem.GetComponent<MailboxItemTemplate>();
			row.profileSets = new List<MailboxItemTemplate.ProfileSet>();
			for (int i = 0; i < 5; i++)
			{
				MailboxItemTemplate.ProfileSet profile = new MailboxItemTemplate.ProfileSet();
				profile.bg = Child<tk2dSprite>(row, "profile" + i);
				profile.nonePicture = Child<tk2dSprite>(profile.bg, "nonePicture");
				profile.userPicture = Child<tk2dSprite>(profile.bg, "userPicture");
				profile.bg.gameObject.SetActive(false);
				row.profileSets.Add(profile);
			}
			row.btnGet.gameObject.SetActive(false);
			row.btnSend.gameObject.SetActive(false);

			// The picture notice's "don't show today" check mark is off at first.
			Prefab<Notice>(MainSystemManager.PREFAB_INDEX.NOTICE).checkSprite.gameObject.SetActive(false);
		}

		static T Prefab<T>(MainSystemManager.PREFAB_INDEX index) where T : Component
		{
			GameObject prefab = Resources.Load<GameObject>("Prefabs/" + index);
			prefab.SetActive(false);
			return prefab.GetComponent<T>();
		}

		/// <summary>The T of the child of that name (both made when missing).</summary>
		static T Child<T>(Component parent, string name) where T : Component
		{
			return parent.transform.Find(name).gameObject.GetComponent<T>();
		}

		static void AddCommon(List<GameObject> roots)
		{
			foreach (Type t in managers)
			{
				Root(roots, t.Name).AddComponent(t);
			}

			GameObject camera = Root(roots, "tk2dCamera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<tk2dCamera>();

			foreach (Type t in receivers)
			{
				Root(roots, t.Name).AddComponent(t);
			}
			Root(roots, "SystemAction");
		}

		static GameObject Root(List<GameObject> roots, string name)
		{
			GameObject go = Headless.CreateRoot(name);
			go.SetActive(false);
			roots.Add(go);
			return go;
		}

		static T Root<T>(List<GameObject> roots) where T : Component
		{
			return Root(roots, typeof(T).Name).AddComponent<T>();
		}

		static void Activate(List<GameObject> roots)
		{
			foreach (GameObject go in roots)
			{
				go.SetActive(true);
			}
		}
	}
}
