/*
 * Plays one coloured firework sprite animation after a delay. OnPlayAnimation arms it and resets
 * the timer, and FixedUpdate counts up to DelayTime and then calls PlayAnim once. Pause, resume
 * and stop act on both the flags and the tk2d animator.
 */
using UnityEngine;

public class FireworkLoader : MonoBehaviour 
{
	private const string AnimationName_Bone = "Firework_{0}";
	private const string AnimationName_Yellow = "Yellow";
	private const string AnimationName_Green = "Green";
	private const string AnimationName_Pink = "Pink";

	public tk2dSpriteAnimator spriteAnimator;
	public float DelayTime;

	private MeshRenderer renderer;
	private string AnimationName;

	public enum SelectColor
	{
		Yellow,
		Green,
		Pink
	}
	public SelectColor animColor;

	public bool _isPlay;
	public bool _isPause;

	public float currentTime;
	
	void Start () 
	{
		// The renderer stays off until PlayAnim, so nothing shows during the delay.
		renderer = spriteAnimator.gameObject.GetComponent<MeshRenderer>();
		renderer.enabled = false;

		// Fills the template, so Green gives "Firework_Green"; that clip name must exist in the
		// animator's library.
		switch(animColor)
		{
		case SelectColor.Yellow:
			AnimationName = string.Format(AnimationName_Bone, AnimationName_Yellow);
			break;
			
		case SelectColor.Green:
			AnimationName = string.Format(AnimationName_Bone, AnimationName_Green);
			break;
			
		case SelectColor.Pink:
			AnimationName = string.Format(AnimationName_Bone, AnimationName_Pink);
			break;
		}
	}
	
	private void PlayAnim()
	{
		renderer.enabled = true;

		// Clearing the flag makes this a one-shot: FixedUpdate stops calling PlayAnim after this
		// step.
		_isPlay = false;

		spriteAnimator.gameObject.SetActive(true);

		if (!string.IsNullOrEmpty(AnimationName))
		{
			spriteAnimator.SetFrame(0);
			// Resume clears any pause left by OnPauseAnimation, so the new clip is not frozen.
			spriteAnimator.Resume();

			spriteAnimator.Play(AnimationName);
		}
		else
		{
			Debug.LogError("SpriteAnimation Name is Wrong.");
		}
	}

	public void OnPlayAnimation()
	{
		_isPlay = true;
		currentTime = 0.0f;
	}

	public void OnPauseAnimation()
	{
		_isPause = true;
		
		spriteAnimator.Pause();
	}
	
	public void OnResumeAnimation()
	{
		_isPause = false;
		
		spriteAnimator.Resume();
	}
	
	public void OnStopAnimation()
	{
		_isPlay = false;
		spriteAnimator.Stop();
		spriteAnimator.gameObject.SetActive(false);
	}

	void FixedUpdate()
	{
		if (!_isPlay || _isPause)
		{
			return;
		}

		// With DelayTime 1, a 0.02 s fixed step and time scale 1, the counter needs about 50
		// steps, and the clip starts on the step after.
		if (DelayTime <= currentTime)
		{
			PlayAnim();
		}
		else
		{	
			currentTime += Time.deltaTime * Time.timeScale * 1f;
		}
	}
}
