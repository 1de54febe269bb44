/*
 * Banner whose button background blinks once the intro animation stops, and whose button switches
 * the main screen to the gacha prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaBannerPopup : MonoBehaviour 
{
	public tk2dSlicedSprite buttonBGSprite;
	public Text bannerText;
	public Animation bannerTextAnim;
	
	public Animation bannerAnim;
	private float addedTime;
	private bool isPlayedOnce;
	
	void Start () 
	{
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
			
			// Hidden for the first 0.6 s, then 0.2 s on and 0.2 s off, since each reset goes back
			// to 0.4.
			if (addedTime > 0.6f)
			{
				buttonBGSprite.gameObject.SetActive(true);
			}
			
			if (addedTime > 0.8f)
			{
				addedTime = 0.4f;
				
				buttonBGSprite.gameObject.SetActive(false);
			}
		}
	}
	
	public void OnClickGachaButton()
	{
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GACHA);
	}
}
