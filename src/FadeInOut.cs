using UnityEngine;

/// <summary>
/// Fades the sprite on this object in: Play sets its alpha to 0, and it rises to 1 over FADE_SECONDS.
/// </summary>
public class FadeInOut : MonoBehaviour
{
	const float FADE_SECONDS = 0.2f;

	private tk2dSprite sprite;
	private float elapsed = -1f;

	public void Play()
	{
		sprite = GetComponent<tk2dSprite>();
		elapsed = 0f;
		SetAlpha(0f);
	}

	void Update()
	{
		if (elapsed < 0f)
			return;

		elapsed += Time.deltaTime;
		if (elapsed >= FADE_SECONDS)
		{
			SetAlpha(1f);
			elapsed = -1f;
		}
		else
		{
			SetAlpha(elapsed / FADE_SECONDS);
		}
	}

	private void SetAlpha(float alpha)
	{
		if (sprite == null)
			return;
		Color c = sprite.color;
		c.a = alpha;
		sprite.color = c;
	}
}
