using UnityEngine;

/// <summary>
/// Screen flash: PlayBang shows the flash sprite at full alpha and fades it out over FLASH_SECONDS.
/// </summary>
public class FlashBangManager : MonoBehaviour
{
	const float FLASH_SECONDS = 0.3f;

	public tk2dSprite flashSprite;

	private float timeLeft;

	public void PlayBang()
	{
		timeLeft = FLASH_SECONDS;
		if (flashSprite != null)
		{
			flashSprite.gameObject.SetActive(true);
			SetAlpha(1f);
		}
	}

	void Update()
	{
		if (timeLeft <= 0f)
			return;

		timeLeft -= Time.deltaTime;
		if (flashSprite == null)
			return;
		if (timeLeft > 0f)
		{
			SetAlpha(timeLeft / FLASH_SECONDS);
		}
		else
		{
			SetAlpha(0f);
			flashSprite.gameObject.SetActive(false);
		}
	}

	private void SetAlpha(float alpha)
	{
		Color c = flashSprite.color;
		c.a = alpha;
		flashSprite.color = c;
	}
}
