/*
 * Packs a small chart and a 256-byte wave file into one package, then unpacks it twice: once from
 * the bytes in memory, which must give back the same names, sizes and contents in packing order,
 * and once from a path, which must write the files to disk. The test changes the process-wide
 * current directory, so it works in a fresh temp folder and puts the old directory back in the
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ObroRel;
using Xunit;

namespace Game.Tests
{
	public class MusicPackingTests
	{
		[Fact]
		public void PackedSongUnpacksToTheSameFilesAndBytes()
		{
			// A new folder name for each run keeps runs from seeing each other's files.
			string dir = Path.Combine(Path.GetTempPath(), "omp-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string oldDir = Environment.CurrentDirectory;
			try
			{
				// the packer keeps the part of each name after the last '\': pack names relative to the song folder
				Environment.CurrentDirectory = dir;
				byte[] chart = System.Text.Encoding.ASCII.GetBytes("<jam><mode difficulty=\"0\"/></jam>");
				byte[] wave = new byte[256];
				for (int i = 0; i < wave.Length; i++)
				{
					wave[i] = (byte)i;
				}
				File.WriteAllBytes("song.jam", chart);
				File.WriteAllBytes("kick.wav", wave);

				ObroRelMusicPacking packing = new ObroRelMusicPacking();
				Assert.True(packing.PackingFile("song.omp", new string[] { "song.jam", "kick.wav" }));
				byte[] packed = File.ReadAllBytes("song.omp");
				// The package's last 256 bytes are not the wave as written, so the packer does not
				// store the last file verbatim at its end.
				Assert.NotEqual(wave, packed[^wave.Length..]);

				List<string> names;
				List<int> sizes;
				List<byte[]> files;
				Assert.True(packing.UnpackingFile(packed, out names, out sizes, out files));
				Assert.Equal(new[] { "song.jam", "kick.wav" }, names);
				Assert.Equal(new[] { chart.Length, wave.Length }, sizes);
				Assert.Equal(chart, files[0]);
				Assert.Equal(wave, files[1]);

				// unpacking to files writes them beside the package
				Directory.CreateDirectory("out");
				File.Copy("song.omp", Path.Combine("out", "song.omp"));
				// Moving into "out" makes "song.omp" mean the copy, so the written files land in
				// "out" and not over the originals.
				Environment.CurrentDirectory = Path.Combine(dir, "out");
				Assert.True(packing.UnpackingFile("song.omp"));
				Assert.Equal(wave, File.ReadAllBytes("kick.wav"));
				Assert.Equal(chart, File.ReadAllBytes("song.jam"));
			}
			finally
			{
				Environment.CurrentDirectory = oldDir;
				// The recursive delete also removes "out" and everything the unpacker wrote.
				Directory.Delete(dir, true);
			}
		}
	}
}
