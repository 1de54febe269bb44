/*
 * Shows the gold earned from a watched ad. AdBannerPopup loads it and calls Init, and OnEnable
 * subscribes to the reward ack. The ack handler fills the text, credits the gold, counts the ad
 * and sets isReceivedPacket. Update waits for that flag and for the intro animation to end, then
 * plays the gold effects once and blinks either the gacha button or the Result screen's next
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldBannerPopup : MonoBehaviour 
{
	public Text		bannerText;
	public Animation 	bannerTextAnim;
	
	public GameObject 	coinAnimation;
	public tk2dSprite 	coinSprite;
	
	public ImageNumber 	goldNumber;
	public Animation 	goldNumberAnimation;
	
	public Animation 	goldAnimation;
	public tk2dSprite 	spotlightSprite;
	
	public AudioClip 	goldEarnClip;
	public AudioSource	audioSource;
	
	public Animation 	bannerAnim;
	public GameObject 	gachaButton;
	public tk2dSlicedSprite buttonBGSprite;
	
	private float 		coinScaleSpeed = 5f;
	private float 		addedTime;
	
	private Vector3 	destScale = new Vector3(7f, 7f, 7f);
	
	private bool 		isPlayedOnce;
	private bool 		isStartedToScaleCoin;
	
	private int 		rewardValue;
	private bool 		isReceivedPacket;
	
	private bool 		isLeadToGacha;
	
	/// <summary>
	/// Only set when this popup opens over the Result screen; otherwise it stays null and the
	/// next-button blink is skipped.
	/// </summary>
	private Result 		result;
	private Color 		nextButtonColor = new Color(1f, 0.87f, 0.05f);
	
	private bool 		isGoldAniOnce;
	
	void OnEnable()
	{
		// Paired with the removal in OnDisable, so a disabled popup receives no acks.
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestUnityAdRewardAck>(G2C_RequestUnityAdRewardAckHandler);
		
		if (MainSystemManager.curPrefabIndex == MainSystemManager.PREFAB_INDEX.RESULT && MainSystemManager.Instance.curObject != null)
		{
			result = MainSystemManager.Instance.curObject.GetComponent<Result>();
		}
	}
	
	void OnDisable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestUnityAdRewardAck>(G2C_RequestUnityAdRewardAckHandler);
	}

	void G2C_RequestUnityAdRewardAckHandler(G2C_RequestUnityAdRewardAck packet)
	{
		Debug.Log("G2C_RequestUnityAdRewardAckHandler() called");
		Indicator.inst.Hide();
		Debug.Log("packet.ad_idx = " + packet.ad_idx);
		Debug.Log("packet.reward_type = " + packet.reward_type);
		Debug.Log("packet.reward_value = " + packet.reward_value);
		Debug.Log("packet.result_gold = " + packet.result_gold);

		if (packet.reward_value == 0)
		{
			Debug.LogError("packet.reward_value = " + packet.reward_value);
		}
		
		string BannerText = TextManager.GetText("txtEarnedGoldAfterAd");
		
		// Integer division, so a reward of 250 gives 2. The format string takes this number first
		// and the comma form of the full reward second.
		int GoldNum = packet.reward_value / 100;
		
		string NewText = string.Format(BannerText, GoldNum, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(packet.reward_value));
		
		bannerText.gameObject.SetActive(true);
		bannerText.text = NewText;
		
		rewardValue = packet.reward_value;



		// The balance is credited with the reward type and value sent by the server.
		ReceivedData.inst.myData.AddReserves(packet.reward_type, packet.reward_value);
		
		// The daily ad count goes up here and is saved along with the time from GetUTCCurrentTime.
		VungleManager.inst.todayAdCount++;
		GameInfo.Instance.todayAdCount = VungleManager.inst.todayAdCount;
		GameInfo.Instance.viewedAdDate = VungleManager.inst.GetUTCCurrentTime().ToString();
		GameInfo.Save(null);
		
		Debug.Log("VungleManager.inst.todayAdCount = " + VungleManager.inst.todayAdCount);



		NativeCall_TapJoy.Instance.trackEventAdClear();
		
		// Update does nothing until this is set.
		isReceivedPacket = true;
	}
	
	public void Init(bool _isLeadToGacha)
	{
		// Hidden until the ack handler fills it and shows it.
		bannerText.gameObject.SetActive(false);
		
		isLeadToGacha = _isLeadToGacha;
		
		//GACHAPON 버튼 활성
		if (isLeadToGacha)
		{
			gachaButton.SetActive(true);
			
			// Shifted left to make room for the gacha button; when the button is hidden the text
			// is centred at x 0.
			bannerText.transform.localPosition = new Vector3(-89f, -1f, -2f);
		}
		else if (!isLeadToGacha)
		{
			gachaButton.SetActive(false);
			
			bannerText.transform.localPosition = new Vector3(0f, -1f, -2f);
		}
	}
	
	void Start () 
	{
		bannerText.transform.localScale = new Vector3(1f, 0f, 1f);
		
		isStartedToScaleCoin = false;
	}
	
	void Update () 
	{
		if (!bannerAnim.isPlaying && isReceivedPacket)
		{
			// Runs once: the sound, spotlight, coin, number and their animations all start
			// together.
			if (!isGoldAniOnce)
			{
				audioSource.PlayOneShot(goldEarnClip);
				
				spotlightSprite.gameObject.SetActive(true);
				coinAnimation.gameObject.SetActive(true);
				goldNumber.gameObject.SetActive(true);
				
				goldNumber.Value = rewardValue;
				goldNumberAnimation.Play();
				goldAnimation.Play();
				
				isGoldAniOnce = true;
			}
			
			// Fades the coin by 1.1 alpha per second, so from full opacity it is gone in about 0.9
			// s.
			Color alpha = coinSprite.color;
			if (alpha.a > 0)
			{
				alpha.a -= 1.1f * Time.deltaTime;
			}
			
			coinSprite.color = alpha;
			
			// Checked on every later frame, so the effects are hidden once the number animation
			// has finished.
			if (!goldNumberAnimation.isPlaying)
			{
				spotlightSprite.gameObject.SetActive(false);
				coinAnimation.gameObject.SetActive(false);
				goldNumber.gameObject.SetActive(false);
			}
		}
		
		if (!bannerAnim.isPlaying && isReceivedPacket)
		{
			addedTime += Time.deltaTime;
			
			if (!isPlayedOnce)
			{
				isPlayedOnce = true;
				bannerTextAnim.Play();
			}
			
			if (isLeadToGacha)
			{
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
			else if (!isLeadToGacha)
			{
				// Without the gacha button, the Result screen's next button blinks between white
				// and nextButtonColor on the same 0.2 s rhythm.
				if (addedTime > 0.6f)
				{
					if (result != null)
					{
						result.nextButtonSprite.color = Color.white;
					}
				}
				
				if (addedTime > 0.8f)
				{
					addedTime = 0.4f;
					
					if (result != null)
						result.nextButtonSprite.color = nextButtonColor;
				}
			}
		}
	}
	
	private void OnClickGachaButton()
	{
		Debug.Log("OnClickGachaButton() called");
		if (!isLeadToGacha)
			return;
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GACHA);
	}
}
