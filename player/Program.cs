// The start (not Unity): the program that does the Unity player's part — loads scene 0, runs frames in real time and feeds input commands.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		const string Usage = "usage: Player [--data DIR] [--login-port N] [--cdn URL] [--script FILE] [--time-limit SECONDS]";

		public static int Main(string[] args)
		{
			PlayerSettings settings = new PlayerSettings();
			settings.DataPath = Path.Combine(Path.GetTempPath(), "player-data");
			string script = null;
			double timeLimit = 0;
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				if (value == null)
				{
					Console.Error.WriteLine(Usage);
					return 2;
				}
				switch (args[i])
				{
					case "--data":
						settings.DataPath = Path.GetFullPath(value);
						break;
					case "--login-port":
						settings.LoginPort = int.Parse(value, CultureInfo.InvariantCulture);
						break;
					case "--cdn":
						settings.CdnUrl = value;
						break;
					case "--script":
						script = value;
						break;
					case "--time-limit":
						timeLimit = double.Parse(value, CultureInfo.InvariantCulture);
						break;
					default:
						Console.Error.WriteLine(Usage);
						return 2;
				}
				i++;
			}
			Directory.CreateDirectory(settings.DataPath);

			Commands commands = new Commands(Console.Out);
			if (timeLimit > 0)
			{
				commands.Deadline = DateTime.Now.AddSeconds(timeLimit);
			}

			// Input is read on its own thread so that frames keep running while no command has come; null ends it.
			BlockingCollection<string> lines = new BlockingCollection<string>();
			TextReader reader = script == null ? Console.In : new StreamReader(script);
			Thread readThread = new Thread(() =>
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					lines.Add(line);
				}
				lines.Add(null);
			});
			readThread.IsBackground = true;

			Scenes.Register(settings);
			Headless.LoadScene(0);
			readThread.Start();

			string reason = "end of input";
			while (true)
			{
				string line;
				if (lines.TryTake(out line))
				{
					if (line == null)
					{
						break;
					}
					if (!commands.Run(line))
					{
						reason = commands.Failed ? "a command failed" : "quit";
						break;
					}
				}
				// One frame between commands, and frames at ~60 fps while none has come.
				try
				{
					Headless.RunFrames(1f / 60f);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				if (commands.Stopped)
				{
					break;
				}
			}
			if (Headless.QuitRequested)
			{
				reason = "Application.Quit";
			}
			else if (DateTime.Now >= commands.Deadline)
			{
				reason = "time limit";
			}
			Console.Out.WriteLine("player: stopped (" + reason + ")");
			Console.Out.Flush();
			return commands.Failed ? 1 : 0;
		}
	}
}
