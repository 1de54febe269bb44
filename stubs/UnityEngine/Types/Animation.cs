// Stand-in for the Unity engine (headless): Animation, AnimationClip and AnimationState (nothing moves; a state plays for its clip's length in game time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		private float startTime;
		private bool playing;

		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		internal void Start(float at)
		{
			playing = true;
			startTime = at;
		}

		internal void Stop()
		{
			playing = false;
		}

		/// <summary>Playing until the clip's length is reached (a clip of no length ends at once).</summary>
		internal bool IsPlaying()
		{
			if (!playing)
				return false;
			float t = Math.Max(0f, Time.time - startTime);
			if (t >= length || t < 0f)
			{
				Stop();
				return false;
			}
			return true;
		}

		/// <summary>Game time at which the state stops.</summary>
		internal float EndTime
		{
			get { return startTime + length; }
		}
	}

	public class Animation : Behaviour
	{
		private readonly List<AnimationState> states = new List<AnimationState>();
		private AnimationClip m_Clip;

		/// <summary>The default clip. On a placeholder object with none, a blank clip named after the object stands in.</summary>
		public AnimationClip clip
		{
			get
			{
				if (m_Clip == null && Headless.IsPlaceholder(gameObject))
				{
					m_Clip = new AnimationClip();
					m_Clip.name = gameObject.name;
				}
				return m_Clip;
			}
			set { m_Clip = value; }
		}

		public bool isPlaying
		{
			get
			{
				bool any = false;
				foreach (AnimationState s in states)
				{
					if (s.IsPlaying())
						any = true;
				}
				return any;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			AnimationState old = states.Find(s => s.name == newName);
			if (old != null)
				states.Remove(old);
			states.Add(new AnimationState(newName, clip));
		}

		/// <summary>Null when there is no clip of that name, except on a placeholder object, where a blank clip of that name is added.</summary>
		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s != null ? s.clip : null;
		}

		private AnimationState Find(string name)
		{
			AnimationState s = states.Find(x => x.name == name);
			if (s == null && m_Clip != null && m_Clip.name == name)
			{
				s = new AnimationState(name, m_Clip);
				states.Add(s);
			}
			if (s == null && Headless.IsPlaceholder(gameObject))
			{
				AnimationClip c = new AnimationClip();
				c.name = name;
				s = new AnimationState(name, c);
				states.Add(s);
			}
			return s;
		}

		/// <summary>Plays the default clip, stopping the others.</summary>
		public bool Play()
		{
			AnimationClip c = clip;
			if (c == null)
				return false;
			return Play(c.name);
		}

		public bool Play(string animation)
		{
			AnimationState target = Find(animation);
			if (target == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states)
			{
				if (s != target)
					s.Stop();
			}
			target.Start(Time.time);
			return true;
		}

		/// <summary>Starts the state when the ones playing now have ended.</summary>
		public AnimationState PlayQueued(string animation)
		{
			AnimationState target = Find(animation);
			if (target == null)
				return null;
			float at = Time.time;
			foreach (AnimationState s in states)
			{
				if (s != target && s.IsPlaying())
					at = Math.Max(at, s.EndTime);
			}
			target.Start(at);
			return target;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
				s.Stop();
		}
	}
}
