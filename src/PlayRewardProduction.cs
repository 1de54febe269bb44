/*
 * Runs the touch-the-pig bonus round. A hidden window opens with the server's list of rewards per
 * touch, and the start button begins a countdown. Each touch adds the next listed reward; when
 * time runs out the pig shrinks and the touch count goes to the server. Start links this window to
 * the child PlayRewardInfo in both directions, and that lobby pig calls OpenWindow and SetPlayTime
 * after its own request succeeds. Times are kept in hundredths of a second and driven by
 * self-restarting coroutines. The server's reply updates the player's reward count and reserves
 * before the result is shown, and CloseWindow removes and reloads the PLAY_REWARD prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 프로덕션 인터페이스
/// </summary>
public class PlayRewardProduction : MonoBehaviour, PlayRewardProductionDelegate
{
	// 사운드
	public AudioClip[] pigClips;
	public AudioClip bgmClip;
	public AudioClip[] coinGetClips;

    // 돼지 터치 버튼 컴포넌트 
    public tk2dButton btnPig;
    //==========================================================================================
    public PlayRewardInfoDelegate		_infoDelegate;

	// 렌더링
	public GameObject					objBody;
	public tk2dSprite					pigSprite;
	private Transform 					trsPigSprite;
	public tk2dSpriteAnimator			pigAnim;
	public PlayRewardProductionRenderer	playRewardRenderer;



	// 계산
	public PlayRewardProductionTouchProcess	touchCalculator;

	// 기타
	// 터치 가능 영역
	public BoxCollider					boxTouchArea;

	// 코인 카운터
	public ImageAndText					imageAndText;
	public Text							txtGetRubyCount;

	public Text							txtTimer;
    public Text                         txtPigTouchHelper;
	public PigCoinLoader				coinLoader;
	

	private int		_today_reward_count;
	/// <summary>
	/// Number of accepted touches; it is also the index of the next entry in rewardDatas.
	/// </summary>
	public int		TouchCount = 0;

	//==========================================================================================
	// 12.04 추가
	private bool _isTimeToTouch = false;
	/// <summary>
	/// Shown while touching is open and hidden again when time runs out.
	/// </summary>
	public GameObject[] objTouchTouch;
	//==========================================================================================

	// 데이터 배열
	public List<L_BonusBoxRewardData> rewardDatas;
	//==========================================================================================

	// 타이머
	private float flowTime;	// 데이터 보내줄 때 얼마나 흘렀는지 보내기 위해
	/// <summary>
	/// Countdown in hundredths of a second: 1000 is ten seconds, since coTimer subtracts 100 per
	/// real second.
	/// </summary>
	private float remindTime = 1000;

	/// <summary>
	/// 300 hundredths, three seconds; below this the background blinks.
	/// </summary>
	private float warningTime = 300;
	/// <summary>
	/// Hundredths built up since the last blink toggle.
	/// </summary>
	private float _reverseTime = 0;
	private bool _isRed = false;
	private float bgSwapTime = 30;

	// 가짜 배경색
	public tk2dSprite bg;

	private float destPosY = 73;
	private float firstPosY;
	private float prevPosY;

	// 결과창
	public GameObject objCurRewardBox;
	public AudioClip	resultSoundClip;
	public Animation	resultAnim;

	public Text txtResultTitle;
	public Text txtResultBody;

	private int getCoin;
	private int getRuby;

	public FlashBangManager flashBangManager;

	public GameObject btnStart;
	public GameObject btnConfirm;
	//=================================================================================
	// 외부 인터페이스
	//=================================================================================
	// 0, 1, 2, 3, 4, 5
    public AudioClip GetPigClip() { return pigClips[RetroUtil.CheckInt(0, 5, ReceivedData.inst.myData.today_reward_count)]; }

    /// <summary>
    /// Converts the server's seconds to hundredths, e.g. 15 becomes 1500. It is called after Init,
    /// so it replaces the 1000 set there.
    /// </summary>
    public void SetPlayTime( int __time ) { remindTime = __time * 100; }

	//=================================================================================
	// The prefab joins its window to the lobby's pig (PlayRewardInfo) each time it is loaded.
	void Start()
	{
		PlayRewardInfo info = GetComponentInChildren<PlayRewardInfo>();
		// Init runs first with the child as its delegate, then the child's Init gets this object,
		// which it needs at once for GetPigClip.
		Init(info);
		info.Init(this);
	}

	//=================================================================================
	// 초기화(화면 열기) 할때마다 호출되는 함수
	public void Init(PlayRewardInfoDelegate del = null)
	{
		if (del != null)
		{
			_infoDelegate = del;
		}

		// true / false 값 셋팅
		// 켜주기 --> 몇개 안열림 -- 지금은 안열림

		txtPigTouchHelper.gameObject.SetActive(true);
		objCurRewardBox.gameObject.SetActive(false);
        btnPig.buttonDownSound = GetPigClip();

		btnStart.SetActive(true);
		btnConfirm.SetActive(false);

		// Cached for the position changes made while the pig shrinks.
		trsPigSprite = pigSprite.transform;

		// 초기화 - exe
		if (playRewardRenderer == null)
		{
			playRewardRenderer = new PlayRewardProductionRenderer();
		}
		if (touchCalculator == null)
		{
			touchCalculator = new PlayRewardProductionTouchProcess();
		}

		_today_reward_count = ReceivedData.inst.myData.today_reward_count;

		// 돼지 농도 수정
		pigSprite.SetSprite("pig_ani_" + _today_reward_count.ToString() + "1");

		txtGetRubyCount.text = "0";
		imageAndText.SelfInit();
		imageAndText.SetScore( 0, false);
		

		

		_isRed = false;


		flowTime = 0.0f;
		TouchCount = 0;
		// Reset to ten seconds; a later SetPlayTime replaces it.
		remindTime	= 1000.0f;

		_reverseTime = 0;

		setRemindTime();

		// The window stays hidden until OpenWindow receives reward data.
		objBody.SetActive(false);
	}

	//=================================================================================
	private void setRemindTime()
	{
		
		// Splits the countdown into whole seconds and the remaining hundredths, e.g. 734.6 gives 7
		// and 34.
		int second	= (int)(remindTime / 100);			//시간
		int sec		= (int)(remindTime % 100);			//초

        txtTimer.text = "00:" + RetroUtil.GetTimeNumberToString(second, -1) + ":" + RetroUtil.GetTimeNumberToString(sec, -1);
	}

	private void setRemindTime(string str)
	{
		txtTimer.text = str;
	}

	//=================================================================================
	// 배열 처리 함수
	//=================================================================================
	private eGameMoneyType getRewardType()
	{
		// 배열 크기 보면서 리턴
		if (rewardDatas.Count > TouchCount)
		{
			// The touch count indexes the reward list; once touches outnumber the entries, each
			// touch counts as gold worth 0.
			return rewardDatas[TouchCount].reward_type;
		}
			
		return eGameMoneyType.GOLD;
	}

	//=================================================================================
	private int getRewardValue()
	{
		if (rewardDatas.Count > TouchCount)
		{
			return rewardDatas[TouchCount].reward_value;
		}
		return 0;
	}
	//=================================================================================
	// 12.04 수정 - 게임 끝나기 전까지는 보여주지 않음
	public void Touched()
	{
		// Touches count only between the start press and the end of the countdown.
		if ( !_isTimeToTouch) return;

		// 시간이 초과되면 나올 수 없음
		if (remindTime <= 0) return;

		// 보상 배열 크기를 비교해서 루비 또는 골드를 보여줌
		// 데이터 종류 파악
		if (getRewardType() == eGameMoneyType.RUBY)
		{
			getRuby += getRewardValue();
			txtGetRubyCount.text = getRuby.ToString();

			coinLoader.CreateNewRuby();

			// Clip 1 plays for ruby, clip 0 for gold.
			AudioSystem.inst.PlayEffect_Ex_PlayOneShot( 0, coinGetClips[1]);
		}
		else
		{
			// 숫자 증가한 만큼 카운팅 증가하면서 숫자 표시
			getCoin += getRewardValue();
			imageAndText.SetScore(getCoin, false);

			coinLoader.CreateNewCoin();

			AudioSystem.inst.PlayEffect_Ex_PlayOneShot(0, coinGetClips[0]);
		}
		// Advances also for the zero-value touches past the list, so the count sent to the server
		// includes every touch.
		TouchCount++;
	}

	//=================================================================================
	private void OnClickedStart()
	{
		// Nothing in this class sets the flag back to false, so a second press does not restart
		// the timer.
		if (!_isTimeToTouch)
		{
			// 보물상자 보여주기
			objCurRewardBox.SetActive(true);

            txtPigTouchHelper.gameObject.SetActive(false);

			AudioSystem.inst.StopBGM();
			AudioSystem.inst.PlayEffect_Ex_PlayOneShot( 1, bgmClip);

			_isTimeToTouch = true;

			StartCoroutine(coTimer());


			// 애니메이션 플레이
			pigAnim.Play("Loop_" + _today_reward_count.ToString());
			
			for (int i = 0; i < objTouchTouch.Length; i++)
			{
				objTouchTouch[i].SetActive(true);
			}
		}
	}

	private void OnClickedConfirm()
	{
		CloseWindow();
	}

	//=================================================================================
	// 현재 터치 횟수를 보내는 함수
	public int GetTouchCount()
	{
		return TouchCount;
	}
	//=================================================================================
	public void OpenWindow( List<L_BonusBoxRewardData> datas )
	{
		// Halved here and doubled in CloseWindow, so the pair brings the level back, e.g. 0.8 to
		// 0.4 and back to 0.8.
		AudioSystem.inst.SetVolume_COMMON(AudioSystem.inst.volumeCommon * 0.5f);

		// 처음 데이터 받아서 설정해주기
		rewardDatas = datas;

		objBody.SetActive(true);

		// 하단 메뉴바 터치 막기
		GlobalVar.enableToTouchThemeMascot = false;
	}

	//=================================================================================
	public void CloseWindow()
	{
		// 사운드 볼륨 원복
		AudioSystem.inst.ResumeBGM();
		AudioSystem.inst.SetVolume_COMMON(AudioSystem.inst.volumeCommon * 2.0f);

		// 하단 메뉴바 터치 원복
		GlobalVar.enableToTouchThemeMascot = true;

		// 만화 탭 플레이리워드 버튼 제거
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.PLAY_REWARD);

		// 만화 탭 프리팹 다시 추가
		// 탭 정보 갱신 된 대로 적용
		MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.PLAY_REWARD);
        
	}
	//=================================================================================
	//시간 체크 함수
	private IEnumerator coTimer()
	{
		// Real time is measured around the wait, so a late frame still subtracts the time that
		// actually passed.
		float startTime = Time.time;
		yield return new WaitForSeconds(0.02f);
		float elapsed = Time.time - startTime;

		// Subtracts 100 hundredths per real second. The coroutine restarts itself roughly every
		// 0.02 seconds until time runs out.
		var destTime = elapsed * 100;

		// flowTime stays in seconds and is cut to a whole number when sent.
		flowTime	+= elapsed;
		remindTime	-= destTime;

		if (remindTime < 0)
		{
			// Clamped so the timer shows zero before the end sequence starts.
			remindTime = 0;
			setRemindTime();
			TouchTimeEndProcess();
		}
		else
		{
			setRemindTime();
			// The blink counter gets the same hundredths that were just subtracted.
			CalcWarningTime(ref destTime);

			RemindTimeCheckAndRetry();
		}
	}

	//=================================================================================
	private void CalcWarningTime( ref float destTime)
	{
		// Under 3 seconds left, the background toggles each time 10 hundredths have accumulated,
		// about 0.1 seconds.
		if (remindTime <= warningTime && _reverseTime >= 10.0f)
		{
			_isRed = !_isRed;
			// Keeps the remainder, e.g. 12.4 becomes 2.4. The counter also grows before the
			// warning window, so the first blink comes on the first tick under three seconds.
			_reverseTime %= 10.0f;

			SwapBackGroundColor();
		}
		else
		{
			_reverseTime += destTime;
		}
	}
	
	//=================================================================================
	private void SwapBackGroundColor()
	{
		if ( _isRed)
		{
			bg.color = new Color(0.3f, 0.26f, 0.133f, 0.5f);
		}
		else
		{
			bg.color = new Color(0, 0, 0, 0.5f);
		}
	}
	//=================================================================================
	private void RemindTimeCheckAndRetry()
	{
		if (remindTime > 0)
		{
			// 코루틴 다시 시작
			StartCoroutine(coTimer());
		}
	}
	
	//=================================================================================
	// 타임오버 되었을 때 실행되는 함수
	private void TouchTimeEndProcess()
	{
		for (int i = 0; i < objTouchTouch.Length; i++)
		{
			objTouchTouch[i].SetActive(false);
		}

		// 원래대로
		_isRed = false;
		// Reset so the background ends in its normal color whatever the blink state was.
		SwapBackGroundColor();

		// 파워 애니메이션
		pigAnim.Stop();
		pigAnim.Play("Move_" + _today_reward_count.ToString());
		StartCoroutine(coTouchTimeEnd());
	}
	//=================================================================================
	private IEnumerator coTouchTimeEnd()
	{
		// 5.4 추가 수정
		yield return new WaitForSeconds(2.0f);
		// Two seconds after time runs out, the current height is recorded and the shrink loop
		// begins.
		firstPosY = trsPigSprite.localPosition.y;
		StartCoroutine(coPigSmaller());
	}
	//=================================================================================
	private IEnumerator coPigSmaller()
	{
		yield return new WaitForSeconds(0.02f);
		
		// Shrinks by 15 scale units per second, about 0.3 per 0.02 second step, so a scale of 3
		// reaches 1 in about seven steps.
		var nextScale = pigSprite.scale.x - 15.0f * Time.deltaTime;
		CalcPigPosY(ref nextScale);
		pigSprite.scale = new Vector3(nextScale, nextScale);

		// CalcPigPosY has already clamped the scale to 1, so the request goes out once, on the
		// step that reaches 1.
		if (nextScale <= 1.0f)
		{
			Sendpkt_C2G_RequestGetBonusBoxReward();
		}
		else
		{
			StartCoroutine(coPigSmaller());
		}
	}

	//=================================================================================
	private void CalcPigPosY( ref float nextScale)
	{
		if (nextScale < 1.0f)
		{
			nextScale = 1.0f;
		}

		// Height follows 45 * scale + 20, e.g. 65 at scale 1 and 155 at scale 3.
		var newPosY = (65.0f * nextScale) - ((nextScale - 1.0f) * 20.0f);
			trsPigSprite.localPosition = new Vector3(trsPigSprite.localPosition.x, newPosY, trsPigSprite.localPosition.z);
			prevPosY = newPosY;
	}
	//=================================================================================
	// Timespan 과 터치 횟수를 G2C보내준다. pkt만들기
	private void Sendpkt_C2G_RequestGetBonusBoxReward()
	{
		C2G_RequestGetBonusBoxReward tSend = new C2G_RequestGetBonusBoxReward();
		// Seconds cut to a whole number, e.g. 10.7 becomes 10.
		tSend.timespan = (long)flowTime;
		tSend.tab_count = TouchCount;

		// Registered before sending so the reply has a receiver; the handler removes itself.
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestGetBonusBoxRewardAck>(Receive_G2C_RequestGetBonusBoxRewardAck);
		BRIVONOR.Singleton<Network>.Instance.SendPacket(tSend);
		// Confirm replaces Start, and its click calls CloseWindow.
		ChangeButton();
		Indicator.inst.View(null,true);
	}

	private void	Receive_G2C_RequestGetBonusBoxRewardAck(G2C_RequestGetBonusBoxRewardAck packet)
	{
		Indicator.inst.Hide();
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestGetBonusBoxRewardAck>(Receive_G2C_RequestGetBonusBoxRewardAck);


		// Server values overwrite the local reward count and reserves, so the lobby pig reloaded
		// by CloseWindow reads the new count.
		ReceivedData.inst.myData.today_reward_count = packet.today_reward_count;
		ReceivedData.inst.myData.SetReserves(eGameMoneyType.RUBY, packet.result_ruby);
		ReceivedData.inst.myData.SetReserves(eGameMoneyType.GOLD, packet.result_gold);

		// Reports the raw touch count as a string to the touch-pig ranking.
		NativeCall_GameCenter.Instance.ReportScore(NativeCall_GameCenter.RANKING_TYPE.RANKING_TOUCHPIG, TouchCount.ToString());

		ResultView();

		
	}

	//=================================================================================
	// 결과창보여주는 것과 결과값 넣어주는 것
	private void ResultView()
	{
		// 사운드설정
		ResultSound();

		// 이펙트 처리
		PlayEffect();

		// 결과표시
		ResultText();

	}

	//=================================================================================
	private void ResultSound()
	{
		AudioSystem.inst.PlayEffect_Ex_PlayOneShot(0, resultSoundClip);
	}
	//=================================================================================
	private void PlayEffect()
	{
		// 화면 번쩍번쩍
		flashBangManager.PlayBang();

		// The object is activated before its animation is played.
		resultAnim.gameObject.SetActive(true);
		resultAnim.Play();
	}
	//=================================================================================
	private void ResultText()
	{
		// 문구변경
		txtPigTouchHelper.gameObject.SetActive(false);

		txtResultTitle.gameObject.SetActive(true);
		txtResultBody.gameObject.SetActive(true);

		txtResultTitle.text = TextManager.GetText("txtResultTitle");

		// 골드와 루비값 표시
		string str			= TextManager.GetText("txtResultBody");
		float tFloatTouch	= GetTouchCount();
		var tRandomFloat	= UnityEngine.Random.Range(0.01f, 0.99f);

		// Example: 37 touches and a random 0.42 give 3.7 + 0.42 = 4.12, shown as "4.12".
		tFloatTouch = (tFloatTouch * 0.1f) + tRandomFloat;

		Debug.Log( tFloatTouch );

		string tTouchCountStr = tFloatTouch.ToString("F2");


		// Formatted gold, ruby and the touch figure fill the text's three arguments in that order.
		txtResultBody.text = string.Format(str, 
			RetroUtil.inst.numberTransform.GetCommaNumber__ToString(getCoin),
			getRuby,
			tTouchCountStr);
	}

	//=================================================================================
	// 버튼 교체
	private void ChangeButton()
	{
		btnStart.SetActive(false);
		btnConfirm.SetActive(true);
	}
}
