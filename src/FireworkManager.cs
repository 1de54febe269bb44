/*
 * Sends play, stop, pause and resume to every FireworkLoader in the array, but only between
 * OnInitialize and OnDeactive; calls outside that window are ignored.
 */
using UnityEngine;

public class FireworkManager : MonoBehaviour 
{
	public FireworkLoader[] fireworkLoaders;

	/// <summary>
	/// Gates every command; it starts false, so OnInitialize must come first.
	/// </summary>
	private bool _isInitialize;

	public void OnInitialize()
	{
		_isInitialize = true;
	}

	public void OnDeactive()
	{
		_isInitialize = false;
	}

	public void OnPlay()
	{
		if (!_isInitialize)
		{
			return;
		}

		for (int i = 0; i < fireworkLoaders.Length; i++)
		{
			fireworkLoaders[i].OnPlayAnimation();
		}
	}

	public void OnStop()
	{
		if (!_isInitialize)
		{
			return;
		}

		for (int i = 0; i < fireworkLoaders.Length; i++)
		{
			fireworkLoaders[i].OnStopAnimation();
		}
	}

	public void OnPause()
	{
		if (!_isInitialize)
		{
			return;
		}

		for (int i = 0; i < fireworkLoaders.Length; i++)
		{
			fireworkLoaders[i].OnPauseAnimation();
		}
	}

	public void OnResume()
	{
		if (!_isInitialize)
		{
			return;
		}

		for (int i = 0; i < fireworkLoaders.Length; i++)
		{
			fireworkLoaders[i].OnResumeAnimation();
		}
	}
}
