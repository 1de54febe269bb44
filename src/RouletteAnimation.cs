/*
 * Drives the attendance roulette. A tap starts a lit marker cycling over the numbered slots,
 * slowing each frame until it stops on the slot taken from the player data. Then the result panel
 * opens and that slot blinks. The button's label doubles as state, switching from push to confirm,
 * and a second tap closes the attendance prefab. Update runs blinking and spinning every frame,
 * and the flags isSpinning, isLastSpin and isBlinkNumber decide which of them does work.
 */
using UnityEngine;

public class RouletteAnimation : MonoBehaviour {
	// Data
	float spinInterval = 0.04f;
	float blinkInterval = 1f;

	// animation
	public tk2dSprite[] numberSprite = new tk2dSprite[8];
	public tk2dSprite[] lightOnSprites = new tk2dSprite[8];		//lightsOn Sprite
	
	//--------------------------------------------
	public ResultReward resultReward;		//The Script of resultRewardmt.
	public GameObject smallLightsOn;

	//--------------------------------------------
	public UnityEngine.UI.Text buttonText;		//버튼 텍스트.
	public UnityEngine.UI.Text resultRewardText1;		//리절트보상 텍스트.
	public UnityEngine.UI.Text contentText;		//컨텐츠. 

	//Sound
	public AudioClip rouletteAudioClip;
	public AudioClip rewardAudioClip;
	
	//--------------------------------------------
	bool isSpinning = false;
	/// <summary>
	/// indexSpin is the lit slot, and indexDest is the 0-based slot the spin must end on.
	/// </summary>
	int indexSpin = 0;
	int indexDest = 0;
	float timeElapsed = 0f;

	bool isLastSpin = false;

	//--------------------------------------------
	bool isBlinkNumber = false;
	float blinkTimeElapsed = 0f;
	bool isShowNumber = false;
	
	void OnEnable()
	{		
	}
    
	void OnDisable()
	{
	}

	void InitNumberSprites()
	{
		for(int i = 0; i < GlobalVar.attendanceRewardTotal ; i++ )
		{
			Color color = numberSprite[i].color;
			color.a = 0.5f;
			numberSprite[i].color = color;
		}

		for(int i = 0; i < GlobalVar.attendanceRewardTotal; i++)
		{ 
			lightOnSprites[i].gameObject.SetActive(false); 
		}
		smallLightsOn.gameObject.SetActive(false);
	}
	
	void Start ()
	{
		Debug.Log("ReceivedData.inst.myData.roulett_idx = "+ReceivedData.inst.myData.roulett_idx);
		// roulett_idx is 1-based, so a value of 3 lands on slot 2. A zero is logged as an error
		// and mapped to slot 7.
		if( ReceivedData.inst.myData.roulett_idx == 0 )
		{
			Debug.LogError("ReceivedData.inst.myData.roulett_idx = "+ReceivedData.inst.myData.roulett_idx);
			Debug.LogError("ReceivedData.inst.myData.is_get_login_reward = "+ReceivedData.inst.myData.is_get_login_reward);
			indexDest = 7;
			InitNumberSprites();
		}
		else{
			indexDest = ReceivedData.inst.myData.roulett_idx - 1;
			InitNumberSprites();
		}
	}

	//Event
	public void OnClickButton()
	{
		// The label is compared with localized strings, so the label itself is the state. The push
		// label starts a spin once, and the confirm label set at the end closes the attendance
		// prefab.
		if( buttonText.text.Equals( TextManager.GetText("txtPushButton") ) )
		{
			if(!isSpinning)
				isSpinning = true;
		}
		else if( buttonText.text.Equals( TextManager.GetText("txtCommonConfirm") ) )
		{
			MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.DAILY_ATTENDANCE);
		}
	}
	
	void UpdateRoulette()
	{
		if(!isSpinning)
		{ return; }
		
		//Ending..
		if(isLastSpin && indexSpin == indexDest)
		{
			isSpinning = false;
			buttonText.text = TextManager.GetText("txtCommonConfirm");
			isBlinkNumber = true;
			OpenResultReward();
			return;
		}

		//Update
		timeElapsed += Time.deltaTime;
		if(spinInterval < 0.16f)
		{
			// Each frame the interval grows by 0.0006 plus a hundredth of the frame time. At 60
			// fps that is about 0.00077 per frame, so going from 0.04 to 0.16 takes roughly 157
			// frames, about 2.6 seconds.
			spinInterval += 0.0006f+Time.deltaTime*0.01f;
		}
		else
		{
			isLastSpin = true;
		}

		if(spinInterval < timeElapsed)
		{ 
			timeElapsed = 0f; 
			AudioSystem.inst.PlayEffect_Ex_PlayOneShot(0, rouletteAudioClip);
			// After the last slot the marker wraps back to 0.
			if(indexSpin < GlobalVar.attendanceRewardTotal-1)
			{ indexSpin++; }
			else if(indexSpin >= GlobalVar.attendanceRewardTotal-1)
			{ indexSpin = 0; }
		}
		
		// Every frame, all other slots are dimmed to half alpha and unlit, then the current slot
		// is drawn at full alpha with its light on.
		for(int i=0; i<GlobalVar.attendanceRewardTotal; i++)
		{
			if(i == indexSpin){ continue; }
			Color color = numberSprite[i].color;
			color.a = 0.5f;
			numberSprite[i].color = color;
			
			lightOnSprites[i].gameObject.SetActive(false);
		}

		Color numberColor = numberSprite[indexSpin].color;
		numberColor.a = 1f;
		numberSprite[indexSpin].color = numberColor;

		lightOnSprites[indexSpin].gameObject.SetActive(true);
	}
	
	void BlinkNumber(int _index)
	{		
		blinkTimeElapsed += Time.deltaTime;

		//off state
		if(blinkTimeElapsed < 0.1f)
		{
			isShowNumber = false;
		}
		else if(0.1f < blinkTimeElapsed && blinkTimeElapsed<0.2f)
		{
			isShowNumber = true;
		}
		else if(blinkTimeElapsed>0.2f)
		{
			isShowNumber = false;
			blinkTimeElapsed = 0f;
		}

		if(!isShowNumber)
		{
			Color color = numberSprite[_index].color;
			color.a = 0.5f;
			numberSprite[_index].color = color;
			
			lightOnSprites[_index].gameObject.SetActive(false);
			smallLightsOn.gameObject.SetActive(false);
		}
		else if(isShowNumber)
		{
			Color color = numberSprite[_index].color;
			color.a = 1f;
			numberSprite[_index].color = color;

			lightOnSprites[_index].gameObject.SetActive(true);
			smallLightsOn.gameObject.SetActive(true);
		}
	}
	
	void OpenResultReward()
	{
		AudioSystem.inst.PlayEffect_Ex_PlayOneShot(0, rewardAudioClip);
		contentText.gameObject.SetActive(false);
		resultReward.gameObject.SetActive(true);

		// This is set after activation but before ResultReward's Start runs, so its Init reads
		// this 1-based number.
		resultReward.rewardNum = indexDest+	1;

		RouletteData rouletteData = ReceivedData.inst.gameConfig.GetRouletteData(indexDest+	1);
		string msg = TextManager.GetText("txtAttendanceResultReward1");
		msg = string.Format(msg,rouletteData.reward_value);
		resultRewardText1.text = msg;
		
		// Marks the login reward as taken in the shared player data.
		ReceivedData.inst.myData.is_get_login_reward = true;
	}
	
	void Update ()
	{
		// Blinking starts once the spin has ended. UpdateRoulette then returns at once because
		// isSpinning is false.
		if(isBlinkNumber)
		{
			BlinkNumber(indexDest);
		}

		UpdateRoulette();
	}
	
}
