// Stand-in for the Unity engine (headless): silent audio. AudioClip (length from a WAV header), AudioSource (a play clock in real time), AudioListener, AudioSettings.
using System;
using System.Text;

namespace UnityEngine
{
	public enum AudioSpeakerMode
	{
		Stereo = 2
	}

	public class AudioClip : Object
	{
		/// <summary>Sample frames per channel.</summary>
		public int samples { get; private set; }
		public int frequency { get; private set; }

		/// <summary>Seconds.</summary>
		public float length
		{
			get { return frequency > 0 ? (float)samples / frequency : 0f; }
		}

		/// <summary>
		/// A clip described by a RIFF/WAVE file: the rate and frame size from the fmt chunk, samples from the data chunk's size.
		/// Bytes that are not a WAV file give a clip of no length.
		/// </summary>
		public static AudioClip FromWav(string name, byte[] wav)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			if (wav == null || wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE")
				return clip;
			int blockAlign = 0;
			long dataSize = -1;
			int pos = 12;
			while (pos + 8 <= wav.Length)
			{
				string id = Encoding.ASCII.GetString(wav, pos, 4);
				long size = BitConverter.ToUInt32(wav, pos + 4);
				int body = pos + 8;
				if (id == "fmt " && body + 16 <= wav.Length)
				{
					clip.frequency = (int)BitConverter.ToUInt32(wav, body + 4);
					blockAlign = BitConverter.ToUInt16(wav, body + 12);
				}
				else if (id == "data")
				{
					dataSize = Math.Min(size, wav.Length - body);
					break;
				}
				pos = (int)Math.Min(body + size + (size & 1), int.MaxValue);
			}
			if (blockAlign > 0 && dataSize > 0)
				clip.samples = (int)(dataSize / blockAlign);
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		private float m_Volume = 1f;
		private float m_Pitch = 1f;
		private bool started;
		private bool paused;
		private float anchorClock;
		private float anchorTime;
		private float oneShotEnd = float.NegativeInfinity;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		/// <summary>Playback speed: the clip's time runs pitch times as fast as real time.</summary>
		public float pitch
		{
			get { return m_Pitch; }
			set
			{
				float t = time;
				m_Pitch = value;
				Anchor(t);
			}
		}

		private float ClipLength { get { return clip != null ? clip.length : 0f; } }

		/// <summary>Seconds into the clip: runs with real time (times pitch) while playing, and with the listener not paused.</summary>
		public float time
		{
			get
			{
				if (!started)
					return anchorTime;
				float t = anchorTime;
				if (!paused)
					t += Math.Max(0f, AudioListener.Clock - anchorClock) * m_Pitch;
				float length = ClipLength;
				if (length <= 0f)
					return 0f;
				if (t >= length)
				{
					if (!loop)
						return 0f;
					t %= length;
				}
				return t;
			}
			set { Anchor(value); }
		}

		private void Anchor(float t)
		{
			anchorTime = t;
			anchorClock = Math.Max(AudioListener.Clock, anchorClock);
		}

		public bool isPlaying
		{
			get
			{
				if (!enabled)
				{
					Stop();
					return false;
				}
				if (AudioListener.Clock < oneShotEnd)
					return true;
				if (!started || paused)
					return false;
				float length = ClipLength;
				float t = anchorTime + Math.Max(0f, AudioListener.Clock - anchorClock) * m_Pitch;
				if (length <= 0f || (!loop && t >= length))
				{
					started = false;
					anchorTime = 0f;
					return false;
				}
				return true;
			}
		}

		/// <summary>Starts the clip from the beginning, or resumes it after Pause.</summary>
		public void Play()
		{
			Play(0UL);
		}

		/// <summary>delay is counted in samples at 44.1 kHz.</summary>
		public void Play(ulong delay)
		{
			if (!enabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (clip == null)
				return;
			if (started && paused)
			{
				paused = false;
				anchorClock = AudioListener.Clock;
				return;
			}
			started = true;
			paused = false;
			anchorTime = 0f;
			anchorClock = AudioListener.Clock + delay / 44100f;
		}

		/// <summary>delay is counted in seconds.</summary>
		public void PlayDelayed(float delay)
		{
			Play((ulong)(delay * 44100f));
		}

		/// <summary>Plays a clip over whatever this source plays; the source's clip and time are left alone.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null || !enabled)
				return;
			float end = AudioListener.Clock + (m_Pitch > 0f ? clip.length / m_Pitch : 0f);
			oneShotEnd = Math.Max(oneShotEnd, end);
		}

		public void Pause()
		{
			if (!started || paused)
				return;
			anchorTime = time;
			anchorClock = AudioListener.Clock;
			paused = true;
		}

		public void Stop()
		{
			started = false;
			paused = false;
			anchorTime = 0f;
			oneShotEnd = float.NegativeInfinity;
		}
	}

	public class AudioListener : Behaviour
	{
		private static bool m_Pause;
		private static float pausedAt;
		private static float pausedTotal;

		public static float volume { get; set; } = 1f;

		/// <summary>While paused, no AudioSource's time advances.</summary>
		public static bool pause
		{
			get { return m_Pause; }
			set
			{
				if (value == m_Pause)
					return;
				if (value)
					pausedAt = Time.realtimeSinceStartup;
				else
					pausedTotal += Time.realtimeSinceStartup - pausedAt;
				m_Pause = value;
			}
		}

		/// <summary>Real time since startup less the time spent paused: the clock audio plays by.</summary>
		internal static float Clock
		{
			get { return (m_Pause ? pausedAt : Time.realtimeSinceStartup) - pausedTotal; }
		}
	}

	public static class AudioSettings
	{
		public static AudioSpeakerMode driverCaps { get { return AudioSpeakerMode.Stereo; } }
		public static AudioSpeakerMode speakerMode { get; set; } = AudioSpeakerMode.Stereo;
	}
}
