using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A song played from the lobby, its pause, its result and the ad after it.
	public class PlayJobTests : JobTest
	{
		NoteController notes;

		/// <summary>A returning account's lobby, without the starter package popup (it opens once a day).</summary>
		void EnterLobbyToPlay(string nickname)
		{
			EnterLobby(nickname);
			if (Find<StarterPackagePopup>() != null)
			{
				Run("click StarterPackagePopup.OnClickClose", "wait 1");
			}
		}

		/// <summary>From the lobby: the item shop's play, up to the first frame of the song clock.</summary>
		void StartSong()
		{
			Run("click Lobby.OnClickPlayButton", "waitfor GameItemShop 10", "wait 1", "click GameItemShop.OnClickPlayButton",
				"waitfor NoteController.isPlaying 30");
			notes = Find<NoteController>();
		}

		/// <summary>
		/// Runs the song up to a time of its clock, the last stretch slowed down (Time.timeScale) so that the press that
		/// follows lands within a few milliseconds of it.
		/// </summary>
		void RunSongTo(float songTime)
		{
			Assert.True(Headless.RunUntil(() => notes.GetAudioTime() >= songTime - 0.05f, 10), "the song clock stopped\n" + output);
			Time.timeScale = 0.1f;
			Assert.True(Headless.RunUntil(() => notes.GetAudioTime() >= songTime, 10), "the song clock stopped\n" + output);
		}

		/// <summary>Presses a key at a time of the song clock and releases it in the next frame.</summary>
		void PressAt(KeyCode key, float songTime)
		{
			RunSongTo(songTime);
			Headless.KeyDown(key);
			Headless.Frame();
			Time.timeScale = 1f;
			Headless.KeyUp(key);
			Headless.Frame();
		}

		/// <summary>Touches the lane band (the bottom of the screen) at x at a time of the song clock.</summary>
		void TouchAt(float x, float songTime)
		{
			RunSongTo(songTime);
			Headless.Touch(x, 100f, true);
			Headless.Frame();
			Time.timeScale = 1f;
			Headless.Touch(x, 100f, false);
			Headless.Frame();
		}

		[Fact]
		public void PlayedSongJudgesTheKeysPausesAndResumesAndTheResultPaysTheGold()
		{
			EnterLobbyToPlay("Player01");
			Account account = ServerAccount();
			int goldBefore = account.gold;
			int ticketBefore = account.ticket;

			// The first play is song01 on EASY, its short version: D at 0 s, J at 1 and 2 s, K at 3 and 4 s (a crystal).
			StartSong();
			Assert.Equal("song01", GlobalVar.MusicFileAsset);
			Assert.Equal(5, notes.noteTotal);
			PressAt(KeyCode.J, 1f);
			PressAt(KeyCode.J, 1.5f);

			// Backspace pauses: the song clock stands still under the pause popup; resume runs the countdown.
			Run("key Backspace tap", "waitfor PausePopup 5");
			float paused = notes.GetAudioTime();
			float speed = GameInfo.Instance.speed;
			Run("click PausePopup.OnSpeed 1", "wait 0.5");
			Assert.Equal(paused, notes.GetAudioTime());
			Assert.Equal(speed + 1, GameInfo.Instance.speed);
			Run("click PausePopup.OnLeftButtonClick", "wait 1");
			Assert.True(notes.IsPause, "the countdown did not hold the song\n" + output);
			Assert.True(Headless.RunUntil(() => !notes.IsPause, 5), "the song did not resume\n" + output);
			Assert.Equal(speed + 1, notes.ChangeSpeed);
			GameInfo.Instance.speed = speed;
			// The score line shows the J on time; the gold line counts the visitors' gold, not the score.
			Run("wait 0.1");
			NoteGame game = Find<NoteGame>();
			Assert.Equal("1,000", game.scoreRenderer.scoreText.text);
			Assert.NotEqual("1,000", game.goldRenderer.scoreText.text);

			PressAt(KeyCode.K, 3.14f);
			// The last lane (x 840 to 1240 of 1280) by touch.
			TouchAt(1000f, 4f);
			Run("waitfor Result 15", "waitfor Result.isReceived 10");

			// 2 on time, 1 good, the unpressed D and the J pressed half a second early: 1000 + 500 + 1000 * 1.5.
			Result result = Find<Result>();
			Assert.Equal("2 / 0 / 0 / 1 / 2", result.txtJudgement.text);
			Assert.Equal("3,000", result.txtScore.text);
			Assert.Equal("E", result.txtRank.text);
			// The play's gold, not the account's.
			Assert.Equal(((long)ResultBoard.Instance.sBoard._goldScore).ToString("N0"), result.txtGold.text);
			Assert.Equal(1, account.play_count);
			Assert.Equal(2, account.total_jackpot);
			Assert.Equal(goldBefore + (int)ResultBoard.Instance.sBoard._goldScore, account.gold);
			Assert.True(Find<AdBannerPopup>() != null, "no ad offer over the result\n" + output);

			Run("click Result.OnClickNext", "waitfor Lobby 30", "wait 1");
			TopArea top = Find<TopArea>();
			Assert.Equal(Shown(account.gold), top.goldText.text);
			Assert.Equal(Shown(ticketBefore - 1), top.ticketText.text);
		}

		[Fact]
		public void PlayWithoutAKeyIsRefusedAndOpensTheOutOfKeysPopup()
		{
			// The keys run out before the next login, so the lobby shows none.
			LogInAsGuest();
			Run("type NicknamePopup.uiTextInput Player03", "click NicknamePopup.OnClickStartButton",
				"waitfor NicknameConfirmPopup 10", "click NicknameConfirmPopup.OnClickOK", "waitfor Load._isLoginFinished 120");
			Account account = ServerAccount();
			account.ticket = 0;
			account.ticket_at = GameLogic.Now;
			Run("key N tap", "waitfor AlertPopup 10", "click AlertPopup.OnOk", "wait 1", "waitfor Load._isLoginFinished 120",
				"click Stage.OnTapToStartButton", "waitfor Lobby 60", "wait 3");
			if (Find<StarterPackagePopup>() != null)
			{
				Run("click StarterPackagePopup.OnClickClose", "wait 1");
			}

			Run("click Lobby.OnClickPlayButton", "waitfor GameItemShop 10", "wait 1", "click GameItemShop.OnClickPlayButton",
				"waitfor LackOfKeyPopup 10");
			Assert.True(Find<NoteGame>() == null, "the song started without a key\n" + output);
			Assert.Equal(0, account.ticket);
			Assert.Equal(0, account.play_count);
		}

		[Fact]
		public void ASongWhosePackageFailsToDownloadOpensTheNetworkAlertWhoseOkLogsInAgain()
		{
			EnterLobbyToPlay("Player04");
			SelectServer.inst.FTP_HOST = host.CdnUrl + "missing/";
			Run("click Lobby.OnClickPlayButton", "waitfor GameItemShop 10", "wait 1", "click GameItemShop.OnClickPlayButton",
				"waitfor AlertPopup 30");
			Assert.Equal(TextManager.GetText("txtNetworkErrorQuestion_relogin") + TextManager.GetText("txtErrorCode_0000"),
				Find<AlertPopup>().commentText.text);
			Run("click AlertPopup.OnOk", "wait 1", "waitfor Load._isLoginFinished 120");
		}

		[Fact]
		public void SecondPlayReadsTheSongFromTheDataFolderAndTheAdAfterItsResultPaysGold()
		{
			EnterLobbyToPlay("Player02");
			// The day's 20 ads watched: the first result's ad is greyed and does nothing.
			VungleManager.inst.todayAdCount = VungleManager.inst.todayMaxCount;
			StartSong();
			Run("key Backspace tap", "waitfor PausePopup 5", "click PausePopup.OnRightButtonClick", "waitfor ConfirmPopup 5",
				"click ConfirmPopup.OnOk", "waitfor Result.isReceived 15", "wait 0.2", "click AdBannerPopup.OnClickAdButton", "wait 0.5");
			int shown = output.ToString().Length;
			Run("show");
			Assert.Contains("grey: AdBannerPopup(Clone)/disableButtonBG", output.ToString().Substring(shown));
			Assert.True(Find<GoldBannerPopup>() == null, "the day's 21st ad played\n" + output);
			Run("click Result.OnClickNext", "waitfor Lobby 30", "wait 1");
			Assert.Contains("It is completed to download a asset bundle", output.ToString());

			int logged = output.ToString().Length;
			StartSong();
			Assert.Equal("song01", GlobalVar.MusicFileAsset);
			Assert.DoesNotContain("It is completed to download a asset bundle", output.ToString().Substring(logged));
			Assert.Equal((int)KeySetting.E_Difficulty.NORMAL, KeySetting.difficulty);

			// The 20th ad of the day still plays.
			VungleManager.inst.todayAdCount = VungleManager.inst.todayMaxCount - 1;
			Run("waitfor Result.isReceived 15");
			shown = output.ToString().Length;
			Run("show");
			Assert.DoesNotContain("grey: AdBannerPopup", output.ToString().Substring(shown));
			Account account = ServerAccount();
			int gold = account.gold;
			Run("click AdBannerPopup.OnClickAdButton", "waitfor GoldBannerPopup 10", "wait 1");
			Assert.Equal(gold + host.Logic.data.play.ad_reward_value, account.gold);
			Assert.Equal(account.gold, ReceivedData.inst.myData.gold);
			Assert.Contains(host.Logic.data.play.ad_reward_value.ToString(), Find<GoldBannerPopup>().bannerText.text);
			Assert.Equal(((long)ResultBoard.Instance.sBoard._goldScore).ToString("N0"), Find<Result>().txtGold.text);
		}
	}
}
