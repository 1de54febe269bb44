/*
 * Runs one song's play session. It loads the song package from disk, from bundled tutorial data or
 * by a server download, and unpacks it. The chart goes to a parser and the audio to a loader, then
 * it builds the lane UI and, after a ready countdown, starts NoteController. Loading moves through
 * the stage counter loadingStatus, which each step or delegate callback advances while adding that
 * stage's share of LOADING_PROGRESS_VALUE to loadingPercent; play begins only at stage 7. During
 * play, Update polls NoteController for fever state, remaining time, combo and judgement display,
 * and NoteController calls OnJudgedNote back for lane effects and sounds. Pause, resume and
 * rebirth all pass through SetReadyStatus, so the notes restart only after the countdown.
 */
#region

using System;
using System.Collections.Generic;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using ObroRel;
using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
/// Implements the loader, audio-loader, note-controller, parser and touch delegates, so most
/// loading steps arrive here as callbacks rather than being driven from one method.
/// </summary>
public class NoteGame : MonoBehaviour, AssetBundlesLoaderDelegate, AudioLoaderDelegate, NoteControllerDelegate, NoteParserDelegate, TouchControllerDelegate
{
	[Serializable]
	public class AudioBox
	{
		public AudioClip long_end;
		public AudioClip long_mid;
		public AudioClip long_start;
		public AudioClip single_awesome;
		public AudioClip single_jackpot;
	}

	/// <summary>
	/// Seconds the judgement sprite stays visible after the last judged note before Update hides
	/// it.
	/// </summary>
	private const int delayTimeJudgement = 1;
	/// <summary>
	/// Length in seconds of the ready countdown; Update ends it by calling SetReadyStatus(false)
	/// once this much time has passed since readyStartTime.
	/// </summary>
	private const float READY_DELAY_TIME = 3f;
	private const int _nMaxCoinEffectCount = 3;
	private AudioClipManager clipManager;
	public AudioSource adsFever = new AudioSource ();
	public FlowingBoard flowingBoard;
	public BG_Retro bgRetro;
	public tk2dUIProgressBar progressBar;
	public tk2dSpriteAnimator[] touchEffectAnimator;
	public tk2dSpriteAnimator[] touchEffectAnimator_Flash_Normal;
	public tk2dSpriteAnimator[] touchEffectAnimator_Flash_Long;
	public ScoreRenderer_Update scoreRenderer;
	public ScoreRenderer_Update goldRenderer;
	/// <summary>
	/// Share of the 0–100 loading bar for each stage, indexed by loadingStatus: package read,
	/// unpack, .jam found, parse done, audio files saved, audio clips loaded, lanes built. The
	/// shares sum to 100, e.g. 47.5, 48, 48.5, 51.5, 51.6, 99.5, 100 after each stage in turn.
	/// </summary>
	private float[] LOADING_PROGRESS_VALUE = new[]{47.5f, 0.5f, 0.5f, 3f, 0.1f, 47.9f, 0.5f};
	public FlashBangManager flashManager;
	public FeverBoxController feverBoxController;

	public BackDancerLoader backDancerLoader;
	public BackDancerManager[] backDancerManagers;

	private TouchController keyController = new TouchController ();

	public AudioSource[]	adsInputIndexs;
	public AudioClip	sound_feverStart;

	public	bool	isLocalMusic;

	public	string	musicAssetName;
	public int musicBPM;
	public float playSpeed;
	/// <summary>
	/// Stage counter for loading: 0 at start, 7 when lanes are ready, 8 once play has begun. It
	/// also picks which LOADING_PROGRESS_VALUE entry the next step adds.
	/// </summary>
	private int loadingStatus = 0;
	private float loadingPercent = 0;
	/// <summary>
	/// loadingPercent as it stood when the audio loader started; audio progress is added on top of
	/// it rather than accumulated.
	/// </summary>
	private float lastPercent = 0;
	public NoteController noteController;
	public LoadPopup loadPopup;
	private Dictionary<int, string> dicAudioName;
	private List<ModeInfo> listMode;
	private Dictionary<int, AudioClip> dicAudio;
	/// <summary>
	/// Time.time of the last judgement, or 0 when no judgement sprite is waiting to be hidden.
	/// </summary>
	private float startTimeJudgement;
	private tk2dSprite[] button;
	private GameObject[] keyLine;
	private GameObject[] touchEffect;

	//UI
	public ImageNumber comboNumber;
	public Animation comboAnimation;

	public tk2dSprite judgementImage;
	public Animation judgementAnimation;

	public tk2dClippedSprite[] feverGauge;
	public tk2dClippedSprite[] lifeGauge;
	public tk2dClippedSprite[] battleGauge;
	public tk2dClippedSprite timeGauge;
	public Text time;
	public GameObject bestScore;
	public GameObject stopBT;
	public GameObject feverScoreObject;
	public TextMesh feverScoreNumber;
	public ImageNumber comboImageNumber ;
	public Animation comboNumberAnimation;
	public tk2dSprite comboSprite;
	public Animation comboSpriteAnimation;
	public tk2dSprite comboPlusSprite;
	public Animation comboPlusAnimation;
	public ImageNumber allComboImageNumber;
	public Animation allComboNumberAnimation;
	public tk2dSprite allComboSprite;
	public Animation allComboSpriteAnimation;
	public tk2dSprite allComboPlusSprite;
	public Animation allComboPlusAnimation;

	public Text text_messageBox;
	public tk2dSprite[] sprites_inputLine;
	public tk2dSprite sprite_inputBG_normalimg;
	public tk2dSprite sprite_inputBG_feverimg;
	public tk2dSprite sprite_FoverNight;

	public ImageNumber scoreNumber ;
	private bool _isPlayDisco = false;

	public GameObject	pausePopup;
	public tk2dSprite cardBG;
	public GameObject myCard, enemyCard;
	public tk2dSprite[] itemIcon;

	/// <summary>
	/// Time.time when the ready countdown started; 0 means no countdown is running.
	/// </summary>
	private float readyStartTime;
	public GameObject readyObject;
	public tk2dSpriteAnimator readyCountAnimator;
	public GameObject gameOverObj;

	private float redLife, targetLife;

	private ModeInfo modeInfo;
	private int						musicIndex;

	public GameObject backCamera;
	public GameObject frontCamera;
	public GameObject popupScrollCamera;
	public GameObject scrollCamera;

	private string txtDiscoTimeInCenterBox = string.Empty;
	private string txtPartyTimeInCenterBox = string.Empty;
	private string txtFeverTimeInCenterBox = string.Empty;
	private string txtGoInCenterBox = string.Empty;
	/// <summary>
	/// PlayDisco adds 100 per second to curTime and toggles the message box whenever curTime
	/// reaches delayTime, so at timeScale 1 the fever message blinks every 0.1 s.
	/// </summary>
	private float delayTime = 10;
	private float curTime = 10;
	private int remindDiscoTime;
	/// <summary>
	/// Starts at -1 so the first disco countdown value read always counts as a change.
	/// </summary>
	private int remindDiscoTime_prev = - 1;
	private string prevMessage = string.Empty;

	/// <summary>
	/// Blink phase of the fever message: when true the next toggle shows prevMessage, otherwise it
	/// blanks the box.
	/// </summary>
	private bool isFeverTimeHide;
	private bool _isFeverTime;
	private bool _isDiscoTime;
	private bool _isPartyTime;
	/// <summary>
	/// True between the one-time fever entry in PlayDisco and the one-time exit in StopDisco;
	/// SetTimeText also reads it to hide the song clock.
	/// </summary>
	private bool _isFever;
	private bool _isFeverGuideShown;

	public float LoadingPercent
	{
		get
		{
			return loadingPercent;
		}
	}
	
	/// <summary>
	/// Shows only the back and front cameras while this game object is active; OnDisable turns all
	/// four found cameras back on. Cameras not found by name are skipped.
	/// </summary>
	void OnEnable()
	{
		backCamera= GameObject.Find( "BackCamera" );
		frontCamera = GameObject.Find( "FrontCamera" );
		popupScrollCamera= GameObject.Find( "PopupScrollCamera" );
		scrollCamera= GameObject.Find( "ScrollCamera" );
		if( backCamera	!= null )
			backCamera.SetActive( true );
		if( frontCamera != null )
			frontCamera.SetActive( true );
		if( popupScrollCamera	!= null )
			popupScrollCamera.SetActive( false );
		if( scrollCamera != null )
			scrollCamera.SetActive( false );
	}
	void OnDisable()
	{
		if( backCamera != null )
			backCamera.SetActive( true );
		if( frontCamera != null )
			frontCamera.SetActive( true );
		if( popupScrollCamera != null )
			popupScrollCamera.SetActive( true );
		if( scrollCamera != null )
			scrollCamera.SetActive(true );
	}

	// Use this for initialization
	void Start ()
	{
		// 초기화
		GlobalVar.isOutGamePlay = false;

		// The clip manager must be set here before any judged note asks it for a hit sound.
		clipManager = AssetLoadManager.inst.loaderAudioClip.clipManager;
		clipManager.SetCurCoinEffectIdx();
		txtDiscoTimeInCenterBox = TextManager.GetText( "txtDiscoTimeInCenterBox" );
		txtFeverTimeInCenterBox = TextManager.GetText( "txtFeverTimeInCenterBox" );
		txtPartyTimeInCenterBox = TextManager.GetText( "txtPartyTimeInCenterBox" );
		txtGoInCenterBox = TextManager.GetText( "txtGo" );

		string scrollText = GlobalVar.MusicLevel + GlobalVar.MusicTitleName ;
		flowingBoard.Init (scrollText,1f, e_Direction.moveLeft,"READY\n" );

		flowingBoard.isPlay = false;

		time.text = string.Empty;
		// Lane hit sounds use the coin volume and the fever jingle uses the common volume.
		for( int i = 0; i < adsInputIndexs.Length; i++ )
		{
			adsInputIndexs[i].volume = AudioSystem.inst.volumeCoin;
		}
		adsFever.volume = AudioSystem.inst.volumeCommon;

		// playSpeed is read after the stored speed has gone through RetroUtil.CheckFloat with
		// bounds 1 and 2, and is later passed to PlayNote.
		GameInfo.Instance.speed = RetroUtil.CheckFloat (1f, 2f, GameInfo.Instance.speed);
		playSpeed = GameInfo.Instance.speed;
		adsFever.clip = sound_feverStart;

		// Dancers are set up before Init so RaiseCoin is wired before loading starts.
		BackDancerInit ();

		// Init may run the whole load chain synchronously when the package is already on disk, or
		// leave it to the download callbacks.
		Init ();
	}



	/// <summary>
	/// Per-slot state for up to three coin effects: whether the slot is fading and its current
	/// alpha.
	/// </summary>
	private bool[] _isCoinEffectLife = new bool[_nMaxCoinEffectCount];
	private float[] _coinEffectAlphaValue = new float[_nMaxCoinEffectCount];
	private float _StartCoinEffectAlphaValue;
	private float _desertCoinEffectAlphaValue;
	/// <summary>
	/// Fades each live slot down by 10 alpha per second of scaled time. Once a slot reaches or
	/// passes the floor, it resets to the start value and frees the slot. For example, with a start
	/// of 1 and a floor of 0, a slot lasts about 0.1 s at timeScale 1.
	/// </summary>
	private void CoinEffectAlphaControl()
	{
		for( int i = 0; i < _nMaxCoinEffectCount; i++ )
		{
			if( _isCoinEffectLife[i] )
			{
				if( _coinEffectAlphaValue[i] > _desertCoinEffectAlphaValue )
					_coinEffectAlphaValue[i] -= 10f * Time.deltaTime * Time.timeScale;
				else
				{
					_coinEffectAlphaValue[i] = _StartCoinEffectAlphaValue;
					_isCoinEffectLife[i] = false;
				}
			}
		}
	}
	private void BackDancerPause()
	{
		for( int i = 0; i < backDancerManagers.Length; ++i )
			backDancerManagers[ i ].Pause();
	}
	private void BackDancerResume()
	{
		for( int i = 0; i < backDancerManagers.Length; ++i )
			backDancerManagers[ i ].Resume();
	}
	/// <summary>
	/// Only the first manager returned by the loader gets the coin callback; Pause and Resume still
	/// loop over every manager.
	/// </summary>
	private void BackDancerInit()
	{
		backDancerManagers = null;
		backDancerManagers = backDancerLoader.GetBackDancerManagers();

		Debug.LogWarning ("CreateBackDancers::Start");


		backDancerManagers [0].Init (RaiseCoin);

		Debug.LogWarning ("CreateBackDancers::End");
	}

	/// <summary>
	/// Callback given to the first back-dancer manager. It adds a fixed offset to the grade before
	/// passing it to NoteController.RaiseScore, then records a visitor for the same index.
	/// </summary>
	void RaiseCoin(float __grade, int __idx)
	{
		noteController.RaiseScore ( __grade + 0.0012f, __idx);

		// json 데이터에 접속자를 +1
		DataManager.inst.gainPlayedVisitorData( __idx );
	}

	/// <summary>
	/// Resets the loading counters and takes the song index, BPM and package name from GlobalVar
	/// before starting the load chain.
	/// </summary>
	public void Init()
	{
		loadingStatus = 0;
		loadingPercent = 0;
		
		musicIndex = GlobalVar.currMusicIndex;

		musicBPM = GlobalVar.MusicBPM;
		musicAssetName = GlobalVar.MusicFileAsset;

		LoadMusicAssetBundles();
		loadPopup.Init();
	}


	/// <summary>
	/// Routes Unity's application pause message into the normal pause flow; OnPause ignores it
	/// unless a song is playing and not already paused.
	/// </summary>
	void OnApplicationPause()
	{
		OnPause();
	}
	
	void Update()
	{	
		// Parsed as (Android and Escape) or Backspace, so Backspace toggles on every platform.
		// While playing unpaused it opens the pause popup, otherwise it resumes; either way any
		// open confirm popup is removed first.
		if (UserSetting.Instance.isAndroid && Input.GetKeyDown(KeyCode.Escape) || 
		    Input.GetKeyDown(KeyCode.Backspace))
		{
			if(noteController.isPlaying &&
			   !noteController.IsPause)
			{
				MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
				OnPause();
			}
			else
			{
				MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
				OnResume();
			}
		}

		// The countdown is checked before the isPlaying guard because it must also end before the
		// first start of play.
		if (readyStartTime != 0 && Time.time - readyStartTime > READY_DELAY_TIME) 
			SetReadyStatus(false);


		if (!noteController.isPlaying)
			return;

		if (noteController.IsPause)
			return;

		// Touch input is polled only while notes are playing and not paused.
		keyController.UpdateTouch();

		feverScoreNumber.text = UserSetting.Instance.GetCommaNum((int)(noteController.FeverScore + 0.5));
		float per = (float)noteController.FeverPoint * 0.01f;
		progressBar.Value = per;
		
		// A nonzero startFeverTune means some fever mode is active. PlayDisco runs every frame of
		// it, and StopDisco runs every other frame but only acts once per fever end.
		if(noteController.startFeverTune != 0)
		{
			PlayDisco ();
			
		}
		else
		{
			StopDisco ();
		}
		
		SetTimeText();
		
		// Hides the judgement sprite and combo number one delayTimeJudgement after the last
		// judgement; resetting to 0 stops this from repeating.
		if (startTimeJudgement != 0 && Time.time - startTimeJudgement > delayTimeJudgement)
		{
			HideJudgement();
			startTimeJudgement = 0;
		}
		
		// Bonus combo sprites are shown by OnJudgedNote and cleaned up here once their number
		// animation finishes.
		if (comboImageNumber.gameObject.activeSelf && !comboNumberAnimation.isPlaying)
		{
			comboNumberAnimation.Stop();
			comboImageNumber.gameObject.SetActive(false); 
			comboSpriteAnimation.Stop();
			comboSprite.gameObject.SetActive(false);
			comboPlusAnimation.Stop();
			comboPlusSprite.gameObject.SetActive(false);
		}
		
		if (allComboImageNumber.gameObject.activeSelf && !allComboNumberAnimation.isPlaying)
		{
			allComboNumberAnimation.Stop();	
			allComboImageNumber.gameObject.SetActive(false); 
			allComboSpriteAnimation.Stop();
			allComboSprite.gameObject.SetActive(false);
			allComboPlusAnimation.Stop();
			allComboPlusSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Picks the centre clock text. Outside fever with audio running it shows remaining time: audio
	/// time in full mode, game time in half mode. In disco time it shows the disco countdown,
	/// before audio starts the "go" text, and during other fever it shows nothing.
	/// </summary>
	void SetTimeText()
	{
		float time0 = noteController.GetAudioTime();

		if( time0 > 0f && !_isFever )
		{

			if (!KeySetting.isHalf) 
			{
				time.text = noteController.GetAudioRemindTime();
			}
			else if(KeySetting.isHalf)
			{
				time.text = noteController.GetGameRemindTime();
			}

		}			


		else if( _isDiscoTime )
		{
			time.color = Color.yellow;
			time.text = remindDiscoTime.ToString();
		}
		else if( !_isFever )
		{
			time.text = txtGoInCenterBox;
		}					
		else
		{
			time.text = string.Empty;
		}
	}

	/// <summary>
	/// Called every frame while startFeverTune is nonzero. It sets which fever kind is active and
	/// blinks the message box. The first frame of a new kind (_isPlayDisco) switches visuals and
	/// sound into fever mode.
	/// </summary>
	private void PlayDisco()
	{
		// Disco mode also tracks its whole-second countdown, which SetTimeText shows.
		if(noteController.startFeverTune == noteController.VALUE_DISCO_TIME)
		{
			remindDiscoTime = (int)noteController.GetDiscoTime() ;
			if( remindDiscoTime_prev != remindDiscoTime )
			{
				remindDiscoTime_prev = remindDiscoTime;
				prevMessage = txtDiscoTimeInCenterBox;
			}

			// Entry is flagged only when switching into disco, so switching from party or fever to
			// disco re-runs the fever entry visuals.
			if( !_isDiscoTime )
			{
				Debug.Log ("@@@@@ Disco Time @@@@@");
				_isDiscoTime = true;
				_isPartyTime = false;
				_isFeverTime = false;
				_isPlayDisco = true;
			}

		}
		else if(noteController.startFeverTune == noteController.VALUE_PARTY_TIME)
		{
			if( !_isPartyTime )
			{
				Debug.Log ("@@@@@ Party Time @@@@@");
				prevMessage = txtPartyTimeInCenterBox;
				_isDiscoTime = false;
				_isPartyTime = true;
				_isFeverTime = false;
				_isPlayDisco = true;
			}
		}
		else if(noteController.startFeverTune != 0 && !_isFever)
		{
			// Reached only when startFeverTune is neither disco nor party, and only before the
			// fever entry has run.
			Debug.Log ("@@@@@ Fever Time @@@@@");
			prevMessage = txtFeverTimeInCenterBox;
			_isDiscoTime = false;
			_isPartyTime = false;
			_isFeverTime = true;
			_isPlayDisco = true;
		}

		curTime += 100f * Time.deltaTime * Time.timeScale;
		if( curTime >= delayTime )
		{
			if( isFeverTimeHide )
				text_messageBox.text = prevMessage;
			else
				text_messageBox.text = string.Empty;

			isFeverTimeHide = !isFeverTimeHide;
			curTime = 0;
		}

		// One-time fever entry. Clearing isStopDisco re-arms StopDisco for when the fever ends.
		if(_isPlayDisco)
		{
			_isPlayDisco = false;
			isStopDisco = false;

			flowingBoard.isPlay = false;

			Debug.Log("feverTime Start");
			_isFever = true;
			// Lane sprites switch to fever_key_0, fever_key_1 and so on; StopDisco restores
			// normal_key_n.
			feverBoxController.SetFever(100,true);		

			bgRetro.OnFeverOnAnim();					

			text_messageBox.color = Color.yellow;
			adsFever.Play();
			flashManager.PlayBang();

			sprite_FoverNight.gameObject.SetActive(true);
			sprite_inputBG_normalimg.gameObject.SetActive(false);
			sprite_inputBG_feverimg.gameObject.SetActive(true);
			for(int i = 0; i < sprites_inputLine.Length; ++i)
			{
				sprites_inputLine[i].SetSprite( "fever_key_" + i );
			}

			Retro_MessageDispatcher.Instance.QuickFeverState( true );
		}
	}

	/// <summary>
	/// True after StopDisco has applied the normal visuals, so it runs once per fever end. It
	/// starts false, so the first non-fever frame also applies them.
	/// </summary>
	private bool isStopDisco;

	private void StopDisco()
	{
		if (isStopDisco)
			return;

		_isDiscoTime = false;
		_isPartyTime = false;
		_isFeverTime = false;
		_isPlayDisco = false;

		isStopDisco = true;
		
		flowingBoard.isPlay = true;
		
		Debug.Log("feverTime End" );
		_isFever = false;
		feverBoxController.SetFever(0,false);

		bgRetro.OnFeverOffAnim();
	
		sprite_FoverNight.gameObject.SetActive(false);

		// The level is wrapped in a rich-text colour tag so the message box shows it in yellow
		// ahead of the title.
		prevMessage = "<color=#FFFF00FF>" + GlobalVar.MusicLevel + "</color>" + GlobalVar.MusicTitleName + "\n";
		text_messageBox.text = prevMessage;
		text_messageBox.color = Color.white;
		sprite_inputBG_normalimg.gameObject.SetActive(true);
		sprite_inputBG_feverimg.gameObject.SetActive(false);
		for(int i = 0; i < sprites_inputLine.Length; ++i)
		{
			sprites_inputLine[i].SetSprite( "normal_key_" + i );
		}

		Retro_MessageDispatcher.Instance.QuickFeverState( false );
	}

	/// <summary>
	/// Pads numbers below 10 with a leading zero, e.g. 7 gives "07" and 12 gives "12".
	/// </summary>
	private string GetTimeNumber(int num)
	{
		string value = string.Empty;
		
		if(num < 10)
			value = "0" + num;
		else
			value = "" + num;
		
		return value;
	}

	#region -- AssetBundles & AudioClip & Parsing Life Cycle --
	/// <summary>
	/// First loading stage: finds the package bytes. They come from the bundled tutorial resource
	/// in tutorial mode, otherwise from the local music folder. If neither has them, a download is
	/// started whose callbacks continue the chain.
	/// </summary>
	private void LoadMusicAssetBundles()
	{ 
		loadingStatus = 0;
		loadingPercent = 0;
				
		// Names of three characters or fewer are rejected because the folder name drops the last
		// three characters.
		if (musicAssetName != null && musicAssetName.Length > 3)
		{
			string filePath;
			// In the editor and on phones the package sits in a per-song folder, e.g. asset
			// "abcdefg" maps to __Dir_Music + "abcd/abcdefg". On other players the bare asset name
			// is used as the path.
			if (false == Application.isEditor)
			{
				if (GlobalVar.isAndroidOrIPhonePlatform)
				{
					string musicName = musicAssetName.Substring(0, musicAssetName.Length - 3);
					
					filePath = gpGlobalPath.__Dir_Music + musicName + "/" + musicAssetName;
					
					Debug.Log("NoteGame.LoadMusicAssetBundles() filePath = " + filePath);
				}
				else
				{
					filePath = musicAssetName;
				}
			}
			else
			{
				string musicName = musicAssetName.Substring(0, musicAssetName.Length - 3);
					
				filePath = gpGlobalPath.__Dir_Music + musicName + "/" + musicAssetName;

				Debug.Log("NoteGame.LoadMusicAssetBundles() filePath = " + filePath);
			}
			
			// 파일이 존재하면 asset bundle을 로드한다.
			byte[] omedata ;
			if( ReceivedData.inst.isTutorialMode == true )
			{
				TextAsset omedatar = Resources.Load( "tuto/tutorial" , typeof(TextAsset)) as TextAsset;
				if( omedatar == null )
				{
					Debug.LogError ("AAAAAAAAAAAAAAAAAAAAAAA");
				}
				omedata = omedatar.bytes;
				if( omedata == null )
				{
					Debug.LogError ("BBBBBBBBBBBBBBBBBBBBBBB");
				}
			}
			else
			{
				omedata = FileManager.Instance.LoadBytesFromFilePath(filePath);
			}

			// A file read stays on this call stack: stage 0 completes here and LoadOMP follows at
			// once.
			if (omedata != null)
			{
				loadingPercent += LOADING_PROGRESS_VALUE[loadingStatus];
				loadingStatus++;
				
				Debug.Log("It is completed to load a omp file - the asset name:" + musicAssetName + ", count: " + loadingStatus + ", size: " + omedata.Length);
				LoadOMP(omedata);
			}
			else // 파일이 없으면 서버로부터 asset bundle 파일을 다운로드한다.
			{
				Debug.Log("File Path is Wrong.");
				// asset bundle loader 컴포넌트를 붙인다.
				Debug.Log("FTP_HOST: " + SelectServer.inst.FTP_HOST);
				// The download URL is the server host plus "music/", the asset name and ".omp";
				// progress and completion come back through the AssetBundlesLoaderDelegate methods
				// below.
				string assetName = SelectServer.inst.FTP_HOST + "music/" + musicAssetName + ".omp";
				Debug.Log("music asset name - " + assetName + ", bpm: " + musicBPM);
				
				AssetBundlesLoader assetBundlesLoader = gameObject.AddComponent<AssetBundlesLoader>();
				assetBundlesLoader.LoadAssetBundles(AssetType.MUSIC, assetName, this);
			}
		}
		else
		{
			Debug.LogError("music name is incorrect - " + musicAssetName);			
			return;
		}

		// The BPM check runs after loading has been started and only logs.
		if (musicBPM <= 0)
		{
			Debug.LogError("error - none bpm, " + musicAssetName);
			return;
		}
	}
	
	/// <summary>
	/// Unpacks a package into parallel lists of entry names, sizes and bytes. It parses the first
	/// .jam entry, saves the playable audio entries to the music folder and starts the audio
	/// loader. Returns false when unpacking fails or no chart is found.
	/// </summary>
	private bool LoadOMP(byte[] bytes)
	{ 
		loadingPercent += LOADING_PROGRESS_VALUE[loadingStatus];
		loadingStatus++;
		
		ObroRelMusicPacking packing = new ObroRelMusicPacking();
		List<string> fileNameList;
		List<int> fileSizeList;
		List<byte[]> fileList;
		// On an unpack failure the cached package is deleted by asset name and the load stops.
		if (packing.UnpackingFile(bytes, out fileNameList, out fileSizeList, out fileList))
		{
			Debug.Log("It is completed to unpack a omp file");

			// .jam file이 있을 경우 파싱
			for (int i = 0; i < fileNameList.Count; i++)
			{
				if (fileNameList[i].Contains(".jam"))
				{
					// The chart is decoded as ASCII XML text before parsing.
					string xmlString = Encoding.ASCII.GetString(fileList[i]);

					Debug.Log("It is completed to encode a jam xml - " + loadingStatus);
					
					loadingPercent += LOADING_PROGRESS_VALUE[loadingStatus];
					loadingStatus++;
					NoteParser noteParser = gameObject.AddComponent<NoteParser>();
					Debug.LogWarning ("KeySetting.keyMode: " + KeySetting.keyMode);
					Debug.LogWarning ("KeySetting.keyDiff: " + KeySetting.difficulty);
					Debug.LogWarning ("KeySetting.isHalf: " + KeySetting.isHalf);

					// Tutorial charts are parsed with difficulty 0 and half mode forced on,
					// whatever KeySetting says.
					if (!ReceivedData.inst.isTutorialMode)
						noteParser.ParseNote(xmlString, KeySetting.keyMode, KeySetting.difficulty, this, KeySetting.isHalf);
					else
						noteParser.ParseNote(xmlString, KeySetting.keyMode, 0, this, true);


					// Only the first .jam entry is used.
					break;
				}
			}
			// Only the package step and the LoadOMP step have been counted here, so no .jam entry
			// was found and parsing never began.
			if (loadingStatus == 2)
			{
				loadingStatus = 0;
				Debug.LogError("none jam");				
				return false;
			}

			do
			{
			}
			while (loadingStatus != 4);

			// .mp3 file이 있을 경우 저장
			bool existMp3 = false;
			
			// Only the first .mp3 that is not a preview is kept, saved as Temp.mp3; every .wav
			// except none.wav keeps its own entry name.
			for (int i = 0; i < fileNameList.Count; i++)
			{
				string outputPath = null;

				if (!existMp3 && fileNameList[i].Contains(".mp3") && ! fileNameList[i].Contains("_preview"))
				{
					outputPath = "Temp.mp3";
					existMp3 = true;
				}
				else if (fileNameList[i].Contains(".wav") && !fileNameList[i].Contains("none.wav"))
				{
					outputPath = fileNameList[i];
				}
				
				if (outputPath != null)
				{
					string filePath = PBX_Text.GetPathForDocumentsFile (gpGlobalPath.__Dir_Music + outputPath);
					// Entry names come from the package, so a name that resolves outside the music
					// folder, e.g. "../x.wav", is skipped instead of saved.
					if (!IsPathInsideFolder(PBX_Text.GetPathForDocumentsFile (gpGlobalPath.__Dir_Music), filePath))
					{
						Debug.LogWarning("Skipped an entry outside the music folder - " + outputPath);
						continue;
					}
					Debug.Log("FileManager.GetPath( " + outputPath + " ) = " + filePath);
					FileManager.Instance.SaveBytes(filePath, fileList[i] , true);
					Debug.Log("It is completed to save a mp3 file - " + outputPath);
				}
			}
			
			// Stage 4 ends once the audio files are written; lastPercent freezes here as the base
			// for audio-loader progress.
			loadingPercent += LOADING_PROGRESS_VALUE[loadingStatus];
			loadingStatus++;
			lastPercent = loadingPercent;

			// The audio loader gets the entry names and the index-to-name map that
			// OnResultNoteParser stored, and reports through OnProgressAudioLoader and
			// OnResultAudioLoader.
			AudioLoader audioLoader = gameObject.AddComponent<AudioLoader>();
			audioLoader.LoadAudio(fileNameList, dicAudioName, this);

		}
		else
		{
			FileManager.Instance.Delete(musicAssetName);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Tells whether path resolves to a location inside folder. Both are made absolute, and folder
	/// gets a trailing separator so a sibling like "Music2" is not taken as inside "Music". A path
	/// that GetFullPath rejects with ArgumentException counts as outside.
	/// </summary>
	private static bool IsPathInsideFolder(string folder, string path)
	{
		try
		{
			string root = System.IO.Path.GetFullPath(folder);
			if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
				root += System.IO.Path.DirectorySeparatorChar;
			// Ordinal comparison avoids culture-dependent matching of path characters.
			return System.IO.Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
		}
		catch (ArgumentException)
		{
			return false;
		}
	}
	
	public void OnProgressInAssetBundles(int id, WWW www)
	{
		if (id == 1)
		{
			// Only Download state
			loadingPercent = www.progress * LOADING_PROGRESS_VALUE[loadingStatus];
		}
	}
	
	/// <summary>
	/// Loading stops here; no later stage runs after a failed download.
	/// </summary>
	public void OnFailedInAssetBundles(int id, string error)
	{
		Debug.Log("Failed to load a asset bundle");
		// The song cannot load: the network error alert, whose OK logs in again.
		SelectServer.inst.ShowNetworkErrorPopup();
	}
	
	/// <summary>
	/// Completes stage 0 for a downloaded package, caches it in the music folder when the request
	/// is done, then unpacks the bytes.
	/// </summary>
	public void OnCompletedInAssetBundles(int id, WWW www)
	{
		// id is always 1 - music
		if (id == 1)
		{

			// Snaps the bar up to the full download share in case the last progress report fell
			// short.
			if( loadingPercent < LOADING_PROGRESS_VALUE[loadingStatus] )
				loadingPercent = LOADING_PROGRESS_VALUE[loadingStatus];
			loadingStatus++;	
			
			Debug.Log("It is completed to download a asset bundle - the asset name:" + musicAssetName + ", count: " + loadingStatus + ", size: " + www.bytes.Length);
			
			if( www.isDone == true )
			{
				Debug.Log(" ## Save File ## ");
				// Same folder layout as the local read path, so the cached file sits where
				// LoadMusicAssetBundles looks on device.
				string musicName = musicAssetName.Substring(0, musicAssetName.Length - 3);
				
				string filePath = gpGlobalPath.__Dir_Music + musicName + "/" + musicAssetName;
				filePath = PBX_Text.GetPathForDocumentsFile(filePath);
				
				FileManager.Instance.SaveBytes(filePath, www.bytes , true);
			}
			else
			{
				Debug.LogError(" ## www.isDone is false. don't Saved File ## ");
			}
			
			// Unpacking proceeds even when the bytes were not saved.
			LoadOMP(www.bytes);
		}
	}
	#endregion
	
	#region -- NoteParserDelegate --
	/// <summary>
	/// Stores the parsed modes and audio-name map and picks the mode to play. Non-local songs use
	/// the first mode with three keys. Local songs use the last mode, swapped for the last mode
	/// with three or more keys when it has fewer.
	/// </summary>
	public void OnResultNoteParser(string result, List<ModeInfo> _listMode, Dictionary<int, string> _dicAudioName)
	{
		listMode = _listMode;
		dicAudioName = _dicAudioName;
		
		// Completes stage 3, moving the status to 4.
		loadingPercent += LOADING_PROGRESS_VALUE[loadingStatus];
		loadingStatus++;
		Debug.Log("It is completed to parse a jam xml - " + loadingStatus);
		
		// Do not have a difficulty setting. 그런 경우 낮은 난이도를 강제로 맞춘다.
		if (!isLocalMusic)
		{
			// If no mode has three keys, modeInfo keeps whatever value it already held.
			for (int i = 0; i < listMode.Count; i++)
			{
				if (listMode[i].keyCount == 3)
				{
					modeInfo = listMode[i];
					Debug.LogWarning (
						":: selected Mode Info ::" +
						"\n" + "modeInfo.noteTotal: " + modeInfo.noteTotal +
						"\n" + "modeInfo.beat: " + modeInfo.beat + 
						"\n" + "modeInfo.difficulty: " + modeInfo.difficulty + 
						"\n" + "modeInfo.grid: " + modeInfo.grid + 
						"\n" + "modeInfo.keyCount: " + modeInfo.keyCount + 
						"\n" + "modeInfo.listTrack.Count: " + modeInfo.listTrack.Count + 
						"\n" + "modeInfo.numBeat: " + modeInfo.numBeat + 
						"\n" + "modeInfo.numTune: " + modeInfo.numTune + 
						"\n" + "modeInfo.trackTypeCount: " + modeInfo.trackTypeCount.Length +
						"\n" + "i: " + i 
						);
					break;
				}
			}
			
			noteController.noteTotal = modeInfo.noteTotal;
			Debug.Log("OnResultNoteParser() modeInfo.noteTotal = " + modeInfo.noteTotal);
			Debug.Log("OnResultNoteParser() noteController.noteTotal = " + noteController.noteTotal);
		}
		else
		{
			// noteTotal is taken from this last mode even when modeInfo is replaced just below.
			modeInfo = listMode[listMode.Count-1];
			
			Debug.LogWarning("KeySetting");
			// 노트의 총 개수를 배당한다.
			noteController.noteTotal = modeInfo.noteTotal;
			Debug.Log("OnResultNoteParser() modeInfo.noteTotal = " + modeInfo.noteTotal);
			Debug.Log("OnResultNoteParser() noteController.noteTotal = " + noteController.noteTotal);
			
			if (modeInfo.keyCount < 3)
			{
				// No break, so when several modes qualify the last one with three or more keys
				// wins.
				foreach (ModeInfo info in listMode)
				{
					if (info.keyCount >= 3)
						modeInfo = info;
				}
			}
		}

		Debug.Log (modeInfo );
	}
	
	#endregion
	
	#region -- AudioLoaderDelegate --
	/// <summary>
	/// Adds the audio loader's 0–1 progress over the 47.9 share on top of lastPercent, e.g. 0.5
	/// gives 51.6 + 23.95 = 75.55.
	/// </summary>
	public void OnProgressAudioLoader(float progress)
	{
		loadingPercent = lastPercent + progress * LOADING_PROGRESS_VALUE[loadingStatus];
	}
	
	/// <summary>
	/// Completes stage 5. Lanes are built only when at least one clip loaded; otherwise loading
	/// stops at stage 6.
	/// </summary>
	public void OnResultAudioLoader(string result, Dictionary<int, AudioClip> _dicAudio)
	{
		dicAudio = _dicAudio;
		
		// Raises the bar to the stage's end value but never lowers it.
		float finalPercent = lastPercent + LOADING_PROGRESS_VALUE[loadingStatus];
		if (loadingPercent < finalPercent)
			loadingPercent = finalPercent;
		loadingStatus++;
		
		if (dicAudio.Count > 0)
		{
			SpriteInit();
		}
		else
		{
			Debug.LogError("error - none audio");
		}
	}
#endregion

	#region -- Initailize Sprite --
	/// <summary>
	/// Returns the first parsed mode matching both key count and difficulty, or null when none
	/// does.
	/// </summary>
	private ModeInfo GetModeInfo(int keyCount, int difficulty)
	{
		foreach (ModeInfo info in listMode)
		{
			if (keyCount == info.keyCount && difficulty == info.difficulty)
			{
				return info;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Last loading stage: sets touch input to the mode's key count, shows the matching key panel
	/// and collects its lines, buttons and touch effects. It then starts the ready countdown that
	/// begins play.
	/// </summary>
	private void SpriteInit()
	{
		keyController.Init(modeInfo.keyCount, this);
		
		GameObject keyMode = null;

		// All three panels are hidden first so only the chosen one ends up active.
		keyMode = gameObject.transform.FindChild("KeyPanel3").gameObject;
 		keyMode.SetActive(false);
		keyMode = gameObject.transform.FindChild("KeyPanel4").gameObject;
		keyMode.SetActive(false);
		keyMode = gameObject.transform.FindChild("KeyPanel5").gameObject;
		keyMode.SetActive(false);
		// Seven-key modes reuse the five-key panel. In the default case keyMode still refers to
		// KeyPanel5 from the hiding step above.
		switch (modeInfo.keyCount)
		{
			case 3:
				keyMode = gameObject.transform.FindChild("KeyPanel3").gameObject;
				break;
			case 4:
				keyMode = gameObject.transform.FindChild("KeyPanel4").gameObject;
				break;
			case 5:
				keyMode = gameObject.transform.FindChild("KeyPanel5").gameObject;
				break;
			case 7:
				keyMode = gameObject.transform.FindChild("KeyPanel5").gameObject;
				break;
			default:
				Debug.LogWarning("warning - the key count is not correct");
				break;
		}

		if (keyMode)
		{
			keyLine = new GameObject[modeInfo.keyCount];
			this.button = new tk2dSprite[modeInfo.keyCount];
			touchEffect = new GameObject[modeInfo.keyCount];
			
			GameObject line = keyMode.transform.FindChild("Line").gameObject;//linesparent
			GameObject button = keyMode.transform.FindChild("Button").gameObject;//buttons parent
			GameObject effect = keyMode.transform.FindChild("Effect").gameObject;
			
			float _curResolution = ((float)Screen.width / (float)Screen.height) / ( (float)Screen.width / (float)Screen.height );
			
			// Each lane's line and button are scaled horizontally by _curResolution around their
			// local position.
			for (int i = 0; i < modeInfo.keyCount; ++i)
			{
				
				// The panel holds only five lanes, so lanes 5 and up keep null entries.
				// OnChangedKey and OnJudgedNote skip visuals for them.
				if( i < 5 )
				{
					GameObject obj = line.transform.FindChild("KeyLine" + i).gameObject;
					keyLine[i] = obj.transform.FindChild("Sprite").gameObject ;
					
					Vector3 pos = obj.transform.localPosition;
					Vector3 scale = obj.transform.localScale;
					
					pos.x = pos.x *_curResolution;
					scale.x = scale.x *_curResolution;
					
					obj.transform.localPosition = pos;
					obj.transform.localScale = scale;
		
					obj = button.transform.FindChild("Button" + i).gameObject;
					this.button[i] = obj.transform.FindChild("Sprite").GetComponent<tk2dSprite>();
										
					pos = obj.transform.localPosition;
					scale = obj.transform.localScale;
					
					pos.x = pos.x *_curResolution;
					scale.x = scale.x *_curResolution;
					
					obj.transform.localPosition = pos;
					obj.transform.localScale = scale;
					
					this.button[i].gameObject.SetActive(true);
					
					touchEffect[i] = effect.transform.FindChild("TouchEffect" + i).gameObject;
				}
				else
				{
					// If is 7 mode, we have 7 line and 2 buttons at Untouchable place
					keyLine[i] = null; 
					this.button[i] = null;
				}
			}
			keyMode.SetActive(true);
		}
		else
		{
			loadingStatus = 0;
			Debug.LogError("error - key UI is none");
			return;
		}

		// Completes stage 6; loadingStatus is now 7, which SetReadyStatus(false) treats as the
		// first start of play.
		loadingPercent += LOADING_PROGRESS_VALUE[loadingStatus];
		loadingStatus++;
		
		// Update ends this countdown after READY_DELAY_TIME.
		SetReadyStatus(true);
	}
	#endregion
	
	#region -- TouchControllerDelegate --
	/// <summary>
	/// Forwards every key change to NoteController; the lane line lights while held, but only for
	/// lanes that have UI.
	/// </summary>
	public void OnChangedKey(int index, bool isDown)
	{
		noteController.SetKeyStatus(index, isDown);
		
		if (keyLine[index] != null && button[index] != null)
		{
			keyLine[index].SetActive(isDown);
		}
	}
	#endregion
	#region -- Render Score
	public void ScoreRender_NoteScore( long value )
	{
		scoreRenderer.SetScore( value, false );
	}
	public void ScoreRender_GoldScore( long value )
	{
		goldRenderer.SetScore( value , false);
	}
	#endregion
	#region -- NoteControllerDelegate --
	/// <summary>
	/// Called by NoteController for each judged note. It stops or plays the lane's hit sound, runs
	/// lane effects for non-miss hits and updates combo, bonus-combo and judgement displays. The
	/// judgement display is timestamped so Update hides it later.
	/// </summary>
	public void OnJudgedNote(int index, NOTE_TYPE noteType, JUDGEMENT_TYPE judgementType, float noteScoreRate, Vector3 pos)
	{
		// Note End에 대해서는 Sound를 재생해 주지 않는다.
		if (noteType == NOTE_TYPE.LONG_END)
		{
			adsInputIndexs[index].Stop();
		}
		
		// Lane effects need a non-end note, a nonzero pos.z and a touch effect for that lane.
		if (judgementType != JUDGEMENT_TYPE.MISS)
		{
			// LONG_END
			if ((noteType != NOTE_TYPE.LONG_END) && pos.z != 0 && touchEffect[index] != null)
			{
				touchEffect[index].SetActive(true);
				touchEffectAnimator[index].Stop();
				touchEffectAnimator[index].Play();

				if (noteType == NOTE_TYPE.NORMAL)
				{
					touchEffectAnimator_Flash_Normal[index].gameObject.SetActive(true);
					touchEffectAnimator_Flash_Normal[index].Stop ();
					touchEffectAnimator_Flash_Normal[index].Play();

					touchEffect[index].gameObject.animation.Stop();
					touchEffect[index].gameObject.animation.Play("a" + index);
							
					// Stops the lane's previous sound so hits do not stack on one source.
					adsInputIndexs[index].Stop();
					// PERFECT plays the jackpot clip and EXCELLENT, GREATE and GOOD play the
					// awesome clip; other results play nothing.
					if (judgementType == JUDGEMENT_TYPE.PERFECT)
					{
						adsInputIndexs[index].PlayOneShot( clipManager.GetCurClip (AudioClipManager.clipType.Jackpot ));
					}
					else if (judgementType == JUDGEMENT_TYPE.EXCELLENT ||
					         judgementType == JUDGEMENT_TYPE.GREATE ||
					         judgementType == JUDGEMENT_TYPE.GOOD)
					{
						adsInputIndexs[index].PlayOneShot( clipManager.GetCurClip (AudioClipManager.clipType.Awesome ));
					}						
				}
				else
				{
					touchEffectAnimator_Flash_Long[index].gameObject.SetActive(true);
					touchEffectAnimator_Flash_Long[index].Stop ();
					touchEffectAnimator_Flash_Long[index].Play();
					if (noteType == NOTE_TYPE.LONG_FIRST)
					{
						adsInputIndexs[index].PlayOneShot(clipManager.GetCurClip (AudioClipManager.clipType.long1st ));
						// The long-note loop is set as the source's clip and started after the
						// start clip's length, so it follows the start sound. The LONG_END stop at
						// the top of this method ends it.
						adsInputIndexs[index].clip = clipManager.GetCurClip(AudioClipManager.clipType.long2nd);
						adsInputIndexs[index].loop = true;
						adsInputIndexs[index].PlayDelayed(clipManager.GetCurClip (AudioClipManager.clipType.long1st).length);
					}
					else if (noteType == NOTE_TYPE.LONG_END)
					{
						adsInputIndexs[index].PlayOneShot( clipManager.GetCurClip (AudioClipManager.clipType.long3th));
					}

					// Queued so the lane animation plays after any one already running.
					touchEffect[index].gameObject.animation.PlayQueued("a" + index);
				}
			}
			comboNumber.gameObject.SetActive(true);
			comboNumber.Value = noteController.ComboCount;
			comboAnimation.Stop();
			comboAnimation.Play();
			
			// Every 50th combo, e.g. 50 or 100, shows the combo bonus; Update hides it when its
			// animation ends.
			if (noteController.ComboCount % 50 == 0)
			{
				feverScoreNumber.text = UserSetting.Instance.GetCommaNum((int)(noteController.FeverScore + 0.5));
				
				comboImageNumber.gameObject.SetActive(true);
				comboImageNumber.Value = noteController.comboScore;
				comboNumberAnimation.Stop();
				comboNumberAnimation.Play();
				comboSprite.gameObject.SetActive(true);
				comboSpriteAnimation.Stop();
				comboSpriteAnimation.Play();
				comboPlusSprite.gameObject.SetActive(true);
				comboPlusAnimation.Stop();
				comboPlusAnimation.Play();
				
			}
			
			// Reaching a combo equal to noteTotal means every note was hit without a break, which
			// shows the all-combo bonus.
			if (noteController.ComboCount == noteController.noteTotal)
			{
				feverScoreNumber.text = UserSetting.Instance.GetCommaNum((int)(noteController.FeverScore + 0.5));
				
				allComboImageNumber.gameObject.SetActive(true);
				allComboNumberAnimation.Stop();
				allComboNumberAnimation.Play();
				allComboSprite.gameObject.SetActive(true);
				allComboSpriteAnimation.Stop();
				allComboSpriteAnimation.Play();
				allComboPlusSprite.gameObject.SetActive(true);
				allComboPlusAnimation.Stop();
				allComboPlusAnimation.Play();
			}
		}
		else
		{
			// A miss stops the lane sound and hides the combo counter.
			adsInputIndexs[index].Stop();
			
			comboNumber.gameObject.SetActive(false);
			comboNumber.Value = noteController.ComboCount;
			comboAnimation.Stop();
		}
		
		judgementImage.gameObject.SetActive(true);
		// EXCELLENT uses the same sprite as GREATE; the sprite name is built from the enum's
		// integer value.
		if (judgementType == JUDGEMENT_TYPE.EXCELLENT)
			judgementType = JUDGEMENT_TYPE.GREATE;
		string spriteName = "judgment_text_" + (int)judgementType;
		judgementImage.SetSprite(spriteName);
		judgementAnimation.Stop();
		judgementAnimation.Play();
		startTimeJudgement = Time.time;
	}
	
	/// <summary>
	/// Pauses the running song and starts the ready countdown; since play has already begun, the
	/// countdown's end resumes instead of restarting.
	/// </summary>
	public void Rebirth()
	{
		if (!noteController.isPlaying || noteController.IsPause)
			return;
		
		noteController.Pause();
		SetReadyStatus(true);
	}
	
	private void HideJudgement()
	{
		comboNumber.gameObject.SetActive(false);
		judgementImage.gameObject.SetActive(false);
	}
	#endregion
	
	#region -- Action --
	/// <summary>
	/// Freezes notes, dancers and background, and opens the pause popup wired to OnResume and
	/// OnPauseQuit. It does nothing unless a song is playing and not already paused.
	/// </summary>
	private void OnPause()
	{
		if (!noteController.isPlaying || noteController.IsPause)
			return;
		
		text_messageBox.color = Color.white;
		text_messageBox.text = "READY\n";
		judgementImage.gameObject.SetActive(false);
		comboNumber.gameObject.SetActive(false);
		noteController.Pause();
		
		// The popup owns the choice from here; the notes stay paused until OnResume's countdown
		// finishes.
		GameObject poppy = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.GAME_PAUSE_POPUP);
		poppy.GetComponent<PausePopup>().Init(OnResume, OnPauseQuit);
		
		// Dancer Sprite & Controller Pause
		BackDancerPause();
		bgRetro.OnPauseAnim();

	}
	
	/// <summary>
	/// Applies the current speed setting and resyncs audio before the countdown.
	/// NoteController.Resume is called only when the countdown ends.
	/// </summary>
	private void OnResume()
	{
		noteController.ChangeSpeed = GameInfo.Instance.speed;
		noteController.SynchronizeAudio();
		
		SetReadyStatus(true);
	}
	
	/// <summary>
	/// Asks for confirmation; yes goes to OnConfirmQuit and no goes back through OnResume's
	/// countdown.
	/// </summary>
	private void OnPauseQuit()
	{
		MainSystemManager.Instance.PlayEffect_Back();
		
		GameObject poppy = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
		string txtMessage = TextManager.GetText("txtCommonExit");
		string txtConfirm = TextManager.GetText("txtCommonYes");
		string txtCancel = TextManager.GetText("txtCommonNo");
		poppy.GetComponent<ConfirmPopup>().Init( string.Empty , txtMessage, txtConfirm, txtCancel, OnConfirmQuit, OnResume);
	}
	
	/// <summary>
	/// Lifts the global audio pause, flags the game as over, quit and back outside play, then asks
	/// NoteController to end play.
	/// </summary>
	private void OnConfirmQuit()
	{	
		MainSystemManager.Instance.PlayEffect_Back();

		// AudioListener.pause is a global Unity setting, so it is cleared before leaving the song.
		AudioListener.pause = false;
		
		UserSetting.Instance.game_isGameOver = true;
		UserSetting.Instance.game_isQuit = true;
		GlobalVar.isOutGamePlay = true;
		
		noteController.EndPlay();

	}
	
	/// <summary>
	/// Attached to NoteController.OnEnd when play first starts; it hides the tutorial pointer in
	/// tutorial mode and stops the background animation.
	/// </summary>
	private void OnEnd()
	{
		Debug.LogWarning("OnEnd() called");
		
		if( ReceivedData.inst != null && ReceivedData.inst.isTutorialMode)
		{
			TTD_Tutorial.inst.DeactiveFingerPointer();
		}
		
		bgRetro.OnDeactiveAnim();

	}
	#endregion
	/// <summary>
	/// true starts the ready countdown and clears the clock. false ends it: at loadingStatus 7 it
	/// hides the load popup and starts the song once, otherwise it resumes notes, message, dancers
	/// and background.
	/// </summary>
	public void SetReadyStatus(bool status)
	{
		if (status)
		{
			time.text = string.Empty;
			readyObject.SetActive(true);
			readyCountAnimator.Stop();
			readyCountAnimator.Play();
			readyStartTime = Time.time;			
		}
		else
		{
			readyCountAnimator.Stop();
			readyObject.SetActive(false);
			readyStartTime = 0;

			// Stage 7 means loading just finished. Moving the status to 8 makes every later
			// countdown take the resume branch.
			if (loadingStatus == 7)
			{
				loadPopup.gameObject.SetActive(false);
				// end delegate connecting
				noteController.OnEnd = OnEnd;
				// Play Note!!
				noteController.PlayNote(musicBPM, playSpeed, modeInfo, dicAudio, this);
				loadingStatus++;
				Debug.Log("loading status - " + loadingStatus);
			}
			else
			{
				noteController.Resume();
				text_messageBox.text = prevMessage;
				// Dancer Sprite & Controller Resume
				BackDancerResume();
				bgRetro.OnResumeAnim();

			}
		}
	}

	public void IsPause()
	{
		flowingBoard.isPlay = false;
	}

	public void IsResume()
	{	
		flowingBoard.isPlay = true;
	}

	/// <summary>
	/// Returns the gold multiplier for a selected gold booster item: property values up to 10 give
	/// 1, larger ones are scaled by 0.1, e.g. 15 gives 1.5. Without a selected booster the result
	/// is 1.
	/// </summary>
	public float getGoldBoosterRatio()
	{
		var gameItem = GameItemManager.inst.GetItemConfigFromIdx ( eGameItemType.GOLD_BOOSTER );
		if (gameItem != null && gameItem.isSelected) 
		{
			if( gameItem.itemProperty_0 <= 10 )
				return 1f;
			return ( gameItem.itemProperty_0 * 0.1f );
		}
		else
		{
			return 1f;
		}
	}
}
