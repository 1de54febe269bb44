using System;
using System.Collections.Generic;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The attendance, the pig's bonus box, the mailbox, the notices: from the lobby of a returning account,
	// in-process against the server stand-in.
	public class LobbyJobTests : JobTest
	{
		// ---- the attendance roulette ----

		[Fact]
		public void AttendanceRouletteStopsOnTheServersBoxAndShowsItsReward()
		{
			// The account last played yesterday: this login is the day's first (a new account's first login, which draws
			// the day's box, goes into the tutorial, whose lobby has no welcome chain).
			// The day's box is box 6 (the others weigh nothing).
			host.Logic.data.roulette.ForEach(r => r.win_percent = r.roulett_idx == 6 ? 1 : 0);
			int gold = 0, ruby = 0;
			beforeReturning = a => { a.last_login = DateTime.Now.AddDays(-1); gold = a.gold; ruby = a.ruby; };
			EnterLobby("Attend01");
			CloseStarterPackage();
			Run("waitfor Attendance 10", "click Attendance.OnClickPush", "waitfor ResultReward 15", "wait 0.2");

			Account account = ServerAccount();
			L_RoulettData box = host.Logic.data.roulette.Find(r => r.roulett_idx == account.roulett_idx);
			RouletteAnimation roulette = Find<RouletteAnimation>();
			Assert.Equal(string.Format(TextManager.GetText("txtAttendanceResultReward1"), box.reward_value), roulette.resultRewardText1.text);
			Assert.Contains(RetroUtil.inst.numberTransform.GetCommaNumber__ToString(box.reward_value), roulette.resultReward.rewardText.text);
			Assert.Equal(TextManager.GetText("txtCommonConfirm"), roulette.buttonText.text);
			// The reward was paid at the login, as the screen shows it (rubies, or else gold): the top bar shows it.
			bool rubies = box.reward_type == eRewardType.RUBY;
			Assert.Equal(gold + (rubies ? 0 : box.reward_value), account.gold);
			Assert.Equal(ruby + (rubies ? box.reward_value : 0), account.ruby);
			Assert.Equal(Shown(account.gold), Find<TopArea>().goldText.text);

			Run("click Attendance.OnClickPush", "wait 0.2");
			Assert.True(Find<Attendance>() == null, "the attendance popup is still open\n" + output);
		}

		[Fact]
		public void AttendanceIsDrawnAtTheFirstLoginOfADayOnly()
		{
			beforeReturning = a => a.last_login = DateTime.Now.AddDays(-1);
			EnterLobby("Attend02");
			CloseStarterPackage();
			Run("waitfor Attendance 10", "key Escape tap", "wait 0.2");
			int gold = ServerAccount().gold;

			// Again the same day: no roulette and no reward.
			LogInAgain();
			Assert.True(Find<Attendance>() == null, "the roulette opened twice in a day\n" + output);
			Assert.Equal(gold, ServerAccount().gold);

			// The next day's first login draws again.
			ServerAccount().last_login = DateTime.Now.AddDays(-1);
			LogInAgain();
			Assert.True(Find<Attendance>() != null, "no roulette on the next day\n" + output);
			Account account = ServerAccount();
			L_RoulettData box = host.Logic.data.roulette.Find(r => r.roulett_idx == account.roulett_idx);
			Assert.Equal(box.reward_type == eRewardType.GOLD ? gold + box.reward_value : gold, account.gold);
		}

		// The welcome chain opens the starter package before the roulette (once a day on this phone).
		void CloseStarterPackage()
		{
			if (Find<StarterPackagePopup>() != null)
			{
				Run("click StarterPackagePopup.OnClickClose");
			}
		}

		// Back to scene 0 (as after a lost connection), the login and the lobby again.
		void LogInAgain()
		{
			Run("click SelectServer.MoveFirstScene", "wait 1", "waitfor Load._isLoginFinished 120", "click Stage.OnTapToStartButton", "waitfor Lobby 60", "wait 3");
		}

		// ---- the pig's bonus box ----

		[Fact]
		public void PigBonusBoxPaysTheTappedRewardsAfterThePlayGoal()
		{
			int goal = host.Logic.data.settings.reward_count_goal;
			beforeReturning = a => a.today_play_count = goal;
			EnterLobby("Piggy01");
			Run("click PlayRewardInfo.Touched", "waitfor PlayRewardProduction.objBody 10", "click PlayRewardProduction.OnClickedStart",
				"click PlayRewardProduction.Touched", "click PlayRewardProduction.Touched", "click PlayRewardProduction.Touched",
				"waitfor PlayRewardProduction.txtResultTitle 15", "wait 0.2");

			PlayRewardProduction production = Find<PlayRewardProduction>();
			int gold = 0;
			int ruby = 0;
			for (int i = 0; i < 3; i++)
			{
				if (production.rewardDatas[i].reward_type == eGameMoneyType.RUBY)
				{
					ruby += production.rewardDatas[i].reward_value;
				}
				else
				{
					gold += production.rewardDatas[i].reward_value;
				}
			}
			Account account = ServerAccount();
			Assert.Equal(1, account.today_reward_count);
			Assert.Null(account.bonus_box);
			Assert.StartsWith(string.Format(TextManager.GetText("txtResultBody"), RetroUtil.inst.numberTransform.GetCommaNumber__ToString(gold), ruby, "").TrimEnd(), production.txtResultBody.text);
			Assert.Equal(Shown(account.gold), Find<TopArea>().goldText.text);
			Assert.Equal(Shown(account.ruby), Find<TopArea>().rubyText.text);

			// The confirm button closes the window and opens the pig again, counting toward the next box.
			Run("click PlayRewardProduction.OnClickedConfirm");
			AssertPigSays(string.Format(TextManager.GetText("txtPlayReward_PigMessage_1"), 0, goal));
		}

		[Theory]
		[InlineData(0, "txtPlayReward_PigMessage_1")]
		[InlineData(6, "txtPlayReward_PigMessage_2")]
		public void PigOpensNoBoxBeforeThePlayGoalNorAfterSixADay(int boxes, string message)
		{
			// One play short of the goal, or plays enough for a seventh box.
			int goal = host.Logic.data.settings.reward_count_goal;
			int plays = boxes == 0 ? goal - 1 : goal * (boxes + 1);
			beforeReturning = a =>
			{
				a.today_play_count = plays;
				a.today_reward_count = (byte)boxes;
			};
			EnterLobby("Piggy0" + boxes);
			Run("click PlayRewardInfo.Touched", "wait 1");

			Assert.False(Find<PlayRewardProduction>().objBody.activeSelf, "the box opened\n" + output);
			Assert.Null(ServerAccount().bonus_box);
			AssertPigSays(string.Format(TextManager.GetText(message), plays, goal));
		}

		// The pig swaps its two messages every two seconds.
		void AssertPigSays(string message)
		{
			Assert.True(Headless.RunUntil(() => Find<PlayRewardInfo>() != null && Find<PlayRewardInfo>().txtPigMessage.text == message, 4.5f),
				"the pig does not say \"" + message + "\"\n" + output);
		}

		// ---- the mailbox ----

		[Fact]
		public void MailboxListsTheMailsByTypeAndUsingOneCreditsItsReward()
		{
			EnterLobby("Mailer01");
			Run("click Lobby.OnClickMailbox", "waitfor MailboxScrollController 10", "wait 0.2");

			Account account = ServerAccount();
			Dictionary<eMailType, MailboxItemTemplate> rows = Rows();
			// The expired mail is gone.
			Assert.False(rows.ContainsKey(eMailType.GOLD_GIFT));
			Assert.Equal(string.Format(TextManager.GetText("txtMail_Body_RUBY_GIFT"), "5"), rows[eMailType.RUBY_GIFT].txtBody.text);
			Assert.Equal(Find<Lobby>().txtMailCount.text, Find<MailboxScrollController>().txtTotalMailCount.text);
			Assert.NotEqual(string.Empty, rows[eMailType.RUBY_GIFT].timeText.text);

			int ruby = account.ruby;
			int count = account.mails.Count;
			rows[eMailType.RUBY_GIFT].SendMessage("UseButtonState");
			Run("waitfor AlertPopup 10");
			Assert.Equal(TextManager.GetText("txtMail_Used_RUBY_GIFT").Replace("{0}", "5"), Find<AlertPopup>().commentText.text);
			Assert.Equal(ruby + 5, ServerAccount().ruby);
			Assert.Equal(ruby + 5, ReceivedData.inst.myData.ruby);

			Run("click AlertPopup.OnOk", "wait 0.5");
			Assert.False(Rows().ContainsKey(eMailType.RUBY_GIFT));
			Assert.Equal(count - 1, ServerAccount().mails.Count);
			Assert.Equal((count - 1).ToString(), Find<Lobby>().txtMailCount.text);

			// The coupon mail shows its code and sends nothing.
			Rows()[eMailType.CODE_EVENT].SendMessage("UseButtonState");
			Run("waitfor CoffeeCouponPopup 10");
			Assert.Equal("COFFEE-1234-5678", Find<CoffeeCouponPopup>().codeText.text);
			Assert.Equal(count - 1, ServerAccount().mails.Count);
		}

		[Fact]
		public void KeyMailsBeyondTheMaximumAndExpiredMailsAreRefused()
		{
			// Two friends have sent a key each (FriendsList's keys): one row.
			beforeReturning = a =>
			{
				host.Logic.AddMail(a, eMailType.TICKET_RESPONSE, 1, "", "Mina", DateTime.Now, DateTime.Now.AddDays(3));
				host.Logic.AddMail(a, eMailType.TICKET_RESPONSE, 1, "", "Joon", DateTime.Now, DateTime.Now.AddDays(3));
			};
			EnterLobby("Mailer02");
			Run("click Lobby.OnClickMailbox", "waitfor MailboxScrollController 10", "wait 0.2");
			Account account = ServerAccount();
			Assert.Equal(host.Logic.data.settings.max_oxygen, account.ticket);
			Assert.Equal(2, Rows()[eMailType.TICKET_RESPONSE]._mailList.Count);

			// The keys are full: the client refuses, nothing is sent.
			Rows()[eMailType.TICKET_RESPONSE].SendMessage("UseButtonState");
			Run("waitfor AlertPopup 10");
			Assert.Equal(TextManager.GetText("txtMail_KeyIsFull"), Find<AlertPopup>().commentText.text);
			Run("click AlertPopup.OnOk", "wait 0.2");
			Assert.Equal(2, account.mails.FindAll(m => m.mail_type == eMailType.TICKET_RESPONSE).Count);

			// A mail that expired while the mailbox was open: the server refuses it, the row goes without a reward.
			int gold = account.gold;
			account.mails.Find(m => m.mail_type == eMailType.GOLD_EVENT).end_at = DateTime.Now.AddSeconds(-1);
			Rows()[eMailType.GOLD_EVENT].SendMessage("UseButtonState");
			Run("waitfor AlertPopup 10");
			Assert.Equal(TextManager.GetText("txtMail_DB_MISSMATCH"), Find<AlertPopup>().commentText.text);
			Run("click AlertPopup.OnOk", "wait 0.5");
			Assert.False(Rows().ContainsKey(eMailType.GOLD_EVENT));
			Assert.Equal(gold, ServerAccount().gold);
			Assert.Equal(gold, ReceivedData.inst.myData.gold);
		}

		static Dictionary<eMailType, MailboxItemTemplate> Rows()
		{
			Dictionary<eMailType, MailboxItemTemplate> rows = new Dictionary<eMailType, MailboxItemTemplate>();
			foreach (MailboxItemTemplate row in UnityEngine.Object.FindObjectsOfType<MailboxItemTemplate>())
			{
				rows[row._mailType] = row;
			}
			return rows;
		}

		// ---- the notices ----

		[Fact]
		public void AdminNoticesOfTheLanguageAndDatesShowOneAfterAnotherAndThePictureNoticeOnce()
		{
			// A new app has shown no admin notice yet.
			GlobalVar.lastSendedIndexOfAdminNotice = 0;
			LogInAsGuest();
			Run("type NicknamePopup.uiTextInput Notes01", "click NicknamePopup.OnClickStartButton",
				"waitfor NicknameConfirmPopup 10", "click NicknameConfirmPopup.OnClickOK", "waitfor Load._isLoginFinished 120");

			// lobby.json: 1 and 4 are English and current; 2 is Korean, 3 has ended.
			AdminNotice notice = Find<AdminNotice>();
			List<string> shown = new List<string>();
			while (notice.objAdminNotice.activeSelf && shown.Count < 5)
			{
				shown.Add(notice.txtHead.text + ": " + notice.txtBody.text);
				Run("click AdminNotice.OnClickConfirm");
			}
			List<L_AdminNotice> all = host.Logic.data.lobby.admin_notices;
			Assert.Equal(new[] { all[0].title + ": " + all[0].body, all[3].title + ": " + all[3].body }, shown);

			// The config's picture notice (MAIN): "don't show today" keeps it closed at the next login.
			Assert.True(Find<Notice>() != null, "no picture notice\n" + output);
			// A tap on its picture opens the notice's page.
			Run("click Notice.OnClickPictureSprite");
			Assert.Contains("Application.OpenURL " + host.CdnUrl + "notice/main.html", output.ToString());
			Run("click Notice.OnClickCheckBox", "click Notice.OnClickSkipButton", "wait 0.2");
			Assert.True(Find<Notice>() == null, "the picture notice is still open\n" + output);
			Run("key N tap", "waitfor AlertPopup 10", "click AlertPopup.OnOk", "wait 1", "waitfor Load._isLoginFinished 120", "wait 0.5");
			Assert.True(Find<Notice>() == null, "the picture notice opened again\n" + output);
			Assert.False(Find<AdminNotice>().objAdminNotice.activeSelf, "the admin notices opened again\n" + output);
		}
	}
}
