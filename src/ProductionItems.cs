/*
 * Lets an object play a bounce animation once, when a timeline driven through ProductionManager
 * reaches its scheduled time. Start registers the object, OnPlayAnim triggers it once and OnInit
 * re-arms it.
 */
using UnityEngine;

public class ProductionItems : MonoBehaviour
{
	public float _playTime;
	public bool _isPlay;
	public AnimationClip clip;//Bounce

	private Animation anim;
	
	public void Start()
	{
		// Animation
		if(clip != null)
		{
			anim = this.gameObject.AddComponent<Animation>();
			anim.AddClip(clip, "ProductionBounce");
			anim.clip = clip;
		}
		
		_isPlay = false;

		// Auto Register
		if(ProductionManager.inst != null)
			ProductionManager.inst.AddItem(this);
	}

	/// <summary>
	/// Unity does not call this by itself, so it unregisters only when called.
	/// </summary>
	public void DoOnDestroy()
	{
		if(ProductionManager.inst != null)
			ProductionManager.inst.RemoveItem(this);
	}

	public void OnPlayAnim(float curTime, float ratio)
	{
		if(_isPlay == true)
			return;

		// With _playTime 2 and ratio 1.5 the animation waits until curTime reaches 3.
		if(curTime < _playTime * ratio)
			return;

		_isPlay = true;

		if(anim != null)
		{
			anim.Play();
		}
	}

	public void OnInit()
	{
		_isPlay = false;	
	}
}
