using System;
using System.IO;
using GameServerStandIn;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A job's test: the program as the player runs it, in-process against the server stand-in on free ports, a fresh
	/// engine and a new device's empty data folder; the commands are the player's input commands.
	/// </summary>
	public abstract class JobTest : IDisposable
	{
		protected readonly Log output = new Log();
		protected ServerHost host;
		protected Commands commands;
		protected string dataDir;
		protected string usn;
		/// <summary>Set by a test: changes the server's account before EnterLobby's returning login (the state it logs in with).</summary>
		protected Action<Account> beforeReturning;
		TextWriter log;

		protected JobTest()
		{
			Headless.Reset();
			log = output.writer = TextWriter.Synchronized(output);
			Headless.LogSink = log.WriteLine;
			dataDir = Path.Combine(Path.GetTempPath(), "job-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			host = new ServerHost(ServerHost.DefaultDataDir, ServerHost.DefaultCdnDir, 0, 0, 0);
			host.Log = log;
			host.Start();
			host.Logic.PaidOrdersFile = Path.Combine(dataDir, DeviceStandIn.Device.PaidOrdersFileName);
			Scenes.Register(new PlayerSettings { DataPath = dataDir, LoginPort = host.LoginPort, CdnUrl = host.CdnUrl });
			ForgetSettings();
			if (GameInfo.CheckInfo())
			{
				GameInfo.Delete();
			}
			Headless.LoadScene(0);
			commands = new Commands(log);
		}

		/// <summary>The run's log, read while the server's threads write to it.</summary>
		protected sealed class Log : StringWriter
		{
			internal TextWriter writer;

			public override string ToString()
			{
				lock (writer)
				{
					return base.ToString();
				}
			}
		}

		protected void Run(params string[] lines)
		{
			foreach (string line in lines)
			{
				if (!commands.Run(line))
				{
					Assert.Fail("command failed: " + line + "\n" + output);
				}
			}
		}

		/// <summary>A new guest: the login buttons, the guest login, up to the nickname popup.</summary>
		protected void LogInAsGuest()
		{
			Run("waitfor Load 20", "wait 1", "click Load.OnClickGuestLogin", "waitfor NicknamePopup 20");
			usn = StoveManager.inst.getUserStatus.login_info.member_no.ToString();
		}

		/// <summary>
		/// A new guest picks a nickname and finishes the login; returning: the game goes back to scene 0 (as after a
		/// lost connection) and the saved account logs in again, so the lobby is an existing account's, past the tutorial.
		/// Ends in the lobby, with the welcome popups it opens.
		/// </summary>
		protected void EnterLobby(string nickname, bool returning = true)
		{
			LogInAsGuest();
			Run("type NicknamePopup.uiTextInput " + nickname, "click NicknamePopup.OnClickStartButton",
				"waitfor NicknameConfirmPopup 10", "click NicknameConfirmPopup.OnClickOK", "waitfor Load._isLoginFinished 120");
			if (returning)
			{
				if (beforeReturning != null)
				{
					beforeReturning(ServerAccount());
				}
				Run("key N tap", "waitfor AlertPopup 10", "click AlertPopup.OnOk", "wait 1", "waitfor Load._isLoginFinished 120");
			}
			Run("click Stage.OnTapToStartButton", "waitfor Lobby 60", "wait 3");
		}

		/// <summary>
		/// What a new process knows of the phone's settings: nothing until GameInfo reads them from its file (it reads
		/// the file only while it holds none) and the coin sound it sets. The file's path is fixed at GameInfo's first use
		/// (in the first test's data folder), so a new phone's test deletes the file.
		/// </summary>
		protected static void ForgetSettings()
		{
			typeof(GameInfo).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			GlobalVar.curCoinEffect = 0;
		}

		protected Account ServerAccount()
		{
			Account account = host.Logic.AccountByUsn(usn);
			Assert.True(account != null, "no account " + usn + " on the server\n" + output);
			return account;
		}

		protected static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		/// <summary>How the screens write an amount (RetroUtil's "###,###", "0" for none).</summary>
		protected static string Shown(int value)
		{
			return value <= 0 ? "0" : value.ToString("###,###");
		}

		public void Dispose()
		{
			// The client closes its connections first, as the app does when it ends: the network's state is static
			// and a drop caused by the server's shutdown would reach the next test's LOAD screen as a lost connection.
			BRIVONOR.Network.Instance.DisconnectTo(BRIVONOR.ServerType.LoginServer);
			BRIVONOR.Network.Instance.DisconnectTo(BRIVONOR.ServerType.GameServer);
			Headless.Frame();
			host.Dispose();
			Headless.Reset();
			Headless.LogSink = Console.WriteLine;
			if (Directory.Exists(dataDir))
			{
				Directory.Delete(dataDir, true);
			}
		}
	}
}
