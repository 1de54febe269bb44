/*
 * Banner that blinks its button after the intro animation and opens the gacha screen from one
 * button. From the ad button it swaps in the gold popup, spawns a falling coin and, on phones,
 * shows an AdMob ad. The click only sets a flag, and the next Update does the coin spawn.
 */
using UnityEngine;

public class BannerPopup : MonoBehaviour 
{
	public tk2dSlicedSprite buttonBGSprite;
	public tk2dTextMesh bannerText;
	public Animation bannerTextAnim;
	public GameObject coinAnimation;
	
	private Animation bannerAnim;
	private float addedTime;
	private bool isPlayedOnce;
	private bool isStartedToCreateCoin;
	private float coinSpeed = 10f;
	
	void Start () 
	{
		// Taken from this same GameObject, so Start must run before Update can check it.
		bannerAnim = GetComponent<Animation>();
		
		bannerText.transform.localScale = new Vector3(1f, 0f, 1f);
	}
	
	void Update () 
	{
		if (isStartedToCreateCoin)
		{
			// With coinSpeed at 10 and a 0.016 s frame, the first coin is placed at y = 890 − 20 ×
			// 0.016 ≈ 889.7.
			GameObject newObject = GameObject.Instantiate(coinAnimation) as GameObject;
			isStartedToCreateCoin = false;
			// Doubles on each spawn: 20, 40, 80..., so each new coin starts lower than the one
			// before.
			coinSpeed += coinSpeed;
			
			// Once the ad button is clicked, one coin is spawned and the flag is cleared
			// again.
			newObject.transform.position = new Vector3(390f, 890f - coinSpeed * Time.deltaTime, 0f);
		}

		// Same blink as the other banners: first shown at 0.6 s, then 0.2 s on and 0.2 s off.
		if (!bannerAnim.isPlaying)
		{
			addedTime += Time.deltaTime;
			
			if (!isPlayedOnce)
			{
				isPlayedOnce = true;
				bannerTextAnim.Play();
			}
			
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
	
	GameObject CreateCoin(Vector3 posistion)
	{
		GameObject newObject = GameObject.Instantiate(coinAnimation) as GameObject;
		
		newObject.gameObject.transform.position = posistion;
		
		return newObject;
	}
	
	public void OnClickGachaButton()
	{
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GACHA);
	}
	
	public void OnClickAdButton()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.AD_BANNER_POPUP);
		
		MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.GOLD_GACHA_BANNER_POPUP);
		
		// Only Update reads this flag, and it clears it after spawning one coin.
		isStartedToCreateCoin = true;
		
		// Off mobile only the popup swap and the coin happen.
		if (GlobalVar.isAndroidOrIPhonePlatform)
		{
			Indicator.inst.View(null, true);
			AudioSystem.inst.PauseBGM();
			
			NativeCall_ADMob.Instance.show();
		}
	}
}
