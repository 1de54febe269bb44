using System;
using System.Collections.Generic;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The friends popup from the lobby, against the server stand-in's other users (users.json).
	public class FriendsJobTests : JobTest
	{
		/// <summary>
		/// xUnit builds a new instance for every fact, so this reset runs before each test: with
		/// the last fetch at DateTime.MinValue, the elapsed time is far past 130 s and the lobby
		/// fetches the friends again.
		/// </summary>
		public FriendsJobTests()
		{
			// The lobby fetches the friends at most every 130 s; an earlier test of this process may have fetched them.
			GlobalVar.dtPrevGetFriendsListTime = DateTime.MinValue;
		}

		void OpenFriends()
		{
			// The wait after the popup appears gives it time to get its lists and build its rows
			// before any assertion reads them.
			Run("click Lobby.OnClickFriends", "waitfor Friends 10", "wait 1");
		}

		/// <summary>
		/// Each popup has its own ItemDef type, hence three overloads. Each returns the nicknames
		/// shown, in row order, so the assertions check the order as well as the names.
		/// </summary>
		static List<string> Names(List<FriendsList.ItemDef> rows)
		{
			return rows.ConvertAll(r => r.txtNickName.text);
		}

		static List<string> Names(List<FriendsRequest.ItemDef> rows)
		{
			return rows.ConvertAll(r => r.txtNickName.text);
		}

		static List<string> Names(List<FriendsSearch.ItemDef> rows)
		{
			return rows.ConvertAll(r => r.txtNickName.text);
		}

		/// <summary>
		/// Returns the first link on that account with the given nickname number, or null when
		/// there is none. The tests read null as the link having been removed.
		/// </summary>
		static Friend Link(Account account, long nicknameNo)
		{
			return account.friends.Find(f => f.nickname_no == nicknameNo);
		}

		/// <summary>Another player who has played: an account with a nickname, as its own client would make it.</summary>
		Account OtherPlayer(string nickname)
		{
			// The usn and device serial both come from the nickname, so each new nickname logs in
			// a separate account, which AccountByUsn then fetches.
			host.Logic.Login(new C2L_Login { usn = "other-" + nickname, device_serial = "other-" + nickname });
			Account other = host.Logic.AccountByUsn("other-" + nickname);
			// The new account gets its nickname only through this request, and searches and asks
			// go by nickname.
			host.Logic.Handle(other, new C2G_RequestUpdateNickName { nickname = nickname, profile_img_url = string.Empty });
			return other;
		}

		[Fact]
		public void FriendListShowsTheFriendsWithPicturesSendsKeysAndDeletesAFriend()
		{
			EnterLobby("Friend18");
			OpenFriends();
			// Closed and opened again within the lobby's 130 s (from the cached list): the new popup builds its rows.
			Run("click Friends.OnClickClose", "wait 0.5");
			OpenFriends();

			FriendsList list = Find<FriendsList>();
			Assert.Equal(new[] { "Mina", "Joon", "Sora" }, Names(list.itemDefs));
			Assert.Equal(string.Format(TextManager.GetText("txtFriendsCount"), 3, TextManager.GetText("txtFriendsMAX_COUNT")), list.txtFriendsCount.text);
			// Rows and items share an index. For row 0 the expected picture is an object named
			// "ProfileImage-URL:" + CdnUrl + "profile/9001.png", parented to items[0].
			for (int i = 0; i < list.items.Count; i++)
			{
				string picture = "ProfileImage-URL:" + host.CdnUrl + "profile/900" + (i + 1) + ".png";
				Assert.True(new List<GameObject>(Headless.AllObjects()).Exists(o => o.name == picture && o.transform.parent == list.items[i]), "no picture on row " + i + "\n" + output);
			}

			Run("click FriendsList.OnClickSendOfAll", "waitfor AlertPopup 10");
			Assert.Equal(string.Format(TextManager.GetText("txtFriendsHeartSendSucc_ANY"), 3), Find<AlertPopup>().commentText.text);
			Assert.All(list.itemDefs, r => Assert.Equal(Color.gray, r.heartSprite.color));
			// Only dates are compared, so every accepted link (status 1) passes whatever the time
			// of day of the send.
			Assert.All(ServerAccount().friends.FindAll(f => f.status == 1), f => Assert.Equal(GameLogic.Now.Date, f.ticket_sent_at.Date));

			// The delete box of row 0 asks for confirmation first, and then reports the result in
			// an alert that must be closed.
			Run("click AlertPopup.OnOk", "wait 0.2", "click FriendsList.OnClickDeleteBox 0", "waitfor ConfirmPopup 10", "click ConfirmPopup.OnOk",
				"waitfor AlertPopup 10", "click AlertPopup.OnOk", "wait 0.5");
			Assert.Null(Link(ServerAccount(), 9001));
			Assert.Equal(new[] { "Joon", "Sora" }, Names(Find<FriendsList>().itemDefs));
		}

		[Fact]
		public void OutOfKeysTheRequestButtonOpensTheFriendList()
		{
			EnterLobby("Friend15");
			// The lobby opened the friends and their requests before.
			OpenFriends();
			Run("click Friends.OnClickFriendsRequest", "wait 0.5", "click Friends.OnClickClose", "wait 0.5");
			// As the game item shop opens it when a song cannot start for want of keys.
			MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.LACK_OF_KEY_POPUP);
			Run("waitfor LackOfKeyPopup 10", "click LackOfKeyPopup.OnClickRequest", "waitfor Friends 10", "wait 1");

			Assert.True(Find<LackOfKeyPopup>() == null, "the out-of-keys popup is still open\n" + output);
			Assert.Equal(new[] { "Mina", "Joon", "Sora" }, Names(Find<FriendsList>().itemDefs));
			Run("click Friends.OnClickFriendsRequest", "wait 0.5");
			Assert.Equal(new[] { "Hana", "Jisu" }, Names(Find<FriendsRequest>().itemDefs));
		}

		[Fact]
		public void SearchFindsAPlayerByNicknameAndTheAskReachesThem()
		{
			EnterLobby("Friend19");
			Account other = OtherPlayer("Other19");
			OpenFriends();
			Run("click Friends.OnClickFriendsSearch", "wait 0.5");

			FriendsSearch search = Find<FriendsSearch>();
			Assert.Equal(new[] { "Tae", "Yuri" }, Names(search.itemDefs));

			// The nickname as it is spelt (the row shows what was typed): another case finds nobody.
			Run("type FriendsSearch.uiTextInput other19", "click FriendsSearch.OnClickSearch 0", "wait 0.5");
			// With no match, the result line shows the not-found text and no row is added.
			Assert.Equal(TextManager.GetText("txtFriendsSEARCH_ResultBody_2"), search.txtFriendsSEARCH_ResultBody_0.text);
			Run("type FriendsSearch.uiTextInput Other19", "click FriendsSearch.OnClickSearch 0", "wait 0.5");
			Assert.Equal(new[] { "Other19" }, Names(search.itemDefs));
			Assert.Equal(TextManager.GetText("txtFriendsSEARCH_ResultBody_1"), search.txtFriendsSEARCH_ResultBody_0.text);

			Run("click FriendsSearch.OnClickRequest 0", "wait 0.5");
			Assert.True(Find<AlertPopup>() == null, "the ask was refused\n" + output);
			Assert.Contains(other.nickname_no, ServerAccount().asked);
			// The ask is stored on the asked player's account, as a link keyed by the asker's
			// nickname number.
			Assert.Equal(4, Link(other, ServerAccount().nickname_no).status);
		}

		[Fact]
		public void AcceptingOneRequestAddsTheFriendAndItsRewardMailRefusingTheOtherDropsIt()
		{
			EnterLobby("Friend20");
			// The first friend-count mail at four friends, so that accepting one more friend pays it.
			host.Logic.data.friends.rewards[0].friends = 4;
			OpenFriends();
			Run("click Friends.OnClickFriendsRequest", "wait 0.5");

			FriendsRequest requests = Find<FriendsRequest>();
			Assert.Equal(new[] { "Hana", "Jisu" }, Names(requests.itemDefs));
			int mails = ReceivedData.inst.myData.myMails.Count;

			Run("click FriendsRequest.OnClickAccept 0", "waitfor AlertPopup 10");
			Assert.Equal(string.Format(TextManager.GetText("txtFriendsREQUEST_AcceptResult"), "Hana"), Find<AlertPopup>().commentText.text);
			Assert.Equal(1, Link(ServerAccount(), 9004).status);
			Assert.Equal(mails + 1, ReceivedData.inst.myData.myMails.Count);
			// New mails are appended, so the old count is the index of the newest one.
			Assert.Equal(eMailType.FRIEND_10_RUBY, ReceivedData.inst.myData.myMails[mails].mail_type);

			Run("click AlertPopup.OnOk", "wait 0.2", "click FriendsRequest.OnClickRefusal 0", "wait 0.5");
			Assert.Empty(requests.itemDefs);
			Assert.Null(Link(ServerAccount(), 9007));

			Run("click Friends.OnClickFriendsReward", "wait 0.2");
			Assert.Equal(string.Format(TextManager.GetText("txtFriendsREQUEST_Body_1"), 4, TextManager.GetText("txtFriendsMAX_COUNT")), Find<FriendsReward>().txtFriendsCount.text);
		}

		[Fact]
		public void AnEmptySearchAsksForANicknameAndAnUnknownOneSaysSo()
		{
			EnterLobby("Friend21");
			OpenFriends();
			// The typed text is only spaces. The expected alert is the one asking for a word, so
			// blank input counts as empty.
			Run("click Friends.OnClickFriendsSearch", "wait 0.5", "type FriendsSearch.uiTextInput   ", "click FriendsSearch.OnClickSearch 0", "waitfor AlertPopup 10");
			Assert.Equal(TextManager.GetText("txtFriendsSEARCH_NoneWord"), Find<AlertPopup>().commentText.text);

			Run("click AlertPopup.OnOk", "wait 0.2", "type FriendsSearch.uiTextInput Nobody", "click FriendsSearch.OnClickSearch 0", "wait 0.5");
			FriendsSearch search = Find<FriendsSearch>();
			Assert.Equal(TextManager.GetText("txtFriendsSEARCH_ResultBody_2"), search.txtFriendsSEARCH_ResultBody_0.text);
			// A search that finds nobody leaves the list as it first showed.
			Assert.Equal(new[] { "Tae", "Yuri" }, Names(search.itemDefs));
		}

		[Fact]
		public void AKeyGoesToAFriendOnceADayAndReachesAFriendWhoPlaysAsAKeyMail()
		{
			EnterLobby("Friend22");
			Account me = ServerAccount();
			Account other = OtherPlayer("Other22");
			// The ask and its acceptance are handled on the server before the popup opens, so the
			// list already holds the new friend. Its row is found by name, not by a fixed index.
			host.Logic.Handle(other, new C2G_RequestAskFrined { nickname = me.nickname, nickname_no = me.nickname_no });
			host.Logic.Handle(me, new C2G_RequestPermitFrined { nickname = other.nickname, nickname_no = other.nickname_no, bAgreement = true });
			OpenFriends();

			FriendsList list = Find<FriendsList>();
			int row = Names(list.itemDefs).IndexOf("Other22");
			Run("click FriendsList.OnClickHeartBox " + row, "waitfor AlertPopup 10", "click AlertPopup.OnOk", "wait 0.2");
			L_MailInfo mail = other.mails.Find(m => m.mail_type == eMailType.TICKET_RESPONSE);
			Assert.True(mail != null, "no key mail\n" + output);
			Assert.Equal("Friend22", mail.friend_nickname);

			// The greyed heart refuses a second key on the phone, and the server refuses it until the next day.
			Run("click FriendsList.OnClickHeartBox " + row, "waitfor AlertPopup 10");
			Assert.Equal(TextManager.GetText("txtFriendsSended"), Find<AlertPopup>().commentText.text);
			// The direct server call returns the ack, which is cast to its type. The one entry in
			// ticket_result belongs to the one friend number sent.
			G2C_RequestMailTicketByFriendUidAck again = (G2C_RequestMailTicketByFriendUidAck)host.Logic.Handle(me,
				new C2G_RequestMailTicketByFriendUid { friend_nickname_no = new List<long> { other.nickname_no } });
			Assert.Equal(eResultCode.ALREADY_REGISTED, again.ticket_result[0].result_code);
			// After two tries, exactly one key mail has reached the friend.
			Assert.Single(other.mails.FindAll(m => m.mail_type == eMailType.TICKET_RESPONSE));
		}

		[Fact]
		public void AtTheFriendMaximumNeitherAcceptingNorAskingMakesAFriend()
		{
			EnterLobby("Friend23");
			// The final assertion finds 3 accepted links on this account, so a maximum of 3 leaves
			// no room for either an accept or an ask.
			host.Logic.data.friends.max_friends = 3;
			OpenFriends();

			Run("click Friends.OnClickFriendsRequest", "wait 0.5", "click FriendsRequest.OnClickAccept 0", "waitfor AlertPopup 10");
			// Refusals are shown through the text key "STOVE_ERROR_" followed by the numeric
			// result code. The request link keeps its earlier status.
			Assert.Equal(TextManager.GetText("STOVE_ERROR_" + (int)eResultCode.INVALID_ERROR), Find<AlertPopup>().commentText.text);
			Assert.Equal(4, Link(ServerAccount(), 9004).status);

			Run("click AlertPopup.OnOk", "wait 0.2", "click Friends.OnClickFriendsSearch", "wait 0.5", "click FriendsSearch.OnClickRequest 0", "waitfor AlertPopup 10");
			Assert.Equal(TextManager.GetText("STOVE_ERROR_" + (int)eResultCode.INVALID_ERROR), Find<AlertPopup>().commentText.text);
			// The refused ask leaves no entry in the account's asked list.
			Assert.Empty(ServerAccount().asked);
			Assert.Equal(3, ServerAccount().friends.FindAll(f => f.status == 1).Count);
		}
	}
}
