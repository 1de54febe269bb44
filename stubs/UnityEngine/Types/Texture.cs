// Stand-in for the Unity engine (headless): Texture, Texture2D (pixels kept in memory, real PNG out), RenderTexture and their enums.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode
	{
		Bilinear = 1
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		/// <summary>A blank 8x8 texture (what a missing image gives).</summary>
		public Texture2D()
			: this(8, 8)
		{
		}

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Reset(width, height);
		}

		public TextureFormat format { get; private set; }

		private void Reset(int width, int height)
		{
			m_Width = Math.Max(width, 1);
			m_Height = Math.Max(height, 1);
			pixels = new Color[m_Width * m_Height];
		}

		/// <summary>Out-of-range coordinates wrap around, as with Unity's default repeat mode.</summary>
		private int Index(int x, int y)
		{
			x %= m_Width;
			y %= m_Height;
			if (x < 0)
				x += m_Width;
			if (y < 0)
				y += m_Height;
			return y * m_Width + x;
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[Index(x, y)] = color;
		}

		/// <summary>u, v from 0 to 1 over the texture; blends the four nearest texels (clamped at the edges).</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color c00 = Clamped(x0, y0), c10 = Clamped(x0 + 1, y0), c01 = Clamped(x0, y0 + 1), c11 = Clamped(x0 + 1, y0 + 1);
			Color bottom = c00 * (1f - tx) + c10 * tx;
			Color top = c01 * (1f - tx) + c11 * tx;
			return bottom * (1f - ty) + top * ty;
		}

		private Color Clamped(int x, int y)
		{
			return pixels[Math.Clamp(y, 0, m_Height - 1) * m_Width + Math.Clamp(x, 0, m_Width - 1)];
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		/// <summary>Only level 0 is kept; other mip levels read the same pixels.</summary>
		public Color[] GetPixels(int miplevel)
		{
			return GetPixels();
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, m_Width, m_Height, colors);
		}

		public void SetPixels(Color[] colors, int miplevel)
		{
			SetPixels(colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					int px = x + i, py = y + j;
					if (px >= 0 && px < m_Width && py >= 0 && py < m_Height)
						pixels[py * m_Width + px] = colors[j * blockWidth + i];
				}
			}
		}

		/// <summary>Nothing to upload headless.</summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		/// <summary>There is no rendered screen headless: the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		/// <summary>Takes the size from a PNG header and leaves the pixels blank (images are not decoded); false for data that is not a PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			int pw, ph;
			if (!ReadPngSize(data, out pw, out ph))
				return false;
			Reset(pw, ph);
			return true;
		}

		public static bool ReadPngSize(byte[] data, out int width, out int height)
		{
			width = 0;
			height = 0;
			byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24)
				return false;
			for (int i = 0; i < sig.Length; i++)
			{
				if (data[i] != sig[i])
					return false;
			}
			width = ReadBigEndian(data, 16);
			height = ReadBigEndian(data, 20);
			return width > 0 && height > 0;
		}

		private static int ReadBigEndian(byte[] data, int at)
		{
			return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
		}

		/// <summary>An RGBA 8-bit PNG of the pixels (row 0 of the texture is the bottom of the image).</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = pixels[y * m_Width + x];
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					raw.WriteByte(c.a);
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
			{
				raw.Position = 0;
				raw.CopyTo(z);
			}

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBigEndian(ihdr, 0, m_Width);
			WriteBigEndian(ihdr, 4, m_Height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteBigEndian(byte[] data, int at, int value)
		{
			data[at] = (byte)(value >> 24);
			data[at + 1] = (byte)(value >> 16);
			data[at + 2] = (byte)(value >> 8);
			data[at + 3] = (byte)value;
		}

		private static void WriteChunk(Stream s, string type, byte[] body)
		{
			byte[] head = new byte[8];
			WriteBigEndian(head, 0, body.Length);
			for (int i = 0; i < 4; i++)
				head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFFu;
			crc = Crc(crc, head, 4, 4);
			crc = Crc(crc, body, 0, body.Length);
			byte[] tail = new byte[4];
			WriteBigEndian(tail, 0, (int)(crc ^ 0xFFFFFFFFu));
			s.Write(tail, 0, 4);
		}

		private static uint Crc(uint crc, byte[] data, int start, int count)
		{
			for (int i = start; i < start + count; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
		}

		/// <summary>The render target that ReadPixels would read (null: the screen).</summary>
		public static RenderTexture active { get; set; }
	}
}
