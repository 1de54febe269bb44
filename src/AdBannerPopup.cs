/*
 * Shows the ad offer banner and, when its button is tapped on a phone, plays a video ad and then
 * swaps itself for the gold reward popup. Start sets up the disabled look, and Update blinks the
 * button once the banner's intro animation has stopped. OnClickAdButton records the start time and
 * hands control to VungleManager. Its finish callback later compares that time with the server's
 * ping interval, requests the reward and tells GoldBannerPopup whether to offer gacha.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdBannerPopup : MonoBehaviour 
{
	public tk2dSlicedSprite buttonBGSprite;
	public tk2dSprite naviButtonSprite;
	public Text bannerText;
	public Animation bannerTextAnim;
	public tk2dSlicedSprite disableButtonBG;
	
	public Animation bannerAnim;
	private float addedTime;
	private bool isPlayedOnce;

	/// <summary>
	/// Start reads this once to decide on the grey overlay, and Update and OnClickAdButton read it
	/// on every call, so clearing it stops the blink and blocks the ad.
	/// </summary>
	private bool m_enableAdButton = true;
	public bool EnableAdButton
	{
		get
		{
			return m_enableAdButton;
		}
		set
		{
			m_enableAdButton = value;
		}
	}

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	void Start () 
	{
		// The text starts flattened to zero height on Y.
		bannerText.transform.localScale = new Vector3(1f, 0f, 1f);

		if (!m_enableAdButton)
		{
			disableButtonBG.gameObject.SetActive(true);
			Color color = Color.gray;
			color.a = 0.5f;
			
			disableButtonBG.color = color;
		}
	}
	
	void Update () 
	{
		// Nothing is shown for the first 0.6 s, and the background is on from 0.6 s to 0.8 s.
		// After that, each reset to 0.4 gives a cycle of 0.2 s off and 0.2 s on.
		if (!bannerAnim.isPlaying && m_enableAdButton)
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

	
	public void OnClickAdButton()
	{
		Debug.Log("OnClickAdButton() called");

		if (!m_enableAdButton)
		{
			return;
		}


		// Stored before the ad plays so OnFinishedAdShow can measure how long the player was away.
		VungleManager.inst.viewedTime = ReceivedData.inst.myData.getCurrentTime();
		
		NativeCall_TapJoy.Instance.trackEventAdPlay();

		if (GlobalVar.isAndroidOrIPhonePlatform)
		{
			IndicatorInfinite.inst.View(null, true);
			AudioSystem.inst.PauseBGM();

			VungleManager.inst.Show(OnFinishedAdShow, OnFailedAdShow);
		}
		else
		{
			// Off mobile no ad is shown and no reward packet is sent; the popup is swapped
			// straight away.
			MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.AD_BANNER_POPUP);
			MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.GOLD_GACHA_BANNER_POPUP);
		}
	}

	void OnFinishedAdShow()
	{
		Debug.Log("OnFinishedAdShow() called");
		IndicatorInfinite.inst.Hide();
		AudioSystem.inst.ResumeBGM();
		
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.AD_BANNER_POPUP);
		
		GameObject bannerObj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.GOLD_GACHA_BANNER_POPUP);




		//----------------------------------------------------
		//GS에 유효성 검증 요청 전 시간 검증.
		//----------------------------------------------------

		System.DateTime curTime = ReceivedData.inst.myData.getCurrentTime();
		System.TimeSpan diff = curTime - VungleManager.inst.viewedTime;
		Debug.Log("ts = " + diff);

		// If the ad took at least the ping check interval minus 2 seconds, GameServer.Connected is
		// set to false before the reward packet is sent. With a 30 s interval, any ad of 28 s or
		// longer trips it.
		if( diff >= BRIVONOR.Singleton<Network>.Instance.GameServer.GetPingCheckTime().Add( new System.TimeSpan(0, 0, -2)) )
		{
			BRIVONOR.Singleton<Network>.Instance.GameServer.Connected = false;
		}




		Indicator.inst.View(null, true);


		Debug.Log("Send Packet : C2G_RequestUnityAdReward()");
		C2G_RequestUnityAdReward packet = new C2G_RequestUnityAdReward();
		BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
		
		ThemeData themeData = ReceivedData.inst.gameConfig.getTheme();


		// This uses the gold balance held before the reward ack arrives. Init(true) shows the
		// gacha button only when that balance already covers the theme's gacha price.
		if (ReceivedData.inst.myData.gold < themeData.gacha_value)
		{
			bannerObj.GetComponent<GoldBannerPopup>().Init(false);
		}
		else
		{
			bannerObj.GetComponent<GoldBannerPopup>().Init(true);
		}
	}

	void OnFailedAdShow()
	{
		Debug.Log("OnFailedAdShow() called");
	}
}
