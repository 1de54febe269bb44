// Stand-in for 2D Toolkit (headless): sprite animation clips and the animator that steps through their frames in real time.
using System;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once
	}

	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

/// <summary>A library of clips.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (clips == null)
		{
			return null;
		}
		foreach (tk2dSpriteAnimationClip clip in clips)
		{
			if (clip != null && clip.name == name)
			{
				return clip;
			}
		}
		return null;
	}

	public tk2dSpriteAnimationClip GetClipById(int id)
	{
		return (clips != null && id >= 0 && id < clips.Length) ? clips[id] : null;
	}
}

/// <summary>
/// Plays clips of its library. A clip without frames (or one the library does not hold, which is then
/// a frameless clip of that name) finishes at once, during the Play call.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField]
	private tk2dSpriteAnimation library;
	[SerializeField]
	private int defaultClipId = 0;

	private tk2dSpriteAnimationClip currentClip;
	private float clipTime;
	private float clipFps;
	private bool playing;
	private bool paused;

	public tk2dSpriteAnimationClip DefaultClip
	{
		get { return library != null ? library.GetClipById(defaultClipId) : null; }
	}

	/// <summary>Plays the current clip again from its start, or the default clip when none was played.</summary>
	public void Play()
	{
		Play(currentClip != null ? currentClip : DefaultClip);
	}

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = library != null ? library.GetClipByName(name) : null;
		if (clip == null)
		{
			clip = new tk2dSpriteAnimationClip();
			clip.name = name;
		}
		Play(clip);
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		currentClip = clip;
		clipTime = 0f;
		clipFps = clip != null ? clip.fps : 0f;
		if (clip == null || clip.frames == null || clip.frames.Length == 0)
		{
			playing = false;
			return;
		}
		playing = true;
		ShowFrame(0);
	}

	public void Stop()
	{
		playing = false;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	/// <summary>Shows that frame of the current clip; playing goes on from there.</summary>
	public void SetFrame(int frame)
	{
		if (currentClip == null || currentClip.frames == null || currentClip.frames.Length == 0)
		{
			return;
		}
		frame = Math.Max(0, Math.Min(frame, currentClip.frames.Length - 1));
		clipTime = frame;
		ShowFrame(frame);
	}

	void Update()
	{
		if (!playing || paused || currentClip == null)
		{
			return;
		}
		clipTime += Time.deltaTime * clipFps;
		int length = currentClip.frames.Length;
		int frame = (int)clipTime;
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && frame >= length)
		{
			ShowFrame(length - 1);
			playing = false;
			return;
		}
		ShowFrame(frame % length);
	}

	private void ShowFrame(int frame)
	{
		tk2dSpriteAnimationFrame f = currentClip.frames[frame];
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (f != null && sprite != null)
		{
			sprite.SetSprite(f.spriteCollection, f.spriteId);
		}
	}
}
