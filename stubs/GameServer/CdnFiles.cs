// Stand-in for the game's download host (CDN): the files made at start, songs packed by the game's own ObroRelMusicPacking and blank theme assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using BRIVONOR;

namespace GameServerStandIn
{
	public static class CdnFiles
	{
		// A 1x1 transparent PNG, for thumbnails and mascots.
		static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		static readonly string[] bundleExtensions = { ".aos", ".ios" };
		const int WavRate = 8000;

		// The packer reads the song's files by names relative to the working directory, which is process-wide.
		static readonly object packLock = new object();

		/// <summary>
		/// Makes what the CDN serves besides the copied files: music/&lt;file_asset&gt;.omp for each song of the music
		/// config (from data/songs/&lt;file_asset&gt;.jam and a silent .wav; only when missing or older than the chart),
		/// blank bundles and images under theme/ and visitor/, and the pictures of users.json (only when missing).
		/// </summary>
		public static void Make(GameData data, string dataDir, string cdnDir, TextWriter log)
		{
			Directory.CreateDirectory(cdnDir);
			foreach (L_ThemeData theme in data.themes)
			{
				string themeDir = Path.Combine(cdnDir, "theme", theme.asset_name);
				Bundle(themeDir, theme.atlas_image);
				Bundle(themeDir, theme.animation_file);
				Blank(themeDir, theme.thumbnail_image + ".png", blankPng);
				Blank(themeDir, theme.mascot_image + ".png", blankPng);
				foreach (L_MusicData music in data.music)
				{
					if (music.theme_idx == theme.theme_idx)
					{
						Blank(themeDir, music.image_asset + ".png", blankPng);
					}
				}
			}
			Bundle(Path.Combine(cdnDir, "theme"), data.settings.theme_ui);
			Bundle(Path.Combine(cdnDir, "theme"), data.settings.theme_sound);
			Bundle(Path.Combine(cdnDir, "visitor"), "visitor");
			foreach (OtherUser user in data.users)
			{
				if (!string.IsNullOrEmpty(user.profile_img_url))
				{
					Blank(Path.Combine(cdnDir, Path.GetDirectoryName(user.profile_img_url)), Path.GetFileName(user.profile_img_url), blankPng);
				}
			}

			foreach (L_MusicData music in data.music)
			{
				string chart = Path.Combine(dataDir, "songs", music.file_asset + ".jam");
				string package = Path.Combine(cdnDir, "music", music.file_asset + ".omp");
				if (!File.Exists(chart))
				{
					log.WriteLine("[cdn] no chart " + chart + " for song " + music.music_idx);
					continue;
				}
				if (File.Exists(package) && File.GetLastWriteTimeUtc(package) >= File.GetLastWriteTimeUtc(chart))
				{
					continue;
				}
				PackSong(chart, music.bpm, package);
				log.WriteLine("[cdn] packed music/" + music.file_asset + ".omp");
			}
			foreach (L_langData lang in data.settings.lang_data)
			{
				DataTexts(Path.Combine(cdnDir, lang.filename), data);
			}
		}

		/// <summary>
		/// The texts that name the data go with it into the served text table (when it lacks them): a theme's name under its
		/// asset_name, a decoration's and a visitor's name under their image_asset, a game item's under its name with
		/// underscores for spaces (GameItemManager.GetGameItemName).
		/// </summary>
		static void DataTexts(string tablePath, GameData data)
		{
			if (!File.Exists(tablePath))
			{
				return;
			}
			Dictionary<string, string> texts = new Dictionary<string, string>();
			foreach (L_ThemeData theme in data.themes)
			{
				texts[theme.asset_name] = theme.name;
			}
			foreach (L_StructData piece in data.structs)
			{
				foreach (L_StructInfo item in piece.item_info)
				{
					texts[item.image_asset] = item.name;
				}
			}
			foreach (L_VisitorData visitor in data.visitors)
			{
				texts[visitor.image_asset] = visitor.name;
			}
			foreach (L_GameItemData item in data.items)
			{
				texts[item.name.Replace(" ", "_")] = item.name;
			}
			XmlDocument table = new XmlDocument();
			table.XmlResolver = null;
			table.Load(tablePath);
			bool added = false;
			foreach (KeyValuePair<string, string> text in texts)
			{
				if (string.IsNullOrEmpty(text.Key) || table.DocumentElement.SelectSingleNode("text[@key='" + text.Key + "']") != null)
				{
					continue;
				}
				XmlElement e = table.CreateElement("text");
				e.SetAttribute("key", text.Key);
				e.InnerText = text.Value ?? string.Empty;
				table.DocumentElement.AppendChild(e);
				added = true;
			}
			if (added)
			{
				table.Save(tablePath);
			}
		}

		static void Bundle(string dir, string baseName)
		{
			if (string.IsNullOrEmpty(baseName))
			{
				return;
			}
			foreach (string extension in bundleExtensions)
			{
				Blank(dir, baseName + extension, Encoding.ASCII.GetBytes("blank asset bundle " + baseName + extension));
			}
		}

		static void Blank(string dir, string file, byte[] bytes)
		{
			string path = Path.Combine(dir, file);
			if (File.Exists(path))
			{
				return;
			}
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(path, bytes);
		}

		/// <summary>Packs a chart and silent .wav files for the audio it names (as long as the chart at bpm) into an .omp.</summary>
		static void PackSong(string chartPath, int bpm, string packagePath)
		{
			XmlDocument chart = new XmlDocument();
			chart.XmlResolver = null;
			chart.Load(chartPath);
			double seconds = 1;
			foreach (XmlElement mode in chart.DocumentElement.SelectNodes("mode"))
			{
				double beats = Number(mode, "numTune", 0) * Number(mode, "beat", 4) * 4 / Number(mode, "numBeat", 4);
				seconds = Math.Max(seconds, bpm > 0 ? beats * 60 / bpm + 1 : 1);
			}

			string work = Path.Combine(Path.GetTempPath(), "omp-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(work);
			try
			{
				List<string> names = new List<string>();
				names.Add(Path.GetFileName(chartPath));
				File.Copy(chartPath, Path.Combine(work, names[0]));
				foreach (XmlElement audio in chart.DocumentElement.SelectNodes("audio/file"))
				{
					string name = audio.GetAttribute("name");
					if (name.EndsWith(".wav", StringComparison.OrdinalIgnoreCase) && !names.Contains(name))
					{
						File.WriteAllBytes(Path.Combine(work, name), SilentWav(seconds));
						names.Add(name);
					}
				}
				Directory.CreateDirectory(Path.GetDirectoryName(packagePath));
				string temp = Path.Combine(work, "out.omp");
				Pack(work, temp, names.ToArray());
				File.Copy(temp, packagePath, true);
			}
			finally
			{
				Directory.Delete(work, true);
			}
		}

		static double Number(XmlElement e, string name, double otherwise)
		{
			double value;
			return double.TryParse(e.GetAttribute(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : otherwise;
		}

		static void Pack(string workDir, string packagePath, string[] names)
		{
			ObroRel.ObroRelMusicPacking packing = new ObroRel.ObroRelMusicPacking();
			lock (packLock)
			{
				string old = Environment.CurrentDirectory;
				Environment.CurrentDirectory = workDir;
				try
				{
					if (!packing.PackingFile(packagePath, names))
					{
						throw new IOException("ObroRelMusicPacking could not pack " + string.Join(", ", names));
					}
				}
				finally
				{
					Environment.CurrentDirectory = old;
				}
			}
		}

		/// <summary>A mono 16-bit PCM WAV file of silence.</summary>
		static byte[] SilentWav(double seconds)
		{
			int samples = (int)(seconds * WavRate);
			MemoryStream memory = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(memory);
			writer.Write(Encoding.ASCII.GetBytes("RIFF"));
			writer.Write(36 + samples * 2);
			writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)1);
			writer.Write(WavRate);
			writer.Write(WavRate * 2);
			writer.Write((short)2);
			writer.Write((short)16);
			writer.Write(Encoding.ASCII.GetBytes("data"));
			writer.Write(samples * 2);
			writer.Write(new byte[samples * 2]);
			writer.Flush();
			return memory.ToArray();
		}
	}
}
