// The start (not Unity): the Inspector values of the lobby's attendance roulette, the pig's bonus box, the mailbox and the notices.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// What the prefabs hold that the jobs need, set on each placeholder component of these types before its Awake:
	/// panels that start closed, texts inside the panel that shows them, array lengths, the pig's walk.
	/// </summary>
	public static class LobbyPrefabs
	{
		/// <summary>Senders a mailbox row shows at most (a row of key mails holds five).</summary>
		const int MailRowSenders = 5;

		public static void Register()
		{
			Headless.RegisterInspectorValues<RouletteAnimation>(Roulette);
			Headless.RegisterInspectorValues<PlayRewardProduction>(BonusBoxWindow);
			Headless.RegisterInspectorValues<PlayRewardInfo>(pig =>
			{
				pig.__MOVE_AREA_LEFT_LIMIT = -400f;
				pig.__MOVE_AREA_RIGHT_LIMIT = 400f;
			});
			Headless.RegisterInspectorValues<MailboxPopup>(popup => Child<MailboxScrollController>(popup, "MailList"));
			Headless.RegisterInspectorValues<MailboxScrollController>(list => list.txtMail_NeedHaveMail.gameObject.SetActive(false));
			Headless.RegisterInspectorValues<MailboxItemTemplate>(MailRow);
			Headless.RegisterInspectorValues<Notice>(notice => notice.checkSprite.gameObject.SetActive(false));
			Headless.RegisterInspectorValues<AdminNotice>(notice =>
			{
				notice.txtHead.transform.SetParent(notice.objAdminNotice.transform, false);
				notice.txtBody.transform.SetParent(notice.objAdminNotice.transform, false);
				notice.objAdminNotice.SetActive(false);
			});
		}

		// The roulette's button reads "push" until the spin ends; the result panel opens at the end of the spin.
		static void Roulette(RouletteAnimation roulette)
		{
			roulette.buttonText.text = TextManager.GetText("txtPushButton");
			roulette.resultReward.gameObject.SetActive(false);
		}

		// The tapping window's parts are inside its body, the result texts show at the end; one pig sound for each of
		// the six bonus boxes of a day; the flash has a sprite of its own; the lobby's pig.
		static void BonusBoxWindow(PlayRewardProduction window)
		{
			foreach (Component part in new Component[] { window.imageAndText, window.txtGetRubyCount, window.txtTimer, window.txtPigTouchHelper, window.txtResultTitle, window.txtResultBody })
			{
				part.transform.SetParent(window.objBody.transform, false);
			}
			window.txtResultTitle.gameObject.SetActive(false);
			window.txtResultBody.gameObject.SetActive(false);
			window.resultAnim.gameObject.SetActive(false);
			window.pigClips = new AudioClip[6];
			for (int i = 0; i < window.pigClips.Length; i++)
			{
				window.pigClips[i] = Resources.Load<AudioClip>("Sound/pig_" + i);
			}
			window.flashBangManager.flashSprite = Child<tk2dSprite>(window.flashBangManager, "flashSprite");
			window.flashBangManager.flashSprite.gameObject.SetActive(false);
			// The lobby's pig is an object of its own (its button and the window's send Touched to their own object).
			Child<PlayRewardInfo>(window, "PlayRewardInfo");
		}

		// A row shows one picture for each of its senders and one of its two buttons.
		static void MailRow(MailboxItemTemplate row)
		{
			row.profileSets = new List<MailboxItemTemplate.ProfileSet>();
			for (int i = 0; i < MailRowSenders; i++)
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
		}

		/// <summary>The T of the child of that name (both made when missing, by the placeholder rules).</summary>
		static T Child<T>(Component parent, string name) where T : Component
		{
			return parent.transform.Find(name).gameObject.GetComponent<T>();
		}
	}
}
