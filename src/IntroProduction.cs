// The game's intro screen (INTRO prefab): plays the intro, then waits for the server selection and moves on to scene 1.
using System.Collections;
using UnityEngine;

public class IntroProduction : MonoBehaviour
{
	public Animation introAnimation;

	/// <summary>Starts the intro (called once the INTRO screen is open; not a coroutine itself).</summary>
	public void corStart()
	{
		StartCoroutine(Play());
	}

	IEnumerator Play()
	{
		// SelectServer clears configFinishedState after corStart returns: look at it from the next frame on
		yield return null;
		if (introAnimation != null)
		{
			introAnimation.Play();
			while (introAnimation.isPlaying)
			{
				yield return null;
			}
		}
		// The hosts come from the Stove config or the fixed lists; scene 1 needs them.
		while (SelectServer.inst == null || !SelectServer.inst.configFinishedState)
		{
			yield return null;
		}
		SelectServer.inst.MoveNextScene();
	}
}
