// Stand-in for the Unity engine (headless): WWW, a real HTTP GET (or file:// read) in the background, yieldable from coroutines.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IHeadlessWait, IDisposable
	{
		private static readonly HttpClient http = new HttpClient();

		private readonly CancellationTokenSource cancel = new CancellationTokenSource();
		private byte[] m_Bytes = new byte[0];
		private string m_Error;
		private volatile bool done;
		private AudioClip m_AudioClip;
		private AssetBundle m_AssetBundle;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(() => Fetch(cancel.Token));
		}

		/// <summary>No cache here: downloads like new WWW(url).</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public bool keepWaiting { get { return !done; } }

		/// <summary>Null on success; otherwise what went wrong (for HTTP, the status, e.g. "404 Not Found").</summary>
		public string error
		{
			get { return done ? m_Error : null; }
		}

		public byte[] bytes
		{
			get
			{
				CheckDone();
				return m_Bytes;
			}
		}

		/// <summary>The bytes as UTF-8, without a byte-order mark.</summary>
		public string text
		{
			get
			{
				CheckDone();
				return TextAsset.Utf8(m_Bytes);
			}
		}

		/// <summary>A new blank texture, sized from the PNG header when the bytes are a PNG (8x8 otherwise).</summary>
		public Texture2D texture
		{
			get
			{
				CheckDone();
				Texture2D tex = new Texture2D();
				tex.LoadImage(m_Bytes);
				return tex;
			}
		}

		/// <summary>The bytes read as a WAV file, named after the URL's file name.</summary>
		public AudioClip audioClip
		{
			get
			{
				CheckDone();
				if (m_AudioClip == null)
					m_AudioClip = AudioClip.FromWav(Path.GetFileNameWithoutExtension(FileName()), m_Bytes);
				return m_AudioClip;
			}
		}

		/// <summary>A blank bundle named after the URL's file name (bundles are not read).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				CheckDone();
				if (m_AssetBundle == null && m_Error == null)
				{
					m_AssetBundle = new AssetBundle();
					m_AssetBundle.name = FileName();
				}
				return m_AssetBundle;
			}
		}

		/// <summary>Stops a transfer still running.</summary>
		public void Dispose()
		{
			cancel.Cancel();
		}

		private void CheckDone()
		{
			if (!done)
				throw new UnityException("WWW is not finished downloading yet");
		}

		private string FileName()
		{
			string path = url;
			int q = path.IndexOfAny(new[] { '?', '#' });
			if (q >= 0)
				path = path.Substring(0, q);
			return path.Substring(path.LastIndexOf('/') + 1);
		}

		private async Task Fetch(CancellationToken token)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					m_Bytes = await File.ReadAllBytesAsync(uri.LocalPath, token);
				}
				else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
				{
					using (HttpResponseMessage response = await http.GetAsync(uri, token))
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync(token);
						int status = (int)response.StatusCode;
						if (status >= 400)
							m_Error = status + " " + response.ReasonPhrase;
					}
				}
				else
				{
					m_Error = "Unsupported URL: " + url;
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			done = true;
		}
	}
}
