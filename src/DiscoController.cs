using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dancers of the title stage. getGuy(i) gives dancer i (made on first use); while playing,
/// each dancer steps through its dance one beat (0.5 s, twice as fast in fever) at a time.
/// </summary>
public class DiscoController : MonoBehaviour
{
	const float STEP_SECONDS = 0.5f;
	const int STEPS_PER_DANCE = 4;

	/// <summary>One dancer: its dance type, facing, fever state and current dance step.</summary>
	public class DiscoGuy
	{
		public int danceType;
		public bool isRight;
		public bool isFever;
		public int step;
		public float stepTime;

		public void Set__DanceType(int type)
		{
			danceType = type;
			step = 0;
		}

		public void Set__IsRight(bool right)
		{
			isRight = right;
		}

		public void Set__IsFever(bool fever)
		{
			isFever = fever;
		}
	}

	private List<DiscoGuy> guys = new List<DiscoGuy>();
	public bool isPlaying { get; private set; }

	public void Play(bool play)
	{
		isPlaying = play;
	}

	public DiscoGuy getGuy(int index)
	{
		while (guys.Count <= index)
		{
			guys.Add(new DiscoGuy());
		}
		return guys[index];
	}

	/// <summary>Stops the dance and removes the dancers with their object.</summary>
	public void Destroy()
	{
		isPlaying = false;
		guys.Clear();
		Destroy(gameObject);
	}

	void Update()
	{
		if (!isPlaying)
			return;

		foreach (DiscoGuy guy in guys)
		{
			guy.stepTime += Time.deltaTime * (guy.isFever ? 2f : 1f);
			if (guy.stepTime >= STEP_SECONDS)
			{
				guy.stepTime -= STEP_SECONDS;
				guy.step = (guy.step + 1) % STEPS_PER_DANCE;
			}
		}
	}
}
