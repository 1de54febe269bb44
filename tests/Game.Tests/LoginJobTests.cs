using System;
using System.IO;
using GameServerStandIn;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J1: the program as the player runs it, in-process against the server stand-in on free ports.
	public class LoginJobTests
	{
		readonly StringWriter output = new StringWriter();
		TextWriter log;
		ServerHost host;
		Commands commands;
		string dataDir;
		string usn;

		[Fact]
		public void NewDeviceLogsInSetsANicknameAndReachesTheLobbyWithTheServersMoney()
		{
			try
			{
				Start();
				LogInAsGuest();
				Run("type NicknamePopup.uiTextInput Tester01", "click NicknamePopup.OnClickStartButton",
					"waitfor NicknameConfirmPopup 10", "click NicknameConfirmPopup.OnClickOK",
					"waitfor Load._isLoginFinished 120", "click Stage.OnTapToStartButton", "waitfor Lobby 60", "wait 1");

				Account account = ServerAccount();
				Assert.Equal("Tester01", account.nickname);
				Assert.Equal(account.gold, ReceivedData.inst.myData.gold);
				Assert.Equal(account.ruby, ReceivedData.inst.myData.ruby);
				Assert.Equal(account.ticket, ReceivedData.inst.myData.ticket);

				// A new account plays the tutorial first: its top bar shows no gold and 10 rubies fewer (TopArea.SetValue).
				Assert.True(ReceivedData.inst.isTutorialMode);
				TopArea top = UnityEngine.Object.FindObjectOfType<TopArea>();
				Assert.True(top != null, "no top bar\n" + output);
				Assert.Equal("0", top.goldText.text);
				Assert.Equal(Shown(account.ruby - 10), top.rubyText.text);
				Assert.Equal(Shown(account.ticket), top.ticketText.text);
			}
			finally
			{
				Stop();
			}
		}

		[Fact]
		public void TakenNicknameIsRefusedAndThePopupOpensAgain()
		{
			try
			{
				Start();
				LogInAsGuest();
				Run("type NicknamePopup.uiTextInput Mina", "click NicknamePopup.OnClickStartButton",
					"waitfor NicknameConfirmPopup 10", "click NicknameConfirmPopup.OnClickOK", "waitfor AlertPopup 10");

				AlertPopup alert = UnityEngine.Object.FindObjectOfType<AlertPopup>();
				Assert.Equal(TextManager.GetText(GameLogic.NicknameTaken.ToString()), alert.commentText.text);
				Assert.True(UnityEngine.Object.FindObjectOfType<NicknamePopup>() == null, "the nickname popup is still open\n" + output);

				Run("click AlertPopup.OnOk", "waitfor NicknamePopup 10");
				Assert.True(UnityEngine.Object.FindObjectOfType<AlertPopup>() == null, "the alert is still open\n" + output);
				Assert.Equal(string.Empty, ServerAccount().nickname);
			}
			finally
			{
				Stop();
			}
		}

		// A fresh engine, a server on free ports, a new device's empty data folder, and scene 0 loaded.
		void Start()
		{
			Headless.Reset();
			log = TextWriter.Synchronized(output);
			Headless.LogSink = log.WriteLine;
			dataDir = Path.Combine(Path.GetTempPath(), "login-job-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			host = new ServerHost(ServerHost.DefaultDataDir, ServerHost.DefaultCdnDir, 0, 0, 0);
			host.Log = log;
			host.Start();
			Scenes.Register(new PlayerSettings { DataPath = dataDir, LoginPort = host.LoginPort, CdnUrl = host.CdnUrl });
			Headless.LoadScene(0);
			commands = new Commands(log);
		}

		void Run(params string[] lines)
		{
			foreach (string line in lines)
			{
				Assert.True(commands.Run(line), "command failed: " + line + "\n" + output);
			}
		}

		// The client logs in with its Stove member number (Load replaces it with the nickname number once one is set).
		void LogInAsGuest()
		{
			Run("waitfor Load 20", "wait 1", "click Load.OnClickGuestLogin", "waitfor NicknamePopup 20");
			usn = StoveManager.inst.getUserStatus.login_info.member_no.ToString();
		}

		Account ServerAccount()
		{
			Account account = host.Logic.AccountByUsn(usn);
			Assert.True(account != null, "no account " + usn + " on the server\n" + output);
			return account;
		}

		// How the top bar writes an amount below its cap (RetroUtil's "###,###", "0" for none).
		static string Shown(int value)
		{
			return value <= 0 ? "0" : value.ToString("###,###");
		}

		void Stop()
		{
			// The client closes its connections first, as the app does when it ends: the network's state is static
			// and a drop caused by the server's shutdown would reach the next test's LOAD screen as a lost connection.
			BRIVONOR.Network.Instance.DisconnectTo(BRIVONOR.ServerType.LoginServer);
			BRIVONOR.Network.Instance.DisconnectTo(BRIVONOR.ServerType.GameServer);
			Headless.Frame();
			if (host != null)
			{
				host.Dispose();
			}
			Headless.Reset();
			Headless.LogSink = Console.WriteLine;
			if (dataDir != null && Directory.Exists(dataDir))
			{
				Directory.Delete(dataDir, true);
			}
		}
	}
}
