using System;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Buying in the lobby, through the screens, against the server stand-in's prices.
	public class ShopJobTests : JobTest
	{
		// themes.json: theme 3 costs 4,500 gold and is open; theme 4 opens in 2099. shop.json: gold01 is 1,000 gold
		// for 5 rubies, heart01 5 keys for 8 rubies. A new account has 3,000 gold (and at most 1,000 from the
		// attendance roulette) and 10 rubies (at most 3 more).
		const int GoldThemeIdx = 3;
		const int LockedThemeIdx = 4;

		/// <summary>The lobby of a returning account with its welcome popups closed.</summary>
		void EnterShopLobby(string nickname)
		{
			EnterLobby(nickname);
			// The starter package opens once a day.
			if (Find<StarterPackagePopup>() != null)
			{
				Run("click StarterPackagePopup.OnClickClose", "wait 1");
			}
		}

		/// <summary>The gold tab of the charge shop is open: buys gold01 (the first card) and closes the alert.</summary>
		void BuyGold()
		{
			Run("click GoldScrollController.OnClickGoldBuyButton 0", "waitfor ConfirmPopup 5", "click ConfirmPopup.OnOk",
				"waitfor AlertPopup 5");
			Assert.Equal(string.Format(TextManager.GetText("txtSucceededBuyGold"), 1000), Find<AlertPopup>().commentText.text);
			Run("click AlertPopup.OnOk", "wait 0.2");
		}

		static GameItemTemplate Slot(eGameItemType item)
		{
			return Find<GameItemShop>().items.FindLast(t => t != null && t.idx == item);
		}

		void AssertTopBarShowsTheServersMoney()
		{
			Account account = ServerAccount();
			Run("wait 0.2");
			TopArea top = Find<TopArea>();
			Assert.Equal(Shown(account.gold), top.goldText.text);
			Assert.Equal(Shown(account.ruby), top.rubyText.text);
			Assert.Equal(Shown(account.ticket), top.ticketText.text);
		}

		[Fact]
		public void ThemeTooDearLeadsToTheGoldShopThenBuysItAndALockedThemeStaysShut()
		{
			EnterShopLobby("Theme01");
			int gold = ServerAccount().gold;

			// The carousel: right twice to the gold theme (left and right again on the way).
			Run("click ScrollCameraController.OnClickRight", "wait 1", "click ScrollCameraController.OnClickLeft", "wait 1",
				"click ScrollCameraController.OnClickRight", "wait 1", "click ScrollCameraController.OnClickRight", "wait 1");
			Assert.Equal(GoldThemeIdx, DataManager.inst.themeIdx);

			Run("click Lobby.OnClickPlayButton", "waitfor ConfirmPopup 5");
			Assert.Equal(TextManager.GetText("txtNotEnoughGold"), Find<ConfirmPopup>().commentText.text);
			Run("click ConfirmPopup.OnOk", "waitfor GoldScrollController 5");
			BuyGold();
			BuyGold();
			Run("click ChargeShopPopup.OnClickCloseButton", "wait 0.2", "click Lobby.OnClickPlayButton", "waitfor ConfirmPopup 5");
			Assert.Equal(TextManager.GetText("txtBuyTheme"), Find<ConfirmPopup>().commentText.text);
			Run("click ConfirmPopup.OnOk", "waitfor NewThemeOpen 5");

			Account account = ServerAccount();
			Assert.Contains(account.themes, t => t.theme_idx == GoldThemeIdx);
			Assert.Equal(gold + 2000 - 4500, account.gold);
			Assert.NotNull(ReceivedData.inst.myData.getTheme(GoldThemeIdx));
			Assert.Equal(TextManager.GetText("txtPlayButton"), Find<Lobby>().txtPlayButton.text);
			AssertTopBarShowsTheServersMoney();

			// The next theme opens in 2099: Play does nothing, and the server refuses it too.
			Run("click NewThemeOpen.OnClickOK", "wait 0.5", "click ScrollCameraController.OnClickRight", "wait 1",
				"click Lobby.OnClickPlayButton", "wait 0.5");
			Assert.Equal(LockedThemeIdx, DataManager.inst.themeIdx);
			Assert.True(Find<ConfirmPopup>() == null, "a locked theme asked to be bought\n" + output);
			int ruby = account.ruby;
			account.ruby = 100;
			G2C_RequestPurchaseThemeAck ack = (G2C_RequestPurchaseThemeAck)host.Logic.Handle(account, new C2G_RequestPurchaseTheme { theme_idx = LockedThemeIdx });
			Assert.Equal(eResultCode.INVALID_ERROR, ack.result_code);
			Assert.Equal(100, account.ruby);
			Assert.DoesNotContain(account.themes, t => t.theme_idx == LockedThemeIdx);
			account.ruby = ruby;
		}

		[Fact]
		public void EventThemeOpensAfterGoldFromTheShopHidesItsBadgeAndRefreshesTheMail()
		{
			EnterShopLobby("Event01");
			Lobby lobby = Find<Lobby>();
			Assert.True(lobby.themeEventSprite.gameObject.activeSelf, "no event badge\n" + output);

			Run("click Lobby.OnClickSpotLimited", "waitfor SpotProductTheme 5", "click SpotProductTheme.OnClickOpenNow",
				"waitfor ConfirmPopup 5");
			Assert.Equal(TextManager.GetText("txtNotEnoughGold"), Find<ConfirmPopup>().commentText.text);
			Run("click ConfirmPopup.OnOk", "waitfor GoldScrollController 5");
			BuyGold();
			BuyGold();
			int gold = ServerAccount().gold;
			Run("click ChargeShopPopup.OnClickCloseButton", "wait 0.2", "click SpotProductTheme.OnClickOpenNow", "waitfor ConfirmPopup 5",
				"click ConfirmPopup.OnOk", "waitfor NewThemeOpen 5", "wait 0.5");

			Account account = ServerAccount();
			Assert.Contains(account.themes, t => t.theme_idx == 2);
			Assert.Equal(gold - 5000, account.gold);
			Assert.NotNull(ReceivedData.inst.myData.getTheme(2));
			Assert.True(Find<SpotProductTheme>() == null, "the event popup is still open\n" + output);
			Assert.False(lobby.themeEventSprite.gameObject.activeSelf, "the event badge still shows\n" + output);
			Assert.Contains("Network send C2G_RequestGetMailData", output.ToString().Substring(output.ToString().LastIndexOf("OnG2C_SpotProductTheme_RequestPurchaseItemAckHandler")));
			AssertTopBarShowsTheServersMoney();
		}

		[Fact]
		public void GameItemsAreBoughtInTheItemShopAndTheMusicChoiceShowsTheChosenAlbumOrLeavesTheServersSong()
		{
			EnterShopLobby("Items01");
			int ruby = ServerAccount().ruby;
			Run("click Lobby.OnClickPlayButton", "waitfor GameItemShop 5", "wait 0.5");
			Assert.Equal(3, Find<GameItemShop>().items.Count);
			Assert.DoesNotContain("Refresh return", output.ToString());

			// The newest slot is the lucky box, none in stock: its buy popup with its two offers, the 1-box offer (3 rubies), the confirm.
			GameItemTemplate luckyBox = Slot(eGameItemType.GOLD_LUCKY_BOX);
			Assert.Equal("Gold Lucky Box", luckyBox.txtItemName.text);
			Run("click GameItemTemplate.OnClickedItemBox", "wait 0.2");
			GameItemBuyPopup popup = Find<GameItemBuyPopup>();
			Assert.True(popup.isActive, "no buy popup\n" + output);
			Assert.Equal(new[] { "3", "15", "" }, popup.itemDefs.ConvertAll(offer => offer.txtItemCost.text));
			Run("click GameItemBuyPopup.OnClickedBuy 0", "waitfor ConfirmPopup 5");
			Assert.Equal(string.Format(TextManager.GetText("txtGameItemBuyQuestion"), GameItemManager.inst.GetGameItemName(eGameItemType.GOLD_LUCKY_BOX), 1, TextManager.GetText("txtCommonRuby"), 3),
				Find<ConfirmPopup>().commentText.text);
			Run("click ConfirmPopup.OnOk", "wait 1");

			Account account = ServerAccount();
			Assert.Equal(1, account.Item(eGameItemType.GOLD_LUCKY_BOX).amount);
			Assert.Equal(ruby - 3, account.ruby);
			Assert.Equal("1", luckyBox.txtItemCount.text);
			Assert.True(luckyBox.getSelectState(), "the bought item is not selected\n" + output);
			Assert.False(Find<GameItemBuyPopup>() != null && Find<GameItemBuyPopup>().isActive, "the buy popup is still open\n" + output);

			// The music choice item (one in stock) is selected and asks for a song; its album shows on the slot.
			GameItemTemplate musicChoice = Slot(eGameItemType.MUSIC_CHOICE);
			musicChoice.SendMessage("OnClickedItemBox");
			Run("waitfor MusicChoicePopup 5", "click MusicChoicePopup.OnClickMusic 0", "wait 0.2");
			Assert.True(Find<MusicChoicePopup>() == null, "the music choice popup is still open\n" + output);
			Assert.Equal(1, GlobalVar.musicMessageIndex);
			Assert.True(musicChoice._musicAlbumImage != null && musicChoice._musicAlbumImage.gameObject.activeInHierarchy, "no album on the slot\n" + output);

			// None left (as after a song played with it): a tap unselects the slot, the next opens its buy popup; one
			// bought for 500 gold is selected and asks for a song.
			account.Item(eGameItemType.MUSIC_CHOICE).amount = 0;
			GameItemManager.inst.GetItemInfoFromIdx(eGameItemType.MUSIC_CHOICE).amount = 0;
			int gold = account.gold;
			GameObject album = musicChoice._musicAlbumImage.gameObject;
			musicChoice.SendMessage("OnClickedItemBox");
			Run("wait 0.1");
			Assert.True(album == null, "the album stays over the unselected slot\n" + output);
			musicChoice.SendMessage("OnClickedItemBox");
			Run("wait 0.2", "click GameItemBuyPopup.OnClickedBuy 0", "waitfor ConfirmPopup 5", "click ConfirmPopup.OnOk", "waitfor MusicChoicePopup 5");
			Assert.Equal(1, account.Item(eGameItemType.MUSIC_CHOICE).amount);
			Assert.Equal(gold - 500, account.gold);
			// The popup closed with the back key without a pick: the slot lets go, and Play plays the server's song (the
			// account's first, song01) to the result, the music choice kept.
			Run("key Escape tap", "wait 0.2");
			Assert.False(musicChoice.getSelectState(), "the music choice is still selected\n" + output);
			Run("click GameItemShop.OnClickPlayButton", "waitfor NoteController.isPlaying 30");
			Assert.Equal("song01", GlobalVar.MusicFileAsset);
			Run("waitfor Result.isReceived 30");
			Assert.Equal(1, account.Item(eGameItemType.MUSIC_CHOICE).amount);
			Assert.Equal(0, account.Item(eGameItemType.GOLD_LUCKY_BOX).amount);
		}

		[Fact]
		public void GoldIsBoughtForRubiesUntilTheyRunShortThenTheRubyTabOpens()
		{
			EnterShopLobby("Gold01");
			Account account = ServerAccount();
			int gold = account.gold, ruby = account.ruby, total = account.total_gold;

			Run("click TopArea.OnClickGoldChargeButton", "waitfor GoldScrollController 5");
			BuyGold();
			Assert.Equal(gold + 1000, account.gold);
			Assert.Equal(total + 1000, account.total_gold);
			Assert.Equal(ruby - 5, account.ruby);
			AssertTopBarShowsTheServersMoney();
			BuyGold();

			// Fewer than 5 rubies now: the ruby confirm, then the diamond tab.
			Run("click GoldScrollController.OnClickGoldBuyButton 0", "waitfor ConfirmPopup 5");
			Assert.Equal(TextManager.GetText("txtNotEnoughRuby"), Find<ConfirmPopup>().commentText.text);
			Run("click ConfirmPopup.OnOk", "wait 0.5");
			Assert.NotNull(Find<DiamondScrollController>());
			Assert.True(Find<GoldScrollController>() == null, "the gold tab still shows\n" + output);
			Assert.Equal(gold + 2000, account.gold);
		}

		[Fact]
		public void KeysAreRefusedWhileFullAndOutOfKeysTheFullChargeFillsThem()
		{
			EnterShopLobby("Keys01");
			Account account = ServerAccount();
			int ruby = account.ruby;

			Run("click TopArea.OnClickTicketChargeButton", "waitfor HeartScrollController 5",
				"click HeartScrollController.OnClickHeartBuyButton 0", "waitfor ConfirmPopup 5", "click ConfirmPopup.OnOk", "waitfor AlertPopup 5");
			Assert.Equal(string.Format(TextManager.GetText("txtChargeShopFailedToBuy"), GameLogic.KeysFull), Find<AlertPopup>().commentText.text);
			Assert.Equal(ruby, account.ruby);
			Run("click AlertPopup.OnOk", "click ChargeShopPopup.OnClickCloseButton", "wait 0.2");

			// No key left (as after the last song; the game-start refusal opens LACK_OF_KEY_POPUP through RetroUtil).
			account.ticket = 0;
			account.ticket_at = GameLogic.Now;
			HeartSystem.inst.SetHeart(0);
			HeartSystem.inst.SetRechargedTime(ReceivedData.inst.myData.getCurrentTime());
			RetroUtil.inst.NotEnoughtPopup(eResultCode.N_ENOUGH_TICKET);
			Run("waitfor LackOfKeyPopup 5", "wait 0.5");
			Assert.Matches("^9:5[0-9]$", Find<LackOfKeyPopup>().txtTime.text);
			Assert.Equal(Find<LackOfKeyPopup>().txtTime.text, Find<TopArea>().remainedTimeText.text);

			Run("click LackOfKeyPopup.OnClickFullCharge", "waitfor KeyChargePopup 5", "click KeyChargePopup.OnClickFullCharge", "waitfor AlertPopup 5");
			Assert.Equal(string.Format(TextManager.GetText("txtSucceededBuyKey"), 5), Find<AlertPopup>().commentText.text);
			Assert.Equal(5, account.ticket);
			Assert.Equal(ruby - 8, account.ruby);
			Assert.True(Find<KeyChargePopup>() == null, "the key charge popup is still open\n" + output);
			AssertTopBarShowsTheServersMoney();
			Assert.Equal(string.Empty, Find<TopArea>().remainedTimeText.text);
		}

		[Fact]
		public void ShopRefusesWhatTheAccountCannotPay()
		{
			EnterShopLobby("Poor01");
			Account account = ServerAccount();
			account.gold = 100;
			account.ruby = 2;

			G2C_RequestPurchaseThemeAck theme = (G2C_RequestPurchaseThemeAck)host.Logic.Handle(account, new C2G_RequestPurchaseTheme { theme_idx = GoldThemeIdx });
			Assert.Equal(eResultCode.N_ENOUGH_GOLD, theme.result_code);
			G2C_RequestPurchaseItemAck gold = (G2C_RequestPurchaseItemAck)host.Logic.Handle(account, new C2G_RequestPurchaseItem { item_id = "gold01" });
			Assert.Equal((int)eResultCode.N_ENOUGH_RUBY, gold.result_code);
			G2C_RequestPurchaseItemAck spot = (G2C_RequestPurchaseItemAck)host.Logic.Handle(account, new C2G_RequestPurchaseItem { item_id = "theme_beach_spot" });
			Assert.Equal((int)eResultCode.N_ENOUGH_GOLD, spot.result_code);
			G2C_RequestPurchaseItemAck iap = (G2C_RequestPurchaseItemAck)host.Logic.Handle(account, new C2G_RequestPurchaseItem { item_id = "gsp_ttd_dia_30" });
			Assert.Equal((int)eResultCode.INVALID_ERROR, iap.result_code);
			Assert.Equal(100, account.gold);
			Assert.Equal(2, account.ruby);
			Assert.DoesNotContain(account.themes, t => t.theme_idx != 1);

			// A theme owned already is not sold again.
			G2C_RequestPurchaseThemeAck owned = (G2C_RequestPurchaseThemeAck)host.Logic.Handle(account, new C2G_RequestPurchaseTheme { theme_idx = 1 });
			Assert.Equal(eResultCode.ALREADY_REGISTED, owned.result_code);

			// Through the item shop: the 5-box offer (15 rubies) is refused and the screen offers the ruby shop.
			Run("click Lobby.OnClickPlayButton", "waitfor GameItemShop 5", "wait 0.5", "click GameItemTemplate.OnClickedItemBox", "wait 0.2",
				"click GameItemBuyPopup.OnClickedBuy 1", "waitfor ConfirmPopup 5", "click ConfirmPopup.OnOk", "wait 1");
			Assert.Equal(TextManager.GetText("txtNotEnoughRuby"), Find<ConfirmPopup>().commentText.text);
			Assert.Equal(0, account.Item(eGameItemType.GOLD_LUCKY_BOX).amount);
			Assert.Equal(2, account.ruby);
		}
	}
}
