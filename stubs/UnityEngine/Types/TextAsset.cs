// Stand-in for the Unity engine (headless): TextAsset, a named block of bytes read as UTF-8 text.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] m_Bytes;

		public TextAsset()
			: this("", new byte[0])
		{
		}

		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes ?? new byte[0];
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		/// <summary>The bytes as UTF-8, without a byte-order mark.</summary>
		public string text
		{
			get { return Utf8(m_Bytes); }
		}

		internal static string Utf8(byte[] data)
		{
			int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(data, skip, data.Length - skip);
		}

		public override string ToString()
		{
			return text;
		}
	}
}
