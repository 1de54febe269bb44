/*
 * Drives the settings popup, the language choice, the credits roll and the back key from a lobby
 * reached through EnterLobby. The tests check both the screen and what GameInfo keeps and writes
 * to its settings file. Sliders are moved by touch commands whose coordinates are computed from
 * the Prefabs layout values. Restart closes both server connections, resets the headless runtime
 * and loads the first scene again on the same data folder, so saved settings can be checked after
 * a new start.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The settings, the language, the credits, the back key: from a returning account's lobby.
	public class SettingsJobTests : JobTest
	{
		/// <summary>
		/// Opens settings and waits a further 0.3 seconds after the popup appears, before any
		/// touches or reads.
		/// </summary>
		void OpenSettings()
		{
			Run("click Lobby.OnClickSetting", "waitfor SettingPopup 10", "wait 0.3");
		}

		/// <summary>A touch on slider i of the settings popup at that fraction of its width, let go.</summary>
		void Drag(int i, float fraction)
		{
			// Coordinates are offsets from the point 640, 360. If SliderWidth were 400, a fraction
			// of 0.25 would give x = 640 + (0.25 - 0.5) * 400 = 540. InvariantCulture keeps a dot
			// as the decimal sign in the command string.
			string x = (640f + (fraction - 0.5f) * Prefabs.SliderWidth).ToString(CultureInfo.InvariantCulture);
			string y = (360f + Prefabs.SliderY(i)).ToString(CultureInfo.InvariantCulture);
			Run("touch " + x + " " + y + " down", "wait 0.1", "touch " + x + " " + y + " up", "wait 0.1");
		}

		static string SliderText(int i)
		{
			// Reads the label of volume control i, which shows that slider's formatted value, such
			// as the BGM percent.
			return Find<SettingPopup>().volumeControlManager.volumeControlers[i].txtProgressValue.text;
		}

		static string Text(string key, string value)
		{
			return string.Format(TextManager.GetText(key), value);
		}

		/// <summary>The settings file (GameInfo fixes its path at its first use).</summary>
		static string SavedSettings()
		{
			// Reads GameInfo's private static path field by reflection and returns that file's
			// text; File.ReadAllText throws if the file was never written.
			return File.ReadAllText((string)typeof(GameInfo).GetField("path", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		}

		/// <summary>The app ends and starts again on the same phone (data folder) against the same server, up to the lobby.</summary>
		void Restart()
		{
			// Both connections are closed and one frame is run before the reset. The new
			// PlayerSettings then points at the same data folder and host, so the restarted app
			// reads what the earlier run wrote.
			BRIVONOR.Network.Instance.DisconnectTo(BRIVONOR.ServerType.LoginServer);
			BRIVONOR.Network.Instance.DisconnectTo(BRIVONOR.ServerType.GameServer);
			Headless.Frame();
			Headless.Reset();
			ForgetSettings();
			Scenes.Register(new PlayerSettings { DataPath = dataDir, LoginPort = host.LoginPort, CdnUrl = host.CdnUrl });
			Headless.LoadScene(0);
			Run("waitfor Load._isLoginFinished 120", "click Stage.OnTapToStartButton", "waitfor Lobby 60", "wait 2");
		}

		void SelectLanguage(string button)
		{
			OpenSettings();
			// Opens the language popup from settings and clicks the LanguagePopup handler named by
			// button, such as OnClickKorean.
			Run("click SettingPopup.OnClickSelectLanguage", "waitfor LanguagePopup 5", "click LanguagePopup." + button, "wait 1");
		}

		[Fact]
		public void SettingsShowTheAccountAndTheSlidersAndCoinSoundChangeTheSavedSettings()
		{
			EnterLobby("Setter");
			OpenSettings();

			SettingPopup popup = Find<SettingPopup>();
			Assert.Equal(NativeCall_System.Instance.getVersion(), popup.txtVersion_BODY.text);
			Assert.Equal(ServerAccount().nickname_no.ToString(), popup.txtUserID_BODY.text);
			Assert.Equal(StoveManager.inst.getCharacterName(), popup.txtNickName_BODY.text);
			Assert.Equal(Text("txtSetting_BGM", "100"), SliderText(0));
			Assert.Equal(Text("txtSetting_SPEED", "1.0"), SliderText(3));

			// Slider fractions map to stored values: 0.25 and 0.4 become the two volumes and 0.75
			// becomes syncMS. The speed slider pushed to 1 becomes speed 2, which its label shows
			// as 2.0.
			Drag(0, 0.25f);
			Drag(1, 0.4f);
			Drag(2, 0.75f);
			Drag(3, 1f);
			Run("click SettingCoinEffect.OnClickedNext", "wait 0.2");

			GameInfo info = GameInfo.Instance;
			Assert.Equal(0.25f, info.volume_common);
			Assert.Equal(0.4f, info.volume_coin);
			Assert.Equal(0.75f, info.syncMS);
			Assert.Equal(2f, info.speed);
			Assert.Equal(1, GlobalVar.curCoinEffect);
			Assert.Equal(0.4f, AudioSystem.inst.volumeCoin);
			Assert.Equal(Text("txtSetting_BGM", "25"), SliderText(0));
			Assert.Equal(Text("txtSetting_EFFECT", "40"), SliderText(1));
			Assert.Equal(Text("txtSetting_SYNC", "100"), SliderText(2));
			Assert.Equal(Text("txtSetting_SPEED", "2.0"), SliderText(3));
			// curCoinEffect 1 is shown on the label as 02 after the coin-effect text.
			Assert.Equal(TextManager.GetText("txtSetting_COIN_EFFECT") + " 02", popup.coinEffect.txtCoinEffectNumber.text);

			// Closing the popup writes the settings into the data folder.
			Run("click SettingPopup.OnBack", "wait 0.2");
			Assert.True(Find<SettingPopup>() == null, "the settings popup is still open\n" + output);
			string saved = SavedSettings();
			Assert.Contains("\"speed\":2", saved);
			Assert.Contains("\"volume_common\":0.25", saved);
			Assert.Contains("\"curCoinEffect\":1", saved);
		}

		[Fact]
		public void LanguageSwitchRebuildsTheLobbyInItAndKeepsIt()
		{
			EnterLobby("Polyglot");
			Assert.Equal("PLAY", Find<Lobby>().txtPlayButton.text);

			SelectLanguage("OnClickKorean");
			// Choosing Korean rebuilds the lobby as the current screen, closes both popups, and
			// stores ko in GameInfo and in the settings file.
			Assert.Equal(MainSystemManager.PREFAB_INDEX.LOBBY, MainSystemManager.curPrefabIndex);
			Assert.True(Find<SettingPopup>() == null && Find<LanguagePopup>() == null, "a popup is still open\n" + output);
			Assert.Equal("플레이", Find<Lobby>().txtPlayButton.text);
			Assert.Equal("ko", GameInfo.Instance.language);
			Assert.Contains("\"language\":\"ko\"", SavedSettings());

			// A language with no table: the text manager stays in English, and English is what is kept.
			SelectLanguage("OnClickJapanese");
			Assert.Equal("PLAY", Find<Lobby>().txtPlayButton.text);
			Assert.Equal("en", GameInfo.Instance.language);
		}

		[Fact]
		public void SettingsAndLanguageComeBackAtTheNextStartAndTheLoginSendsTheLanguage()
		{
			EnterLobby("Keeper");
			OpenSettings();
			Drag(0, 0.25f);
			Drag(3, 1f);
			Run("click SettingCoinEffect.OnClickedNext", "wait 0.2");
			Run("click SettingPopup.OnClickSelectLanguage", "waitfor LanguagePopup 5", "click LanguagePopup.OnClickKorean", "wait 0.5");

			// Only the data folder and the server survive the restart, so everything checked below
			// comes back from disk.
			Restart();

			// The login log line carries the saved language.
			Assert.Contains("'Keeper', language 'ko'", output.ToString());
			Assert.Equal("플레이", Find<Lobby>().txtPlayButton.text);
			OpenSettings();
			// The slider and coin-effect labels come back in the saved language with the saved
			// values, and the common volume reaches AudioSystem.
			Assert.Equal("배경음 25", SliderText(0));
			Assert.Equal("속도 x2.0", SliderText(3));
			Assert.Equal("코인 효과음 02", Find<SettingPopup>().coinEffect.txtCoinEffectNumber.text);
			Assert.Equal(0.25f, AudioSystem.inst.volumeCommon);
		}

		[Fact]
		public void CreditsRollOnTheThirdPressAndRunFasterWhileHeld()
		{
			EnterLobby("Fan");
			OpenSettings();
			TTD_STAFF roll = Find<TTD_STAFF>();

			// Two presses leave the roll stopped and its body hidden; the third starts it and
			// shows the first item's body text.
			Run("click TTD_STAFF.OnClickOpenButton", "click TTD_STAFF.OnClickOpenButton", "wait 0.2");
			Assert.False(roll._isPlay);
			Assert.False(roll.objBody.activeSelf);

			Run("click TTD_STAFF.OnClickOpenButton", "wait 0.3");
			Assert.True(roll._isPlay);
			Assert.Contains(roll.itemDefs, item => item.obj.activeSelf && item.txt.text == roll.itemDefs[0].strBody);

			float start = roll._curTime;
			Run("wait 0.6");
			// _curTime advances over 0.6 seconds without a touch; the held run over the same time
			// must cover more than twice that span.
			float normal = roll._curTime - start;
			// Held on an empty part of the popup (below the sliders).
			Run("touch 640 100 down", "wait 0.1");
			start = roll._curTime;
			Run("wait 0.6");
			float held = roll._curTime - start;
			Run("touch 640 100 up", "wait 0.1");
			Assert.True(held > 2f * normal, "held " + held + ", normal " + normal + "\n" + output);
			// The hold was no slider's.
			Assert.Equal(1f, Find<SettingPopup>().volumeControlManager.volumeControlers[0].getProgressValue());
		}

		[Fact]
		public void BackKeyClosesThePopupsThenOnTheLobbyQuits()
		{
			EnterLobby("Leaver");
			OpenSettings();

			// The first back key closes the settings popup and leaves the lobby as the current
			// screen.
			Run("key Escape tap", "wait 0.3");
			Assert.True(Find<SettingPopup>() == null, "the settings popup is still open\n" + output);
			Assert.Equal(MainSystemManager.PREFAB_INDEX.LOBBY, MainSystemManager.curPrefabIndex);
			// The welcome popups, one a press.
			for (int i = 0; i < 5 && MainSystemManager.Instance.CheckPrefabLoaded(); i++)
			{
				// At most five presses; the loop stops once CheckPrefabLoaded reports no popup
				// left.
				Run("key Escape tap", "wait 0.3");
			}
			Assert.False(MainSystemManager.Instance.CheckPrefabLoaded());
			Assert.False(Headless.QuitRequested);

			// On the lobby: the exit popup of the platform, whose "exit" ends the app.
			Run("key Escape tap");
			// Run returns false here, which the message ties to the app ending, and QuitRequested
			// confirms the quit.
			Assert.False(commands.Run("wait 2"), "the app did not end\n" + output);
			Assert.True(Headless.QuitRequested);
		}

		[Fact]
		public void BackKeyOnTheGachaGoesBackToTheLobby()
		{
			EnterLobby("Gambler");
			// The back key on the gacha changes the screen back to the lobby and destroys the
			// gacha.
			Run("click Lobby.OnClickGachaButton", "waitfor Gacha 10", "wait 0.5", "key Escape tap", "waitfor Lobby 5", "wait 0.3");
			Assert.Equal(MainSystemManager.PREFAB_INDEX.LOBBY, MainSystemManager.curPrefabIndex);
			Assert.True(Find<Gacha>() == null, "the gacha is still open\n" + output);
		}

		[Fact]
		public void BackKeyDoesNothingInTheTutorial()
		{
			// EnterLobby with false reaches a lobby in tutorial mode, as the next assert checks;
			// there the back key neither quits nor leaves the lobby.
			EnterLobby("Newbie", false);
			Assert.True(ReceivedData.inst.isTutorialMode);
			Run("key Escape tap", "wait 0.5");
			Assert.False(Headless.QuitRequested);
			Assert.Equal(MainSystemManager.PREFAB_INDEX.LOBBY, MainSystemManager.curPrefabIndex);
		}
	}
}
