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
			Prefabs.Register();
			LobbyPrefabs.Register();

			Headless.RegisterScene(0, "Intro", BuildScene0);
			Headless.RegisterScene(1, "Game", BuildScene1);
			FriendsPrefab.Build();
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
			// The admin notice panel listens for the server's notices on every screen; it opens when one comes.
			Root<AdminNotice>(roots);
			Activate(roots);
		}

		static void AddCommon(List<GameObject> roots)
		{
			foreach (Type t in managers)
			{
				Root(roots, t.Name).AddComponent(t);
			}
			FindRoot<ReceivedData>(roots).fixingPositionInfo = FixedSlots();
			FindRoot<TTD_Tutorial>(roots).actionOrder = TutorialSteps();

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

		/// <summary>ReceivedData.fixingPositionInfo: the item slots 1 to 6, at the same place in every theme (a theme's slot_uv numbers its own from 7).</summary>
		static List<SlotInfo> FixedSlots()
		{
			List<SlotInfo> slots = new List<SlotInfo>();
			for (int i = 1; i <= 6; i++)
			{
				SlotInfo slot = new SlotInfo();
				slot.slotIdx = i;
				slot.position = new Vector3(-250 + 100 * (i - 1), -150, 1 - 0.1f * i);
				slot.multiPositions = new Vector3[] { slot.position };
				slot.dimention = new Vector3(120, 120, 0);
				slots.Add(slot);
			}
			return slots;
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

		static T FindRoot<T>(List<GameObject> roots) where T : Component
		{
			return roots.Find(go => go.name == typeof(T).Name).GetComponent<T>();
		}

		/// <summary>
		/// The tutorial's steps (TTD_Tutorial.actionOrder): the ones its code looks up by actionIndex. 11 the finger on a
		/// lane and 13 the guide popup are templates whose place and text the code fills in; 20, played when the free
		/// decoration comes out of the gacha, shows nothing before the closing guide popups.
		/// </summary>
		static TTD_Tutorial_Action[] TutorialSteps()
		{
			return new TTD_Tutorial_Action[]
			{
				TutorialStep(11, TTD_Tutorial_Action.E_Tutorial_Action_Type.FingerGuide),
				TutorialStep(13, TTD_Tutorial_Action.E_Tutorial_Action_Type.GuidePopup),
				TutorialStep(20),
			};
		}

		static TTD_Tutorial_Action TutorialStep(int actionIndex, params TTD_Tutorial_Action.E_Tutorial_Action_Type[] types)
		{
			TTD_Tutorial_Action step = new TTD_Tutorial_Action();
			step.actionIndex = actionIndex;
			step.actions = Array.ConvertAll(types, t => new TTD_Tutorial_Action.TutorialAction { eType = t, color = Color.white });
			return step;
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
