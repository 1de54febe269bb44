// The start (not Unity): what the absent prefabs and bundles hold that the jobs need — the settings and pause popups' sliders, the settings popup's credits roll, the item shop's slots and buy popup, the scroll lists' content, the tip delay, the sound bundle's coin sounds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Inspector values set on a component of the placeholder prefabs before its Awake, as the prefab would give them.
	/// World units are screen pixels from the screen's centre (tk2dCamera), so a slider at world (0, y) is at screen
	/// (640 + x, 360 + y).
	/// </summary>
	public static class Prefabs
	{
		public const float SliderWidth = 400f;
		public const float SliderHeight = 40f;

		/// <summary>The four sliders of the settings popup: type, the key of its value text (the text object's name), y.</summary>
		public static readonly KeyValuePair<VolumeControlManager.E_ControllerType, string>[] Sliders =
		{
			new KeyValuePair<VolumeControlManager.E_ControllerType, string>(VolumeControlManager.E_ControllerType.BGM, "txtSetting_BGM"),
			new KeyValuePair<VolumeControlManager.E_ControllerType, string>(VolumeControlManager.E_ControllerType.EFFECT, "txtSetting_EFFECT"),
			new KeyValuePair<VolumeControlManager.E_ControllerType, string>(VolumeControlManager.E_ControllerType.SYNC, "txtSetting_SYNC"),
			new KeyValuePair<VolumeControlManager.E_ControllerType, string>(VolumeControlManager.E_ControllerType.SPEED, "txtSetting_SPEED"),
		};

		/// <summary>The y of slider i: 120, 40, -40, -120 (screen 480, 400, 320, 240).</summary>
		public static float SliderY(int i)
		{
			return 120f - 80f * i;
		}

		/// <summary>The credits roll: its texts and when each starts on the roll's clock.</summary>
		static readonly string[] staff = { "- STAFF -", "Game Design", "Programming", "Art", "Music and Sound", "Thank you for playing!" };
		const float StaffInterval = 1.5f;
		const float StaffAreaHeight = 400f;

		/// <summary>Coin sound sets in the sound bundle, five clips each (SettingCoinEffect, AudioClipManager).</summary>
		const int CoinSoundSets = 3;
		static readonly string[] coinSoundParts = { "single_jackpot", "single_awesome", "long_start", "long_mid", "long_end" };

		/// <summary>Offers of the item buy popup (GameItemBuyPopup.Init walks three); seconds a loading tip shows.</summary>
		const int BuyOffersCount = 3;
		const float TipChangeDelay = 5f;

		public static void Register()
		{
			Headless.RegisterInspectorValues<SettingPopup>(SettingPopupValues);
			Headless.RegisterInspectorValues<PausePopup>(popup => VolumeSliders(popup.volumeControlManager));
			Headless.RegisterInspectorValues<AudioClipManager>(CoinSounds);
			Headless.RegisterInspectorValues<GameItemBuyPopup>(BuyOffers);
			// The shop's slot list is filled by CreateItems; a slot shows no album until a song is chosen.
			Headless.RegisterInspectorValues<GameItemShop>(shop =>
			{
				shop.items.ForEach(slot => Object.DestroyImmediate(slot.gameObject));
				shop.items.Clear();
			});
			Headless.RegisterInspectorValues<GameItemTemplate>(slot =>
			{
				Object.DestroyImmediate(slot._musicAlbumImage.gameObject);
				slot._musicAlbumImage = null;
			});
			// The lists move the scroll area's content container, which the arrows move too.
			Headless.RegisterInspectorValues<MusicTabScrollController>(list => list.content = list.scrollableArea.contentContainer);
			Headless.RegisterInspectorValues<ScrollCameraController>(carousel => carousel.content = carousel.scrollableArea.contentContainer);
			Headless.RegisterInspectorValues<TipDialog>(tip => tip.TextChangeDelay = TipChangeDelay);
		}

		static void SettingPopupValues(SettingPopup popup)
		{
			VolumeSliders(popup.volumeControlManager);

			popup.coinEffect.txtCoinEffectNumber = Child(popup.coinEffect.transform, "txtCoinEffectNumber", 0f).AddComponent<Text>();

			// The credits roll sits in the popup, closed until its open button is pressed three times.
			GameObject roll = new GameObject("TTD_STAFF");
			roll.SetActive(false);
			roll.transform.SetParent(popup.transform, false);
			TTD_STAFF credits = roll.AddComponent<TTD_STAFF>();
			BoxCollider area = roll.AddComponent<BoxCollider>();
			area.size = new Vector3(600f, StaffAreaHeight, 1f);
			credits.boxCollider = area;
			credits.objBody = Child(roll.transform, "body", 0f);
			credits.poolParents = credits.objBody.transform;
			credits.template = Child(credits.objBody.transform, "template", 0f);
			Child(credits.template.transform, "txtStaff", 0f).AddComponent<Text>();
			credits.ads = roll.AddComponent<AudioSource>();
			credits.ads.clip = AudioClip.FromWav("staff", null);
			for (int i = 0; i < staff.Length; i++)
			{
				TTD_STAFF.ItemDef item = new TTD_STAFF.ItemDef();
				item.strBody = staff[i];
				item.createTime = i * StaffInterval;
				item.color = Color.white;
				item.fontSize = 30;
				credits.itemDefs.Add(item);
			}
			roll.SetActive(true);
		}

		/// <summary>The sliders of a volume panel (the settings and the pause popup), each value text named after its key.</summary>
		static void VolumeSliders(VolumeControlManager manager)
		{
			foreach (VolumeController placeholder in manager.volumeControlers)
			{
				placeholder.gameObject.SetActive(false);
			}
			manager.volumeControlers = new VolumeController[Sliders.Length];
			for (int i = 0; i < Sliders.Length; i++)
			{
				GameObject slider = Child(manager.transform, Sliders[i].Key.ToString(), SliderY(i));
				BoxCollider box = slider.AddComponent<BoxCollider>();
				box.size = new Vector3(SliderWidth, SliderHeight, 1f);
				VolumeController controller = slider.AddComponent<VolumeController>();
				controller.eControllerType = Sliders[i].Key;
				controller.boxCollider = box;
				controller.progressBar = Child(slider.transform, "progressBar", 0f).AddComponent<tk2dUIProgressBar>();
				controller.txtProgressValue = Child(slider.transform, Sliders[i].Value, 0f).AddComponent<Text>();
				controller.progressHandle = Child(slider.transform, "handle", 0f).AddComponent<tk2dSprite>();
				manager.volumeControlers[i] = controller;
			}
		}

		/// <summary>The item buy popup's offers, each with its own texts and sprites.</summary>
		static void BuyOffers(GameItemBuyPopup popup)
		{
			for (int i = 0; i < BuyOffersCount; i++)
			{
				Transform offer = Child(popup.transform, "offer" + i, 0f).transform;
				GameItemBuyPopup.ItemDef def = new GameItemBuyPopup.ItemDef();
				def.txtItemCost = Child(offer, "txtItemCost", 0f).AddComponent<Text>();
				def.txtItemCount = Child(offer, "txtItemCount", 0f).AddComponent<Text>();
				def.imgCostType = Child(offer, "imgCostType", 0f).AddComponent<tk2dSprite>();
				def.imgItem = Child(offer, "imgItem", 0f).AddComponent<tk2dSprite>();
				popup.itemDefs.Add(def);
			}
		}

		static void CoinSounds(AudioClipManager manager)
		{
			List<AudioClip> clips = new List<AudioClip>();
			for (int set = 1; set <= CoinSoundSets; set++)
			{
				foreach (string part in coinSoundParts)
				{
					clips.Add(AudioClip.FromWav(set.ToString("00") + "_" + part, null));
				}
			}
			manager.coinClips = clips.ToArray();
		}

		static GameObject Child(Transform parent, string name, float y)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(0f, y, 0f);
			return go;
		}
	}
}
