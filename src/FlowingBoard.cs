using UnityEngine;

/// <summary>
/// Scrolling text board: while isPlay, the text moves one character every 1/speed/10 seconds in the
/// given direction, shown after a fixed prefix line.
/// </summary>
public class FlowingBoard : MonoBehaviour
{
	public UnityEngine.UI.Text txtBoard;
	public bool isPlay;

	private string text = string.Empty;
	private string prefix = string.Empty;
	private float speed = 1f;
	private e_Direction direction;
	private float elapsed;

	public void Init(string _text, float _speed, e_Direction _direction, string _prefix)
	{
		text = _text != null ? _text + "   " : string.Empty;
		speed = _speed;
		direction = _direction;
		prefix = _prefix != null ? _prefix : string.Empty;
		elapsed = 0f;
		isPlay = true;
		Show();
	}

	void Update()
	{
		if (!isPlay || text.Length < 2 || speed <= 0f)
			return;

		float stepTime = 0.1f / speed;
		elapsed += Time.deltaTime;
		while (elapsed >= stepTime)
		{
			elapsed -= stepTime;
			if (direction == e_Direction.moveLeft)
				text = text.Substring(1) + text[0];
			else
				text = text[text.Length - 1] + text.Substring(0, text.Length - 1);
		}
		Show();
	}

	private void Show()
	{
		if (txtBoard != null)
			txtBoard.text = prefix + text;
	}
}
