/*
 * Plays the banner text animation once, on the first frame after the banner's own animation stops;
 * this popup has no button.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughGoldBannerPopup : MonoBehaviour 
{
	public Text bannerText;
	public Animation bannerTextAnim;
	public Animation bannerAnim;
	
	private float addedTime;
	private bool isPlayedOnce;
	
	void Start () 
	{
		// The text starts at zero height on Y.
		bannerText.transform.localScale = new Vector3(1f, 0f, 1f);
	}
	
	void Update () 
	{
		if (!bannerAnim.isPlaying)
		{
			addedTime += Time.deltaTime;
			
			if (!isPlayedOnce)
			{
				isPlayedOnce = true;
				bannerTextAnim.Play();
			}
		}
	}
}
