/*
 * Runs end-to-end tests that drive the game client through JobTest's command strings (click,
 * waitfor, wait, touch) against a host server and the Device class that plays the phone's platform
 * services. The tests check screen texts, the server's Account, the client's ReceivedData copy and
 * the captured output log. ServicesJobTests covers ruby and package purchases, push, log-out,
 * member conversion and unregistering, platform pages, leaderboard reports and pending receipts,
 * each starting from EnterLobby. StoreRuleTests calls GameLogic directly, using a temporary
 * paid-orders file per test, and checks purchase limits and that an order is credited at most
 * once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DeviceStandIn;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The phone's services through the device stand-in, from the lobby as the player reaches it.
	public class ServicesJobTests : JobTest
	{
		/// <summary>
		/// Collects the text of each UI.Text that FindObjectsOfType returns (by default only active
		/// objects), in no set order. The package test uses it to ask whether a label shows
		/// anywhere on screen.
		/// </summary>
		static List<string> Texts()
		{
			List<string> texts = new List<string>();
			foreach (UnityEngine.UI.Text t in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
			{
				texts.Add(t.text);
			}
			return texts;
		}

		/// <summary>
		/// Waits up to 10 seconds for an AlertPopup and returns its message, so purchase tests can
		/// compare it with the formatted TextManager string.
		/// </summary>
		string Alert()
		{
			Run("waitfor AlertPopup 10");
			return Find<AlertPopup>().commentText.text;
		}

		[Fact]
		public void UnpaidRubyPurchaseEndsInTheFailureMessageWithNothingCredited()
		{
			EnterLobby("Ruby01");
			// The balance before buying; every later check compares against it, because nothing
			// should be credited.
			int ruby = ServerAccount().ruby;
			Run("click TopArea.OnClickRubyChargeButton", "waitfor DiamondScrollController 10", "click DiamondScrollController.OnClickDiamondBuyButton 0");

			// a guest is warned that the purchase is lost with the account
			Assert.Contains(TextManager.GetText("txtUnRegisterAccount"), Find<ConfirmPopup>().commentText.text);
			Run("click ConfirmPopup.OnOk");

			// Device.Paid stays false here, so the alert shows the failure format filled with
			// Device.NotPaidCode. The server account and the client copy keep their balance, and
			// no IAP request has reached the server yet.
			Assert.Equal(string.Format(TextManager.GetText("txtChargeShopFailedToBuy"), Device.NotPaidCode), Alert());
			Assert.Equal(ruby, ServerAccount().ruby);
			Assert.Equal(ruby, ReceivedData.inst.myData.ruby);
			Assert.DoesNotContain("C2G_RequestPurchaseStoveIAP", output.ToString());

			// A callback that no store call made, with an order id of the store's shape, credits nothing.
			Run("click AlertPopup.OnOk", "click StoveAction.BuyCallBack {\"return_code\":0,\"return_message\":\"\",\"order_id\":\"order-1-gsp_ttd_dia_100\"}", "wait 1");
			// This callback does send the IAP request, but the server credits nothing for an order
			// that was never paid.
			Assert.Contains("C2G_RequestPurchaseStoveIAP", output.ToString());
			Assert.Equal(ruby, ServerAccount().ruby);
		}

		[Fact]
		public void PaidRubyPurchaseIsCreditedByTheServerAndReported()
		{
			EnterLobby("Ruby02");
			int ruby = ServerAccount().ruby;
			// Device.Paid makes the payment succeed. Row 1 of the diamond list is the product that
			// the log line below names as 100 Diamonds.
			Device.Paid = true;
			Run("click TopArea.OnClickRubyChargeButton", "waitfor DiamondScrollController 10",
				"click DiamondScrollController.OnClickDiamondBuyButton 1", "click ConfirmPopup.OnOk");

			// 100 rubies and 10 bonus
			Assert.Equal(string.Format(TextManager.GetText("txtSucceededBuyRuby"), 110), Alert());
			// The server and the client copy both move by the 110 credited: for example, a start
			// of 10 rubies ends at 120.
			Assert.Equal(ruby + 110, ServerAccount().ruby);
			Assert.Equal(ruby + 110, ReceivedData.inst.myData.ruby);
			Assert.Contains("Device: stove.sendPayment 100 Diamonds", output.ToString());
		}

		[Fact]
		public void PackageRowsAreGreyedWithTheirReasonsAndAPaidPackageCreditsEachRewardThenTheNewTheme()
		{
			EnterLobby("Pack01");
			Account account = ServerAccount();
			// Purchase histories are written straight onto the server account before the shop
			// opens: the startpak entry is 100 days back, and the 5500pak entry is 10 days and an
			// hour back. The rows are then expected to show already-bought and a 20-day wait.
			account.purchases["gsp_ttd_dia_startpak"] = new List<DateTime> { GameLogic.Now.AddDays(-100) };
			account.purchases["gsp_ttd_dia_5500pak"] = new List<DateTime> { GameLogic.Now.AddDays(-10).AddHours(-1) };
			int ruby = account.ruby;
			Run("click Lobby.OnClickShop", "waitfor PackageScrollController 10", "wait 1");

			List<string> texts = Texts();
			Assert.Contains(TextManager.GetText("txtChargeShopPackageAlreadyBought"), texts);
			Assert.Contains(string.Format(TextManager.GetText("txtChargeShopPackageNotAvailableMonth"), 20), texts);
			// No theme package has been bought yet, so the theme-bought label must be absent until
			// the package below is paid.
			Assert.DoesNotContain(TextManager.GetText("txtCharageShopPackageThemeBought"), texts);

			// the Superband pack: 100 rubies and the Neon Beach theme
			Device.Paid = true;
			Run("click PackageScrollController.OnClickPackageBuyButton 1", "click ConfirmPopup.OnOk");
			Assert.Equal(string.Format(TextManager.GetText("txtSucceededBuyRuby"), 100), Alert());
			Assert.Equal(ruby + 100, ServerAccount().ruby);
			// The server records theme 2 at once. The client's ruby is checked only after the
			// alert closes and NewThemeOpen appears.
			Assert.Contains(ServerAccount().themes, t => t.theme_idx == 2);
			Run("click AlertPopup.OnOk", "waitfor NewThemeOpen 10");
			Assert.Equal(ruby + 100, ReceivedData.inst.myData.ruby);

			// Reopening the shop rebuilds the rows, and the bought package's row now shows the
			// theme-bought label.
			Run("click NewThemeOpen.OnClickOK", "wait 1", "click Lobby.OnClickShop", "waitfor PackageScrollController 10", "wait 1");
			Assert.Contains(TextManager.GetText("txtCharageShopPackageThemeBought"), Texts());
		}

		[Fact]
		public void PushIsSwitchedOffAndOnAndTheSelectedSideShows()
		{
			EnterLobby("Push01");
			Run("click Lobby.OnClickSetting", "waitfor SettingPush 10", "wait 1");
			SettingPush push = Find<SettingPush>();
			// The popup opens with On selected, so its label is yellow.
			Assert.Equal(Color.yellow, push.txtOn.color);

			// After OnClickedOff the colours swap: the selected label turns yellow and the other
			// white, and the selected button grey and the other white. The choice is also written
			// as "push":false into the Device state file in the test's data folder.
			Run("click SettingPush.OnClickedOff", "wait 1");
			Assert.Equal(Color.yellow, push.txtOff.color);
			Assert.Equal(Color.white, push.txtOn.color);
			Assert.Equal(Color.gray, push.btnOff.color);
			Assert.Equal(Color.white, push.btnOn.color);
			Assert.Contains("\"push\":false", File.ReadAllText(Path.Combine(dataDir, Device.StateFileName)));

			Run("click SettingPush.OnClickedOn", "wait 1");
			Assert.Equal(Color.yellow, push.txtOn.color);
		}

		[Fact]
		public void LogOutEndsAtTheLoginButtons()
		{
			EnterLobby("Out01");
			Run("click Lobby.OnClickSetting", "waitfor SettingPopup 10", "click SettingPopup.OnClickLogOutButton",
				"click ConfirmPopup.OnOk", "wait 2", "waitfor Load.guestLoginButton 20");
			// Logging out returns to the load screen's guest login button, and StoveManager holds
			// no user status any more.
			Assert.Null(StoveManager.inst.getUserStatus);
		}

		[Fact]
		public void GuestBecomesAMemberLogsInAgainAndUnregistersWhichDeletesTheAccount()
		{
			EnterLobby("Member01");
			// A second account is made directly through the server logic. Its userIndex is
			// compared at the end with the index of an account created after this one is deleted.
			int other = host.Logic.Login(new C2L_Login { usn = "other" }).userIndex;
			Run("click Lobby.OnClickSetting", "waitfor SettingPopup 10", "click SettingPopup.OnMemberConversion",
				"wait 1", "waitfor Load._isLoginFinished 60");
			// Member conversion runs the login again; afterwards the status's account_type reads 1
			// and the nickname is kept.
			Assert.Equal(1, StoveManager.inst.getUserStatus.login_info.account_type);
			Assert.Equal("Member01", ReceivedData.inst.myData.nickname);

			Run("click Stage.OnTapToStartButton", "waitfor Lobby 60", "wait 3", "click Lobby.OnClickSetting", "waitfor SettingPopup 10", "wait 1");
			SettingPopup settings = Find<SettingPopup>();
			// For the converted account, settings show Unregister and hide MemberConversion.
			Assert.True(settings.obj_Unregister.activeSelf);
			Assert.False(settings.obj_MemberConversion.activeSelf);

			Run("click SettingPopup.OnClickUnregister", "waitfor UnregisterPopup 10", "click UnregisterPopup.OnClickUnregister",
				"wait 2", "waitfor Load.guestLoginButton 20");
			// Unregistering removes the account for this usn on the server.
			Assert.Null(host.Logic.AccountByUsn(usn));
			// The next new account has a number of its own.
			Assert.NotEqual(other, host.Logic.Login(new C2L_Login { usn = "after" }).userIndex);
		}

		[Fact]
		public void PlatformPagesOpenAndReportClosed()
		{
			EnterLobby("Page01");
			// A tap while the theme carousel moves is ignored.
			Run("click ScrollCameraController.OnClickRight", "wait 0.1", "click Lobby.OnClickSpotCoupon", "wait 1");
			// The coupon tap made during the carousel move sends no launch request: the coupon's
			// ui_num is absent from the log.
			Assert.DoesNotContain("\"ui_num\":" + (int)NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_COUPON + "}", output.ToString());
			Run("click Lobby.OnClickSpotCoupon", "wait 1", "click Lobby.OnClickStoveEventButton", "wait 1",
				"click Lobby.OnClickSetting", "waitfor SettingPopup 10", "click SettingPopup.OnHelpDesk", "wait 1",
				"click SettingPopup.OnClickHelper", "wait 1");
			// Each page opened logs a launch request carrying its LAUNCHUI value as ui_num, and
			// the loop requires all four values in the log.
			string log = output.ToString();
			foreach (NativeCall_Stove.LAUNCHUI ui in new[] { NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_COUPON, NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_EVENT,
				NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_INQUIRY, NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_FAQ })
			{
				Assert.Contains("\"ui_num\":" + (int)ui + "}", log);
			}
		}

		[Fact]
		public void LeaderboardAndAchievementsReachGameCenterWithTheReportedScores()
		{
			EnterLobby("Rank01");
			// Reports are made straight through NativeCall_GameCenter before any screen opens, so
			// the leaderboard view can log the reported score.
			NativeCall_GameCenter.Instance.ReportScore(NativeCall_GameCenter.RANKING_TYPE.RANKING_TOUCHPIG, "12");
			NativeCall_GameCenter.Instance.ReportProgress("first_play");
			Run("click Lobby.OnClickLeaderBoard", "wait 1", "click Lobby.OnClickAchievements", "wait 1",
				"click Lobby.OnClickSetting", "waitfor SettingPopup 10", "click SettingPopup.OnClickAchievements_aos", "wait 1");
			string log = output.ToString();
			Assert.Contains("Device: gamecenter.showLeaderBoard : score pig 12", log);
			// The achievements view is opened twice, from the lobby and from settings, so the line
			// must occur exactly twice. Split yields one more piece than there are matches.
			Assert.Equal(2, log.Split("Device: gamecenter.ShowAchievement : achievement first_play\n").Length - 1);
			// The phone keeps what was reported in its data folder: the next start's board lists it.
			Device.Register(Device.Settings);
			Assert.Equal(new List<string> { "score pig 12", "achievement first_play" }, Device.GameCenterReports);
		}

		[Fact]
		public void PendingStoreReceiptIsCreditedAtLoginOnce()
		{
			Device.PendingReceipts.Add("order-1-gsp_ttd_dia_30");
			EnterLobby("Pend01");
			// the receipt was sent at both logins of EnterLobby; only the first credited it
			Assert.Equal(new List<string> { "order-1-gsp_ttd_dia_30" }, ServerAccount().orders);
			// Two sends of the receipt give three pieces when the log is split on that line.
			Assert.Equal(2, output.ToString().Split("Receive_Appstore msg = order-1-gsp_ttd_dia_30").Length - 1);
			// The check is at least rather than equal, leaving room for other credits on the way
			// to the lobby on top of the new-account ruby plus 30.
			Assert.True(ServerAccount().ruby >= host.Logic.data.settings.new_account.ruby + 30);
		}
	}

	// The server's store rules: package limits, and an order credited once, only when the store gave it.
	public class StoreRuleTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each test gets a new GameLogic and no
		/// accounts carry over.
		/// </summary>
		readonly GameLogic logic = new GameLogic(GameData.Load(ServerHost.DefaultDataDir));

		// The orders the store was paid for (as the device stand-in keeps them).
		public StoreRuleTests()
		{
			// A new temporary file for each test, deleted in Dispose; GameLogic reads the paid
			// orders from it.
			logic.PaidOrdersFile = Path.GetTempFileName();
			File.WriteAllLines(logic.PaidOrdersFile, new[] { "order-1-gsp_ttd_dia_startpak", "order-2-gsp_ttd_dia_startpak", "order-5-gsp_ttd_dia_indipak", "order-6-gsp_ttd_dia_30" });
		}

		public void Dispose()
		{
			File.Delete(logic.PaidOrdersFile);
		}

		/// <summary>
		/// Logs in through the server logic, which makes the account for a new usn, then fetches
		/// that account by usn.
		/// </summary>
		Account NewAccount(string usn)
		{
			logic.Login(new C2L_Login { usn = usn });
			return logic.AccountByUsn(usn);
		}

		[Fact]
		public void PackageLimitsHoldOnceForeverAndMonthFor30Days()
		{
			List<DateTime> none = new List<DateTime>();
			List<DateTime> longAgo = new List<DateTime> { GameLogic.Now.AddDays(-400) };
			List<DateTime> days29 = new List<DateTime> { GameLogic.Now.AddDays(-29) };
			List<DateTime> days31 = new List<DateTime> { GameLogic.Now.AddDays(-31) };

			// ONCE and ACCOUNT are reached by any earlier purchase, even 400 days back. MONTH is
			// reached at 29 days but not at 31. NONE is not reached at 29 days.
			Assert.False(GameLogic.IsLimitReached(ePurchaseLimitType.ONCE, none));
			Assert.True(GameLogic.IsLimitReached(ePurchaseLimitType.ONCE, longAgo));
			Assert.True(GameLogic.IsLimitReached(ePurchaseLimitType.ACCOUNT, longAgo));
			Assert.True(GameLogic.IsLimitReached(ePurchaseLimitType.MONTH, days29));
			Assert.False(GameLogic.IsLimitReached(ePurchaseLimitType.MONTH, days31));
			Assert.False(GameLogic.IsLimitReached(ePurchaseLimitType.NONE, days29));
		}

		[Fact]
		public void PackageOrderPastItsLimitIsRefusedAndNothingIsCredited()
		{
			Account account = NewAccount("limit");
			// order-1 is in the paid file, so the first startpak order succeeds with code 0.
			G2C_RequestPurchaseStovePackageItemAck first = (G2C_RequestPurchaseStovePackageItemAck)logic.Handle(account,
				new C2G_RequestPurchaseStovePackageItem { order_id = "order-1-gsp_ttd_dia_startpak", signature = " " });
			Assert.Equal(0, first.result_code);
			int ruby = account.ruby, gold = account.gold;

			G2C_RequestPurchaseStovePackageItemAck again = (G2C_RequestPurchaseStovePackageItemAck)logic.Handle(account,
				new C2G_RequestPurchaseStovePackageItem { order_id = "order-2-gsp_ttd_dia_startpak", signature = " " });
			// order-2 is paid too, but a second startpak hits the limit. The result is
			// PackageLimitReached, result_ruby equals the unchanged balance, gold is untouched and
			// still only one purchase is recorded.
			Assert.Equal(GameLogic.PackageLimitReached, again.result_code);
			Assert.Equal(ruby, again.result_ruby);
			Assert.Equal(gold, account.gold);
			Assert.Single(account.purchases["gsp_ttd_dia_startpak"]);
		}

		[Fact]
		public void UnpaidUnknownOrUsedOrdersCreditNothing()
		{
			Account account = NewAccount("orders");
			Account other = NewAccount("other");
			int ruby = account.ruby;
			// The IAP request refuses every id here. That includes an empty id, a null id, an id
			// without a product, a bare product id and order numbers not in the file. It also
			// includes order-5-gsp_ttd_dia_indipak, which is in the paid file but is refused on
			// this path.
			foreach (string unpaid in new[] { "", null, "order-5-", "order-5-gsp_ttd_dia_indipak", "order-5-gold01", "gsp_ttd_dia_30", "order-1-gsp_ttd_dia_100" })
			{
				G2C_RequestPurchaseStoveIAPAck refused = (G2C_RequestPurchaseStoveIAPAck)logic.Handle(account, new C2G_RequestPurchaseStoveIAP { order_id = unpaid, signature = " " });
				Assert.Equal(GameLogic.OrderRefused, refused.result_code);
			}
			Assert.Equal(ruby, account.ruby);

			// order-6 is in the file, so it credits once: result_ruby is the starting balance plus
			// 30.
			G2C_RequestPurchaseStoveIAPAck paid = (G2C_RequestPurchaseStoveIAPAck)logic.Handle(account, new C2G_RequestPurchaseStoveIAP { order_id = "order-6-gsp_ttd_dia_30", signature = " " });
			Assert.Equal(0, paid.result_code);
			Assert.Equal(ruby + 30, paid.result_ruby);

			// the same order again, on this account or another, and as a pending receipt
			Assert.Equal(GameLogic.OrderRefused, ((G2C_RequestPurchaseStoveIAPAck)logic.Handle(account, new C2G_RequestPurchaseStoveIAP { order_id = "order-6-gsp_ttd_dia_30" })).result_code);
			Assert.Equal(GameLogic.OrderRefused, ((G2C_RequestPurchaseStoveIAPAck)logic.Handle(other, new C2G_RequestPurchaseStoveIAP { order_id = "order-6-gsp_ttd_dia_30" })).result_code);
			// The payment request carrying the same id in data_field is refused as well, so the
			// order is credited exactly once across accounts and request kinds.
			Assert.Equal(GameLogic.OrderRefused, ((G2C_RequestPurchasePaymentAck)logic.Handle(other, new C2G_RequestPurchasePayment { data_field = "order-6-gsp_ttd_dia_30" })).return_code);
			Assert.Equal(ruby + 30, account.ruby);
		}
	}
}
