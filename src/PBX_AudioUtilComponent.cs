// The game's audio fade component (PB_Audio): fades its AudioSource in or out; after a fade-out the object is released.
using UnityEngine;

public class PBX_AudioUtilComponent : MonoBehaviour
{
	public delegate void delegateOnReleaseObject(GameObject obj);

	/// <summary>Destroy the object after it stops instead of returning it to the pool.</summary>
	public bool IsDestroyAfterStop;

	/// <summary>Called with this object when a fade-out ends (PB_Audio returns it to its pool).</summary>
	public delegateOnReleaseObject ReleaseHandler;

	bool fading;
	bool fadeIn;
	float duration;
	float elapsed;
	float fromVolume;
	float toVolume;

	/// <summary>Fade in: from silence to the source's volume; fade out: from its volume to silence, then release.</summary>
	public void FadeAudio(bool fadeIn, float duration)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source == null)
		{
			return;
		}
		this.fadeIn = fadeIn;
		this.duration = duration;
		elapsed = 0f;
		if (fadeIn)
		{
			fromVolume = 0f;
			toVolume = source.volume;
		}
		else
		{
			fromVolume = source.volume;
			toVolume = 0f;
		}
		source.volume = fromVolume;
		fading = true;
	}

	void Update()
	{
		if (!fading)
		{
			return;
		}
		AudioSource source = GetComponent<AudioSource>();
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		source.volume = Mathf.Lerp(fromVolume, toVolume, t);
		if (t < 1f)
		{
			return;
		}
		fading = false;
		if (!fadeIn)
		{
			source.Stop();
			if (ReleaseHandler != null)
			{
				ReleaseHandler(gameObject);
			}
			else if (IsDestroyAfterStop)
			{
				Destroy(gameObject);
			}
		}
	}
}
