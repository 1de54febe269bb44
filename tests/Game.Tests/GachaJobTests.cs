using System;
using System.Collections.Generic;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The music list, the gacha and the deco book, from the lobby of an account past the tutorial.
	public class GachaJobTests : JobTest
	{
		[Fact]
		public void MusicListShowsTheSongsOfTheCentredThemeAndClosesToTheLobby()
		{
			EnterLobby("Tester08");
			Run("click Lobby.OnClickSongButton", "waitfor MusicStaticScrollController 5", "wait 0.2");
			AssertSongsOf(1, Find<MusicStaticScrollController>().txtMusicList.text);

			// A tap on the right arrow: the press reaches the carousel's scroll, then the button sends its click.
			Run("touch 1000 400 down", "wait 0.1", "touch 1000 400 up", "click MusicTabScrollController.OnClickRight", "wait 1");
			Assert.Equal(2, DataManager.inst.themeIdx);
			AssertSongsOf(2, Find<MusicStaticScrollController>().txtMusicList.text);

			// Closed at the third theme and opened again: one step left is the second theme.
			Run("touch 1000 400 down", "wait 0.1", "touch 1000 400 up", "click MusicTabScrollController.OnClickRight", "wait 1",
				"click MusicListPopup.OnClickClose", "wait 0.2", "click Lobby.OnClickSongButton", "waitfor MusicStaticScrollController 5", "wait 0.2",
				"touch 200 400 down", "wait 0.1", "touch 200 400 up", "click MusicTabScrollController.OnClickLeft", "wait 1");
			AssertSongsOf(2, Find<MusicStaticScrollController>().txtMusicList.text);

			Run("click MusicListPopup.OnClickClose", "wait 0.2");
			Assert.True(Find<MusicListPopup>() == null, "the music list is still open\n" + output);
			Assert.False(Find<Lobby>().scrollController.isLock);
		}

		void AssertSongsOf(int themeIdx, string list)
		{
			foreach (L_MusicData song in host.Logic.data.music)
			{
				if (song.theme_idx == themeIdx)
				{
					Assert.Contains(song.title, list);
				}
				else
				{
					Assert.DoesNotContain(song.title, list);
				}
			}
		}

		[Fact]
		public void GachaChargesTheThemePriceShowsTheDecorationAndTheSwapSetsTheSlot()
		{
			EnterLobby("Tester09");
			Account account = ServerAccount();
			int gold = account.gold;
			OnlyDecoration(1, 102, 3);
			Run("click Lobby.OnClickGachaButton", "waitfor Gacha 5", "wait 0.5");
			// The tip under the machine stays a while.
			string tip = Find<TipDialog>().txtTipBody.text;
			Run("wait 1");
			Assert.Equal(tip, Find<TipDialog>().txtTipBody.text);

			// A press beside the machine's touch area (its collider's centre, twice its size), slid onto it and let go,
			// is no tap: nothing is drawn.
			BoxCollider box = Find<GachaScrollController>().boxTouchArea;
			Vector3 beside = Camera.main.WorldToScreenPoint(box.center - new Vector3(box.bounds.size.x * 1.5f, 0f, 0f));
			Vector3 on = Camera.main.WorldToScreenPoint(box.center);
			Headless.Touch(beside.x, beside.y, true);
			Run("wait 0.1");
			Headless.Touch(on.x, on.y, false);
			Run("wait 1");
			Assert.Equal(gold, account.gold);
			Assert.False(Find<GachaMachine>().isGachaPlaying, "the slide onto the machine drew\n" + output);

			Run("click GachaScrollController.OnMouseTouch", "wait 0.5", "waitfor GachaMachine.obj_resultSet 10");

			int price = host.Logic.data.Theme(1).gacha_value;
			Assert.Equal(gold - price, account.gold);
			Assert.Contains(account.structs, s => s.struct_idx == 102 && s.item_idx == 3);
			Assert.Equal(Shown(account.gold), Find<TopArea>().goldText.text);
			GachaMachine machine = Find<GachaMachine>();
			Assert.Equal(DecorationName(102, 3), machine.txtResultItemName_Newest.text);
			Assert.Equal(DecorationName(102, 1), machine.txtResultItemName_Exist.text);

			// The slot holds another decoration: the line banner offers the swap.
			Run("click GachaLineBanner.ClickedLineBannerButton", "wait 0.5");
			Assert.Equal("0103010000000000", account.themes[0].theme_slot);
			Assert.Equal(TextManager.GetText("txtGachaChangedItem"), machine.resultCommentSet.txtMesh[1].text);

			// Back to the machine, then to the lobby.
			Run("click GachaMachine.ShowGachaPopup", "wait 0.2", "click GachaMachine.ShowGachaPopup", "waitfor Lobby 5");
		}

		[Fact]
		public void ACouponPaysTheDrawAndADecorationForAnEmptySlotIsPlacedThere()
		{
			EnterLobby("Tester10");
			Account account = ServerAccount();
			int gold = account.gold;
			// The account holds a coupon and its third slot is empty, on both sides (as a login would give them).
			account.AddItem(eGameItemType.GACHA_COUPON, 1);
			GameItemManager.inst.gachaCoupon.amount = 1;
			account.themes[0].theme_slot = "0101000000000000";
			ReceivedData.inst.myData.getTheme(1).theme_slot = "0101000000000000";
			OnlyDecoration(1, 103, 2);
			Run("click Lobby.OnClickGachaButton", "waitfor Gacha 5", "wait 0.5");
			GachaMachine machine = Find<GachaMachine>();
			Assert.Equal(string.Format(TextManager.GetText("txtCommonItemCount"), "1"), machine.costView.costValue.text);
			Run("click GachaScrollController.OnMouseTouch", "wait 0.5", "waitfor GachaMachine.obj_resultSet 10");

			Assert.Equal(gold, account.gold);
			Assert.Equal(0, account.Item(eGameItemType.GACHA_COUPON).amount);
			Assert.Equal(0, GameItemManager.inst.gachaCoupon.amount);
			Assert.Equal("0101020000000000", account.themes[0].theme_slot);
			Assert.Equal(DecorationName(103, 2), machine.txtResultItemName_Newest.text);

			// Back at the machine the price shows again.
			Run("click GachaMachine.ShowGachaPopup", "wait 0.2");
			Assert.Equal(Shown(host.Logic.data.Theme(1).gacha_value), machine.costView.costValue.text);
		}

		[Fact]
		public void DecoBookShowsTheOwnedShareAndIsLockedForThreeDaysAfterTheThemeOpens()
		{
			EnterLobby("Tester11");
			Run("click Lobby.OnClickGachaButton", "waitfor Gacha 5", "wait 0.5", "click Gacha.OnClickDecoBookButton", "wait 0.5");

			// The share of the theme's decorations the account owns, cut to a whole percent.
			List<L_StructData> pieces = host.Logic.data.structs.FindAll(s => s.used_theme == 1);
			int items = 0;
			pieces.ForEach(p => items += p.item_info.Count);
			int owned = ServerAccount().structs.FindAll(s => pieces.Exists(p => p.struct_idx == s.struct_idx) && s.item_idx != 0).Count;
			DecoBookScrollController book = Find<DecoBookScrollController>();
			Assert.Equal(string.Format(TextManager.GetText("txtDecoBookDecoNumber"), owned * 100 / items), book.decoNumberText.text);
			Assert.Equal(string.Format(TextManager.GetText("txtDecoBookGoldAmount"), DataManager.inst.GoldPerSeconds()), book.goldAmountText.text);

			Run("click DecoBook.OnClickCloseButton", "wait 0.2");
			Assert.True(Find<DecoBook>() == null, "the deco book is still open\n" + output);
			ReceivedData.inst.gameConfig.getTheme().created_at = ReceivedData.inst.myData.getCurrentTime().AddDays(-2);
			Run("click Gacha.OnClickDecoBookButton", "wait 0.2");
			Assert.True(Find<DecoBook>() == null, "the deco book opened\n" + output);
			Assert.Equal(TextManager.GetText("txtDecoBookPrepareUpdate"), Find<AlertPopup>().commentText.text);
		}

		[Fact]
		public void GachaAsksToBuyAThemeNotOwnedAndForGoldWhenShort()
		{
			EnterLobby("Tester12");
			Account account = ServerAccount();
			int gold = account.gold;
			Run("click Lobby.OnClickGachaButton", "waitfor Gacha 5", "wait 0.5");

			// A drag of the machines to the next one: the theme not owned.
			Gacha gacha = Find<Gacha>();
			gacha.scrollController.scrollableArea.contentContainer.transform.localPosition = new Vector3(-1, 0, 0);
			Run("wait 0.2");
			Assert.Equal(2, DataManager.inst.themeIdx);
			Assert.Equal(TextManager.GetText(host.Logic.data.Theme(2).asset_name), gacha.gachaMachine.dynamicSprite.txtThemeName.text);
			Run("click GachaScrollController.OnMouseTouch", "wait 0.5");
			Assert.Equal(TextManager.GetText("txtLobby_IfYouUseGacha_NeedBuyTheme"), Find<ConfirmPopup>().commentText.text);
			Assert.Equal(gold, account.gold);
			Run("click ConfirmPopup.OnClose", "wait 0.2");

			// Back on the owned theme with too little gold: the confirm offers the gold shop.
			gacha.scrollController.scrollableArea.contentContainer.transform.localPosition = new Vector3(0, 0, 0);
			Run("wait 0.2");
			Assert.Equal(1, DataManager.inst.themeIdx);
			ReceivedData.inst.myData.gold = account.gold = 10;
			Run("click GachaScrollController.OnMouseTouch", "wait 0.5");
			Assert.Equal(TextManager.GetText("txtNotEnoughGold"), Find<ConfirmPopup>().commentText.text);
			Assert.Equal(10, account.gold);
			Assert.Equal(0, account.total_try_gacha);
		}

		[Fact]
		public void ServerRefusesWhatTheGachaCannotPayAndGivesHalfBackForADecorationOwned()
		{
			GameLogic logic = host.Logic;
			logic.Login(new C2L_Login { usn = "gacha-rules" });
			Account account = logic.AccountByUsn("gacha-rules");
			L_ThemeData theme = logic.data.Theme(1);

			// Not owned: refused, nothing taken.
			int gold = account.gold;
			G2C_RequestPurchaseGachaAck ack = Draw(logic, account, 2);
			Assert.Equal(eResultCode.INVALID_ERROR, ack.result_code);
			Assert.Equal(gold, account.gold);

			// Too little gold: refused, nothing taken.
			account.gold = theme.gacha_value - 1;
			ack = Draw(logic, account, 1);
			Assert.Equal(eResultCode.N_ENOUGH_GOLD, ack.result_code);
			Assert.Equal(theme.gacha_value - 1, account.gold);
			Assert.Equal(0, account.total_try_gacha);

			// A coupon pays instead of the gold.
			account.AddItem(eGameItemType.GACHA_COUPON, 1);
			OnlyDecoration(1, 101, 3);
			ack = Draw(logic, account, 1);
			Assert.Equal(eResultCode.SUCCESS, ack.result_code);
			Assert.Equal(0, ack.result_gacha_coupon);
			Assert.Equal(theme.gacha_value - 1, ack.result_gold);
			Assert.False(ack.is_exist);

			// The same decoration again, paid with gold: half the price back, kept once.
			account.gold = theme.gacha_value;
			ack = Draw(logic, account, 1);
			Assert.True(ack.is_exist);
			Assert.Equal(theme.gacha_value / 2, ack.result_gold);
			Assert.Single(account.structs.FindAll(s => s.struct_idx == 101 && s.item_idx == 3));
			Assert.Equal(2, ack.total_try_gacha);

			// Again, paid with a coupon: half the price back as well.
			account.AddItem(eGameItemType.GACHA_COUPON, 1);
			ack = Draw(logic, account, 1);
			Assert.True(ack.is_exist);
			Assert.Equal(theme.gacha_value, ack.result_gold);

			// A slot takes only a decoration the account owns.
			C2G_RequestThemeSlotSet slots = new C2G_RequestThemeSlotSet { theme_idx = 1, set_slot = "0201010000000000" };
			Assert.Equal(eResultCode.INVALID_ERROR, ((G2C_RequestThemeSlotSetAck)logic.Handle(account, slots)).result_code);
			slots.set_slot = "0301010000000000";
			Assert.Equal(eResultCode.SUCCESS, ((G2C_RequestThemeSlotSetAck)logic.Handle(account, slots)).result_code);
			Assert.Equal("0301010000000000", account.themes[0].theme_slot);
		}

		static G2C_RequestPurchaseGachaAck Draw(GameLogic logic, Account account, int themeIdx)
		{
			return (G2C_RequestPurchaseGachaAck)logic.Handle(account, new C2G_RequestPurchaseGacha { theme_idx = themeIdx });
		}

		/// <summary>The theme's gacha machine holds one decoration only (the draw is then known).</summary>
		void OnlyDecoration(int themeIdx, int structIdx, int itemIdx)
		{
			GachaTable table = host.Logic.data.gacha.Find(t => t.theme_idx == themeIdx);
			table.items = new List<GachaEntry> { new GachaEntry { struct_idx = structIdx, item_idx = itemIdx, weight = 1 } };
		}

		string DecorationName(int structIdx, int itemIdx)
		{
			return host.Logic.data.structs.Find(s => s.struct_idx == structIdx).item_info.Find(i => i.item_idx == itemIdx).name;
		}
	}
}
