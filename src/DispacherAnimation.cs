using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the game state to the decoration animations registered with AddAlwaysAndFeverBoost: they
/// play during the game, stop on pause and deactivation, and are marked boosted during fever.
/// </summary>
public class DispacherAnimation : MonoBehaviour
{
	private static DispacherAnimation _inst;
	public static DispacherAnimation inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = FindObjectOfType<DispacherAnimation>();
				if (_inst == null)
				{
					_inst = new GameObject("DispacherAnimation").AddComponent<DispacherAnimation>();
				}
			}
			return _inst;
		}
	}

	private List<Animation> animations = new List<Animation>();
	public bool isPlaying { get; private set; }
	public bool isFever { get; private set; }

	void Awake()
	{
		if (_inst == null)
			_inst = this;
	}

	void OnDestroy()
	{
		if (_inst == this)
			_inst = null;
	}

	/// <summary>Registers an animation; it starts at once when the game is already playing.</summary>
	public void AddAlwaysAndFeverBoost(Animation anim)
	{
		if (anim == null || animations.Contains(anim))
			return;
		animations.Add(anim);
		if (isPlaying)
			anim.Play();
	}

	public void DoPlayGame()
	{
		isPlaying = true;
		PlayAll();
	}

	public void DoOnFever()
	{
		isFever = true;
	}

	public void DoOffFever()
	{
		isFever = false;
	}

	public void DoPause()
	{
		isPlaying = false;
		StopAll();
	}

	public void DoResume()
	{
		isPlaying = true;
		PlayAll();
	}

	/// <summary>Stops every animation and forgets them (their objects are about to go).</summary>
	public void DoDeactive()
	{
		isPlaying = false;
		isFever = false;
		StopAll();
		animations.Clear();
	}

	private void PlayAll()
	{
		animations.RemoveAll(a => a == null);
		foreach (Animation anim in animations)
			anim.Play();
	}

	private void StopAll()
	{
		animations.RemoveAll(a => a == null);
		foreach (Animation anim in animations)
			anim.Stop();
	}
}
