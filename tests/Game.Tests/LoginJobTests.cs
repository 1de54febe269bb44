using System.Collections.Generic;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The login: the program as the player runs it, in-process against the server stand-in on free ports.
	public class LoginJobTests : JobTest
	{
		[Fact]
		public void NewDeviceLogsInSetsANicknameAndReachesTheLobbyWithTheServersMoney()
		{
			// A theme's background string whose second entry has two position values: its first entry is kept.
			host.Logic.data.themes[3].bg_uv = "0,138,10|720,504,2_0,247|0,0,0_0,-632,8|720,776,2";
			EnterLobby("Tester01", false);
			Assert.Single(ReceivedData.inst.slotPositionInfo_bg.getSlotInfos(4).slots);

			Account account = ServerAccount();
			Assert.Equal("Tester01", account.nickname);
			Assert.Equal(account.gold, ReceivedData.inst.myData.gold);
			Assert.Equal(account.ruby, ReceivedData.inst.myData.ruby);
			Assert.Equal(account.ticket, ReceivedData.inst.myData.ticket);

			// A new account plays the tutorial first: its top bar shows no gold and 10 rubies fewer (TopArea.SetValue).
			Assert.True(ReceivedData.inst.isTutorialMode);
			TopArea top = Find<TopArea>();
			Assert.True(top != null, "no top bar\n" + output);
			Assert.Equal("0", top.goldText.text);
			Assert.Equal(Shown(account.ruby - 10), top.rubyText.text);
			Assert.Equal(Shown(account.ticket), top.ticketText.text);

			// No themes yet: each slot type gets the built-in layout, and the theme list stays empty.
			List<ThemeData> none = new List<ThemeData>();
			new SlotPositionInfo().setSlotOfAll(none, e_SlotPositionType.Item);
			SlotPositionInfo backgrounds = new SlotPositionInfo();
			backgrounds.setSlotOfAll(none, e_SlotPositionType.Bg);
			Assert.Empty(none);
			Assert.Equal(3, backgrounds.getSlotInfos(0).slots.Count);
		}

		[Fact]
		public void ReturningAccountReachesTheLobbyPastTheTutorialWithItsMoney()
		{
			EnterLobby("Tester02");

			Account account = ServerAccount();
			Assert.False(ReceivedData.inst.isTutorialMode);
			Assert.Equal(Shown(account.gold), Find<TopArea>().goldText.text);
		}

		[Fact]
		public void TakenNicknameIsRefusedAndThePopupOpensAgain()
		{
			LogInAsGuest();
			Run("type NicknamePopup.uiTextInput Mina", "click NicknamePopup.OnClickStartButton",
				"waitfor NicknameConfirmPopup 10", "click NicknameConfirmPopup.OnClickOK", "waitfor AlertPopup 10");

			AlertPopup alert = Find<AlertPopup>();
			Assert.Equal(TextManager.GetText(GameLogic.NicknameTaken.ToString()), alert.commentText.text);
			Assert.True(Find<NicknamePopup>() == null, "the nickname popup is still open\n" + output);

			Run("click AlertPopup.OnOk", "waitfor NicknamePopup 10");
			Assert.True(Find<AlertPopup>() == null, "the alert is still open\n" + output);
			Assert.Equal(string.Empty, ServerAccount().nickname);
		}
	}
}
