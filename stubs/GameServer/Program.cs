// Stand-in for the game's servers: the console program (--login-port N --game-port N --cdn-port N [--state FILE] [--mode LIVE|QA]), runs until killed.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int loginPort = 7001;
			int gamePort = 7002;
			int cdnPort = 7080;
			string stateFile = null;
			// The game config's selected_mode: data/game.json's unless a run asks for another (QA shows the admin console).
			string mode = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--login-port":	loginPort = int.Parse(args[i + 1]);	break;
					case "--game-port":		gamePort = int.Parse(args[i + 1]);	break;
					case "--cdn-port":		cdnPort = int.Parse(args[i + 1]);	break;
					case "--state":			stateFile = args[i + 1];			break;
					case "--mode":			mode = args[i + 1];					break;
					default:
						Console.Error.WriteLine("usage: GameServer [--login-port N] [--game-port N] [--cdn-port N] [--state FILE] [--mode LIVE|QA]");
						return 2;
				}
			}
			if (args.Length % 2 != 0)
			{
				Console.Error.WriteLine("usage: GameServer [--login-port N] [--game-port N] [--cdn-port N] [--state FILE] [--mode LIVE|QA]");
				return 2;
			}
			ServerHost host = new ServerHost(ServerHost.DefaultDataDir, ServerHost.DefaultCdnDir, loginPort, gamePort, cdnPort);
			host.StateFile = stateFile;
			host.Start();
			if (!string.IsNullOrEmpty(mode))
			{
				host.Logic.data.settings.selected_mode = (eModeType)Enum.Parse(typeof(eModeType), mode, true);
			}
			Console.WriteLine("ready");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
