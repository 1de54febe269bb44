using UnityEngine;

/// <summary>
/// Score digits that count up to the value given: SetScore(value, true) shows it at once, otherwise
/// the shown number rises to it within about half a second.
/// </summary>
public class ScoreRenderer_Update : MonoBehaviour
{
	const float ROLL_SECONDS = 0.5f;

	public tk2dTextMesh scoreText;

	private long target;
	private double shown;
	private double speed;

	public void SetScore(long value, bool immediately)
	{
		target = value;
		if (immediately || value < shown)
		{
			shown = value;
			speed = 0;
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
		shown = System.Math.Min(target, shown + speed * Time.deltaTime);
		Show();
	}

	private void Show()
	{
		if (scoreText != null)
			scoreText.text = ((long)shown).ToString("N0");
	}
}
