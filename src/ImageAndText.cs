using UnityEngine;

/// <summary>
/// Coin icon with a counter: SelfInit shows it at 0, SetScore shows a value at once, or counts up to
/// it within about half a second when animate is true.
/// </summary>
public class ImageAndText : MonoBehaviour
{
	const float ROLL_SECONDS = 0.5f;

	public tk2dSprite image;
	public UnityEngine.UI.Text text;

	private int target;
	private float shown;
	private float speed;

	public void SelfInit()
	{
		gameObject.SetActive(true);
		if (image != null)
			image.gameObject.SetActive(true);
		target = 0;
		shown = 0f;
		speed = 0f;
		Show();
	}

	public void SetScore(int value, bool animate)
	{
		target = value;
		if (!animate || value < shown)
		{
			shown = value;
			speed = 0f;
		}
		else
		{
			speed = (value - shown) / ROLL_SECONDS;
		}
		Show();
	}

	void Update()
	{
		if (shown >= target)
			return;
		shown = Mathf.Min(target, shown + speed * Time.deltaTime);
		Show();
	}

	private void Show()
	{
		if (text != null)
			text.text = ((int)shown).ToString("N0");
	}
}
