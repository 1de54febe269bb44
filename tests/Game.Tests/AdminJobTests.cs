using System;
using System.Collections.Generic;
using System.Reflection;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// O1-O3: the admin console of the settings popup, its orders to the server, and the two test modes it switches on.
	public class AdminJobTests : JobTest, IDisposable
	{
		/// <summary>The server's game config says QA, as a run asks for with SERVER_MODE=QA: the admin button shows.</summary>
		void QaServer()
		{
			host.Logic.data.settings.selected_mode = eModeType.QA;
		}

		/// <summary>Opens the settings popup and its console, types the text and presses GO.</summary>
		void Console(string text)
		{
			Run("click Lobby.OnClickSetting", "waitfor AdminCheater 5", "click AdminCheater.OnCheat", "type AdminCheater.cheatMessage " + text,
				"click AdminCheater.OnClickSend");
		}

		static string Field()
		{
			return Find<AdminCheater>() == null ? null : (string)typeof(AdminCheater).GetField("cheatMessage",
				BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<AdminCheater>());
		}

		[Fact]
		public void ConsoleOrdersChangeTheAccountAndTheReloadedLobbyShowsThem()
		{
			QaServer();
			EnterLobby("Tester14");
			int mails = ServerAccount().mails.Count;

			Console("g 5000");
			Run("wait 1");
			Assert.Equal(5000, ServerAccount().gold);
			Assert.Equal("5,000", Find<TopArea>().goldText.text);

			Console("m 3");
			Run("wait 1");
			Assert.Equal(mails + 3, ServerAccount().mails.Count);
			Assert.Equal(mails + 3, ReceivedData.inst.myData.myMails.Count);

			// "i 101 3 2": Lamp 3 at level 2 is added; Lamp 1 stays.
			Console("i 101 3 2");
			Run("wait 1");
			Assert.Contains(ServerAccount().structs, s => s.struct_idx == 101 && s.item_idx == 3 && s.level == 2);
			Assert.Contains(ServerAccount().structs, s => s.struct_idx == 101 && s.item_idx == 1);
		}

		[Fact]
		public void AutoplayPlaysASongToAFullCombo()
		{
			QaServer();
			EnterLobby("Tester19");
			// The lobby's last welcome popup closes first: the play button takes no touch under a popup.
			Run("waitfor StarterPackagePopup 10", "click StarterPackagePopup.OnClickClose");
			Console("a");
			Assert.Equal("AutoPlay Cheat ON", Field());
			Run("click SettingPopup.OnBack", "wait 1", "click Lobby.OnClickPlayButton", "waitfor GameItemShop 10", "wait 1",
				"click GameItemShop.OnClickPlayButton", "waitfor NoteController.isPlaying 30");
			int notes = Find<NoteController>().noteTotal;
			Run("waitfor Result 30", "wait 0.5");

			ResultBoard.BoardList board = ResultBoard.Instance.sBoard;
			Assert.True(notes > 0);
			Assert.Equal(notes, board._maxCombo);
			Assert.Equal(notes, board._judgementCount[0]);
			Assert.Equal(notes + " / 0 / 0 / 0 / 0", Find<Result>().txtJudgement.text);
		}

		[Fact]
		public void LiveServerHidesTheAdminButton()
		{
			EnterLobby("Tester15");
			Run("click Lobby.OnClickSetting", "wait 0.5");

			Assert.False(Find<SettingPopup>().objAdminCheat.activeSelf);
			Assert.True(Find<AdminCheater>() == null, "the console can be opened\n" + output);
		}

		[Fact]
		public void MalformedOrderSendsNothingAndARefusedOneChangesNothing()
		{
			QaServer();
			EnterLobby("Tester16");
			Account account = ServerAccount();
			int gold = account.gold;

			// A missing number, a letter of no command: the field says so and nothing goes to the server.
			foreach (string text in new string[] { "g", "g 1 2", "k 5" })
			{
				Run("click Lobby.OnClickSetting", "waitfor AdminCheater 5", "click AdminCheater.OnCheat", "type AdminCheater.cheatMessage " + text,
					"click AdminCheater.OnClickSend", "wait 0.3");
				Assert.Equal("Command Error :)", Field());
				Run("click SettingPopup.OnBack", "wait 0.2");
			}
			Assert.Equal(gold, account.gold);

			// "?" shows the help.
			Run("click Lobby.OnClickSetting", "waitfor AdminCheater 5", "click AdminCheater.OnCheat", "type AdminCheater.cheatMessage ?",
				"click AdminCheater.OnClickSend");
			Assert.StartsWith("Command:", Field());
			Run("click SettingPopup.OnBack", "wait 0.2");

			// The server refuses a decoration that does not exist and a negative gold.
			foreach (string text in new string[] { "i 999 1 1", "g -5" })
			{
				Console(text);
				Run("wait 1");
				Assert.Equal("FAILED", Field());
				Run("click SettingPopup.OnBack", "wait 0.2");
			}
			Assert.Equal(gold, account.gold);
			Assert.DoesNotContain(account.structs, s => s.struct_idx == 999);
		}

		[Fact]
		public void TipTestModeStepsThroughTheTips()
		{
			QaServer();
			EnterLobby("Tester17");
			Console("t");
			Assert.Equal("TipDialog Cheat ON", Field());
			Run("click Lobby.OnClickGachaButton", "waitfor TipDialog 10", "wait 0.5");

			Assert.True(Find<TipDialog>().objTestButton.activeSelf);
			Run("click TipDialog.OnClickSetNextText");
			Assert.Equal(TextManager.GetText("txtTipGacha_0"), Find<TipDialog>().txtTipBody.text);
			Run("click TipDialog.OnClickSetNextText");
			Assert.Equal(TextManager.GetText("txtTipGacha_1"), Find<TipDialog>().txtTipBody.text);
		}

		[Fact]
		public void GachaResultTestModeStepsThroughTheThemesDecorations()
		{
			QaServer();
			EnterLobby("Tester18");
			Console("r");
			Assert.Equal("GachaResult Cheat ON", Field());
			Run("click SettingPopup.OnBack", "click Lobby.OnClickGachaButton", "waitfor GachaMachine 10", "wait 0.5");
			GachaMachine machine = Find<GachaMachine>();
			Assert.True(machine.objTestButton.activeSelf);

			// The decorations of the theme on show, slot by slot, item by item: four presses reach the second slot.
			List<string> expected = new List<string>();
			for (int slot = 1; expected.Count < 4; slot++)
			{
				L_StructData piece = host.Logic.data.structs.Find(s => s.used_theme == DataManager.inst.themeIdx && s.slot_number == slot);
				expected.AddRange(piece.item_info.ConvertAll(i => TextManager.GetText(i.image_asset)));
			}
			for (int i = 0; i < 4; i++)
			{
				Run("click GachaMachine.OnClickSetNextResult", "wait 0.2");
				Assert.Equal(expected[i], machine.txtResultItemName_Newest.text);
				Assert.True(machine.obj_resultSet.activeSelf, "no result shown\n" + output);
				Assert.False(machine.isGachaPlaying);
			}
		}

		void IDisposable.Dispose()
		{
			// The console's switches are the game's statics: the next test starts with them off.
			GlobalVar.ingame_autoPlay = false;
			GlobalVar.ingame_fastMode = false;
			GlobalVar.tipDialog_TestMode = false;
			GlobalVar.gachaResult_TestMode = false;
			GlobalVar.friendsHeartSendRemindTime = 0;
			Dispose();
		}
	}
}
