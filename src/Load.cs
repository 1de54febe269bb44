/*
 * Drives the startup login and loading screen: platform sign-in, the login-server handshake,
 * optional nickname creation, game-config and mail/friend requests, then the config and asset
 * downloads that end on the start button. Control moves through chained callbacks. OnEnable
 * registers the login, config, nickname and recommend-friend packet handlers, while the mail and
 * friend handlers are added just before each request and removed as each reply arrives. On phones
 * with SelectServer.inst.__useStove set, StoveManager steps sit between the server steps, and
 * several of them retry by passing their own method as the failure callback. Update only animates
 * the progress bar toward the target SetProgress stores, and stops all work once a network error
 * is flagged.
 */
using System;
using UnityEngine;
using BRIVONOR;
using MNU;
using System.Linq;

/// <summary>
/// GAmeLobby Load.
/// </summary>

public class Load : MonoBehaviour
{
	public NoticeManager		noticeManager;
	public NicknameManager		nicknameManager;
	public Stage				stage;
	public GameObject 			LoadingSet;
	public tk2dUIProgressBar	progressBar;
	public UnityEngine.UI.Text	txtVersion;
	public UnityEngine.UI.Text	loadingText;
	
	public GameObject			guestLoginButton;
	public GameObject			stoveLoginButton;
	
	/// <summary>
	/// True from StartConfigDownload until LoadFinish; while set, Update skips its reachability
	/// check and DisconnectedCallback does not raise the network error popup.
	/// </summary>
	private bool				_isDownloading 	= false;
	/// <summary>
	/// Once true, Update returns before touching the progress bar each frame; set by Update's
	/// reachability or N-key check and by DisconnectedCallback's default branch.
	/// </summary>
	private bool				_isNetworkError = false;
	/// <summary>
	/// progressValue is the value shown on the bar and eases toward destValue in Update; destValue
	/// is written only by SetProgress and by the reset in SendPacketG2C_RequestGetMailData.
	/// </summary>
	private float				progressValue;			// 진행 게이지 표시
	private float				destValue;				// 진행 게이지 결과값

	GameObject objNetworkErrorPopup;									// 네트워크 에러 팝업

	/// <summary>
	/// Counts OnSetGameConfigCallback calls; the asset download starts only when it reaches 3, and
	/// it is then reset to 0.
	/// </summary>
	private byte _setGameConfigCallbackCount = 0;
	
	/// <summary>
	/// 게임 로딩 진행률 보여주기
	/// </summary>
	public delegate void	DelegateProgress( float progress );	// 게임로딩 진행률 딜리게이트 함수
	public DelegateProgress	delegateProgressHadler;		// 게임로딩 진행률 딜리게이트 함수

	/// <summary>
	/// Set at the end of LoadFinish; from then on DisconnectedCallback ignores every disconnect.
	/// </summary>
	bool	_isLoginFinished;

	/* -- 유니티 라이프 사이클로서의 함수 ----------------------------------------------------------- */
	private void OnEnable()
	{
		// Registration happens here rather than in Start so the handlers are in place before Start
		// sends any login request.
		Application.targetFrameRate = 60;
		
		// Plain assignment, so this replaces any disconnect callback set earlier on
		// Network.Instance.
		Network.Instance.DisconnectedCallback	= DisconnectedCallback;
		
		// These four handlers stay registered for the object's whole enabled lifetime; the mail
		// and friend handlers are managed separately around their own requests.
		NetworkHandler.Instance.Add_L2C_Handler<L2C_LoginAck>( L2C_LoginAckHandler );
		NetworkHandler.Instance.Add_G2C_Handler<G2C_RequestGameConfigAck>( G2C_RequestGameConfigAckHandler );
		NetworkHandler.Instance.Add_G2C_Handler<G2C_RequestUpdateNickNameAck>( G2C_RequestUpdateNickNameAckHandler );
		NetworkHandler.Instance.Add_G2C_Handler<G2C_RequestRecommendFriendAck>( G2C_RequestRecommendFriendAckHandler );

		Screen.sleepTimeout		= SleepTimeout.NeverSleep;
	}
	
	private void OnDisable()
	{
		// Removes exactly the four handlers OnEnable added, so a disabled Load gets no further
		// acks.
		NetworkHandler.Instance.Remove_L2C_Handler<L2C_LoginAck>( L2C_LoginAckHandler );
		NetworkHandler.Instance.Remove_G2C_Handler<G2C_RequestGameConfigAck>( G2C_RequestGameConfigAckHandler );
		NetworkHandler.Instance.Remove_G2C_Handler<G2C_RequestUpdateNickNameAck>( G2C_RequestUpdateNickNameAckHandler );
		NetworkHandler.Instance.Remove_G2C_Handler<G2C_RequestRecommendFriendAck>( G2C_RequestRecommendFriendAckHandler );
	}
	
	private void	Start()
	{
		txtVersion.text	= "Ver " + NativeCall_System.Instance.getVersion();

		// Any game-server connection left from an earlier session is closed before the new login
		// flow begins.
		if( Network.Instance.GameServer != null && Network.Instance.GameServer.Connected )
		{
			Network.Instance.DisconnectTo( BRIVONOR.ServerType.GameServer );
		}

		PlatformLogin();
	}
	
	/* -- 기능 함수 ------------------------------------------------------------------------------- */
	private void Update()
	{
		// && binds tighter than ||, so this reads as (no error and not downloading and
		// unreachable) or (no error and not downloading and N pressed); the N key simply forces
		// the same popup.
		if( _isNetworkError == false && _isDownloading == false && Application.internetReachability == NetworkReachability.NotReachable ||
			_isNetworkError == false && _isDownloading == false && Input.GetKeyDown( KeyCode.N ) )
		{
			// Setting the flag first makes the popup appear once rather than every frame.
			_isNetworkError = true;

			SelectServer.inst.ShowNetworkErrorPopup();
		}

		// 네트워크 연결이 끊어져 있으면 버튼 누르는 동작만 아니라면 아무일도 하지 않는다.
		if( _isNetworkError )
		{
			return;
		}
		
		// 경과 게이지
		if( this.destValue != this.progressBar.Value )
		{
			if( this.destValue > this.progressValue )
			{
				// Eases by a fixed share of the remaining gap each frame. Example: destValue 0.5,
				// progressValue 0, deltaTime 0.016, timeScale 1 gives 0.5*0.016*5 = 0.04, then the
				// next frame adds 0.46*0.08 = 0.0368.
				float	dif			= this.destValue - this.progressValue;
				
				this.progressValue	+=  dif * Time.deltaTime * Time.timeScale * 5f;	// 게이지 속도..
			}
			
			// Covers both an overshoot (a frame longer than 0.2 s makes the factor exceed 1) and a
			// target that dropped below the current value, which snaps the bar down at once.
			if( this.progressValue > this.destValue )
			{
				this.progressValue = this.destValue;
			}
			
			// Caps the bar at 1 even if destValue was set above it.
			if( this.progressValue >= 1f )
			{
				this.progressBar.Value = 1f;
			}
			else
			{
				this.progressBar.Value = this.progressValue;
			}
		}
	}

	/// <summary>
	/// Sets the login name first, then picks the path: Stove auto-login check, direct LoginProcess,
	/// or (off phones) direct LoginProcess.
	/// </summary>
	private void PlatformLogin()
	{
		// android & iphone
		if( GlobalVar.isAndroidOrIPhonePlatform )
		{
			ReceivedData.inst.NickName = NativeCall_System.Instance.getDeviceId();
		}
		// windows editor
		else
		{
			// Off phones the IP is appended to whatever NickName already holds; LoginProcess later
			// sends this as usn.
			ReceivedData.inst.NickName = ReceivedData.inst.NickName + GameInfo.Instance.GetIp();
		}

		// android & iphone
		if( GlobalVar.isAndroidOrIPhonePlatform )
		{
			// With Stove, the loading overlay is only shown once OnSucceedDoGetAutologinStatus
			// finds an auto-login member; otherwise the login buttons are shown instead.
			if( SelectServer.inst.__useStove == true )
			{
				StoveManager.inst.DoGetAutologinStatus( OnSucceedDoGetAutologinStatus );
			}
			else if( SelectServer.inst.__useStove == false )
			{
				LoadingSet.gameObject.SetActive( true );
				LoginProcess();
			}
		}
		// windows editor
		else
		{
			LoadingSet.gameObject.SetActive( true );
			LoginProcess();
		}
	}

	/// <summary>
	/// Reached only from the Stove auto-login check. A member goes straight on;
	/// GlobalVar.isRegister chooses between a full Stove login and skipping to LoginProcess, and
	/// the flag is cleared so this skip happens once.
	/// </summary>
	private void OnSucceedDoGetAutologinStatus()
	{
		bool isStoveMember = StoveManager.inst.GetAutologinStatus();
		
		if( isStoveMember == true )
		{
			LoadingSet.gameObject.SetActive( true );
			this.SetActiveLoginButton( false );
			
			// Non-member falls to the else branch and leaves the guest and Stove buttons visible
			// for the player to choose.
			if( GlobalVar.isRegister == false )
			{
				LoginStove();
			}
			else if( GlobalVar.isRegister == true )
			{
				GlobalVar.isRegister = false;
				LoginProcess();
			}
		}
		else if( isStoveMember == false )
		{
			this.SetActiveLoginButton( true );
		}
	}

	/// <summary>
	/// On phones with Stove, signs in and then fetches a token through GetNewGameToken; every other
	/// case goes straight to LoginProcess.
	/// </summary>
	private void LoginStove()
	{
		// 스토브 플랫폼 로그인..
		if( GlobalVar.isAndroidOrIPhonePlatform )
		{
			if( SelectServer.inst.__useStove == true )
			{
				// LoginStove passes itself as the second callback, so that path re-enters this
				// method.
				StoveManager.inst.Login( GetNewGameToken, LoginStove );
			}
			else if( SelectServer.inst.__useStove == false )
			{
				LoginProcess();
			}
		}
		// windows editor
		else
		{
			LoginProcess();
		}
	}
	
	/// <summary>
	/// Hides both buttons and shows the overlay before starting, so the guest path cannot be
	/// started twice from the UI.
	/// </summary>
	private void OnClickGuestLogin()
	{
		Debug.Log( "Load.OnClickGuestLogin() called" );
		
		LoadingSet.gameObject.SetActive( true );
		this.SetActiveLoginButton( false );

		// android & iphone
		if( GlobalVar.isAndroidOrIPhonePlatform )
		{
			if( SelectServer.inst.__useStove == true )
			{
				// Same shape as LoginStove: success continues to GetNewGameToken and the second
				// callback re-enters this method.
				StoveManager.inst.GuestLogin( GetNewGameToken, OnClickGuestLogin );
			}
			else if( SelectServer.inst.__useStove == false )
			{
				LoginProcess();
			}
		}
		// windows editor
		else
		{
			LoginProcess();
		}
	}
	
	/// <summary>
	/// Both login buttons funnel into LoginStove after the overlay is shown and the buttons hidden.
	/// </summary>
	private void OnClickStoveLogin()
	{
		Debug.Log( "Load.OnClickStoveLogin() called" );
		
		LoadingSet.gameObject.SetActive( true );

		this.SetActiveLoginButton( false );
		
		LoginStove();
	}

	private void SetActiveLoginButton( bool _active )
	{
		guestLoginButton.gameObject.SetActive( _active );
		stoveLoginButton.gameObject.SetActive( _active );
	}
	
	/// <summary>
	/// Fetches the game token that LoginProcess later reads from StoveManager's user status; the
	/// second callback re-enters this method.
	/// </summary>
	private void GetNewGameToken()
	{
		Debug.Log("Load.GetNewGameToken() called");
		
		// android & iphone
		if( GlobalVar.isAndroidOrIPhonePlatform )
		{
			if( SelectServer.inst.__useStove == true )
			{
				StoveManager.inst.GetGameToken( LoginProcess, GetNewGameToken );
			}
			else if( SelectServer.inst.__useStove == false )
			{
				LoginProcess();
			}
		}
		// windows editor
		else
		{
			LoginProcess();
		}
	}
	
	/// <summary>
	/// Builds the C2L_Login request from device data, StoveManager login info and GameInfo, sets
	/// progress to 0.5, and sends it; the reply comes back to L2C_LoginAckHandler.
	/// </summary>
	private void	LoginProcess()
	{
		Debug.LogWarning( "Login Process" );
		
		// TapJoy
		Debug.LogWarning( "TapJoy : setUser CALL" );
		NativeCall_TapJoy.Instance.setUser( StoveManager.inst.getNickName() );
		Debug.LogWarning( "TapJoy : setUser END" );
		
		SetProgress( 0.5f, TextManager.GetText( "txtDownloadStatus_UserDataReceiving" ) );
		C2L_Login	_C2L_Login			= new C2L_Login();

		_C2L_Login.login_platform		= NetworkBehavior.getLoginPlatform;
		
		if( GlobalVar.isAndroidOrIPhonePlatform )
		{
			_C2L_Login.device_type			= NativeCall_System.Instance.getDeviceModel();
			_C2L_Login.device_serial		= NativeCall_System.Instance.getDeviceId();
		}
		else
		{
			// Off phones fixed device strings are sent instead of real device model and id.
			_C2L_Login.device_type			= "Momo_TestPhone_SSG2";
			_C2L_Login.device_serial		= "TestSerial_MoMo1234";
		}

		StoveManager.UserStatus.StoveLoginInfo	stoveLoginInfo	= null;

		// Without login info, memberId, token and user type all stay empty strings and are sent
		// that way.
		if( StoveManager.inst.getUserStatus != null && StoveManager.inst.getUserStatus.login_info != null )
		{
			stoveLoginInfo	= StoveManager.inst.getUserStatus.login_info;
		}
		else
		{
			Debug.LogWarning( "################################\nstove login failed\nuser info is null.\n################################" );
		}

		string	memberId		= string.Empty;
		string	gameAccessToken	= string.Empty;
		string	typeOfUser		= string.Empty;

		if( stoveLoginInfo != null )
		{
			memberId			= stoveLoginInfo.member_no.ToString();
			gameAccessToken		= stoveLoginInfo.game_access_token;
			
			// Maps account_type to a label used only for the tracking event below; an unknown type
			// logs an error and uses the label of type 1.
			switch( stoveLoginInfo.account_type )
			{
			case 0:	// 게스트
				typeOfUser	= "게스트";
				break;
			case 1:	// STOVE 회원
				typeOfUser	= "STOVE 회원";
				break;
			case 2:	// 페이스북 회원
				typeOfUser	= "페이스북 회원";
				break;
			case 9:	// 구글플러스
				typeOfUser	= "구글플러스";
				break;
			default:
				Debug.LogError( "stoveLoginInfo.account_type = " + stoveLoginInfo.account_type );
				typeOfUser	= "STOVE 회원";
				break;
			}
		}

		NativeCall_TapJoy.Instance.trackEventLoginType( typeOfUser, typeOfUser );

		// android & iphone		
		if( GlobalVar.isAndroidOrIPhonePlatform )
		{
			// With Stove on a phone the server identifies the user by member number; in every
			// other case by ReceivedData.inst.NickName.
			if( SelectServer.inst.__useStove == true )
			{
				_C2L_Login.usn = memberId;
			}
			else if( SelectServer.inst.__useStove == false )
			{
				_C2L_Login.usn = ReceivedData.inst.NickName;
			}
		}

		// windows editor
		else
		{
			_C2L_Login.usn			= ReceivedData.inst.NickName;
		}
		
		Debug.Log("_C2L_Login.usn = " + _C2L_Login.usn);
		
		_C2L_Login.language				= GameInfo.Instance.language;
		_C2L_Login.game_access_token	= gameAccessToken;
		
		// Logs only whether the token is empty, never its value.
		Debug.Log("_C2L_Login.game_access_token = " + ( string.IsNullOrEmpty( _C2L_Login.game_access_token ) ? "(empty)" : "****" ));

		_C2L_Login.game_version	= NativeCall_System.Instance.getVersion();

		_C2L_Login.be_wifi_use	= ( Application.internetReachability== NetworkReachability.ReachableViaCarrierDataNetwork?1:0 )==1;

		// Open game and login connections are both closed first, so Network.Login starts with
		// neither connected.
		if( Network.Instance.GameServer != null && Network.Instance.GameServer.Connected )
		{
			Network.Instance.DisconnectTo( BRIVONOR.ServerType.GameServer );
		}

		if( Network.Instance.LoginServer != null && Network.Instance.LoginServer.Connected )
		{
			Network.Instance.DisconnectTo( BRIVONOR.ServerType.LoginServer );
		}

		Network.Instance.Login(_C2L_Login);
	}

	/// <summary>
	/// A non-zero return_code shows an alert and stops; success stores the player data and either
	/// asks for a nickname or continues to GameConfigProcess.
	/// </summary>
	public void	L2C_LoginAckHandler( L2C_LoginAck packet )
	{
		Debug.LogWarning( "Login Ack" );

		if( packet.return_code != 0 )
		{
			eResultCode	resultCode		= (eResultCode)packet.return_code;

			// The invalid-country alert gets a null callback, so confirming it does not move the
			// flow on.
			if( resultCode == eResultCode.INVALID_COUNTRY )
			{
				GameObject obj = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.AlERTPOPUP );
				
				AlertPopup _AlertPopup = obj.GetComponent<AlertPopup>();
				_AlertPopup.Init( string.Empty, TextManager.GetText("txtInvalidCountry"), TextManager.GetText("txtCommonYes"), null );
			}
			else
			{
				GameObject obj = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.AlERTPOPUP );
				
				AlertPopup _AlertPopup = obj.GetComponent<AlertPopup>();
				// Any other failure shows the raw code; confirming runs OnFailedToLoginAck.
				_AlertPopup.Init( string.Empty, "return_code : " + packet.return_code, TextManager.GetText("txtCommonYes"), OnFailedToLoginAck );
			}

			return;
		}
		
		ReceivedData.inst.myData.SetData( packet );

		Debug.LogWarning("ReceivedData.inst.myData.nickname = " + ReceivedData.inst.myData.nickname);
		
		// An empty nickname or the placeholder "-" both mean no nickname is set yet.
		if(string.IsNullOrEmpty(ReceivedData.inst.myData.nickname) == true)
		{
			LoadNicknamePopup();
		}
		else if(ReceivedData.inst.myData.nickname.Equals("-") == true)
		{
			LoadNicknamePopup();
		}
		else
		{
			GameConfigProcess();
		}
	}
	
	/// <summary>
	/// Drops the login-server connection if still open and returns to the intro prefab.
	/// </summary>
	private void	OnFailedToLoginAck()
	{
		Debug.Log("OnFailedToLoginAck() called");
		
		if(Network.Instance.LoginServer.Connected)
		{
			Network.Instance.DisconnectTo( BRIVONOR.ServerType.LoginServer );
		}
		
		MainSystemManager.ChangePrefab( MainSystemManager.PREFAB_INDEX.INTRO );
	}

	/// <summary>
	/// Opens the nickname entry popup; its confirm step opens LoadNicknameConfirmPopup.
	/// </summary>
	private void	LoadNicknamePopup()
	{
		Debug.Log("LoadNicknamePopup() called");
		
		GameObject obj = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.NICKNAME_POPUP );

		obj.GetComponent<NicknamePopup>().Init( LoadNicknameConfirmPopup );
	}
	
	private void	LoadNicknameConfirmPopup()
	{
		Debug.Log("LoadNicknameConfirmPopup() called");
		
		GameObject obj = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.NICKNAME_CONFIRM_POPUP );
		
		// Confirming sends the nickname; the second callback goes back to the entry popup so the
		// name can be changed.
		obj.GetComponent<NicknameConfirmPopup>().Init( SendPacketUpdateNickName, LoadNicknamePopup );
	}
	
	/// <summary>
	/// Sends the nickname typed into the popup (GlobalVar.inputNickname) with the Stove profile
	/// image URL, or an empty URL when no login info exists.
	/// </summary>
	private void	SendPacketUpdateNickName()
	{
		Debug.Log("SendPacketUpdateNickName() called");
		
		C2G_RequestUpdateNickName	packet	= new C2G_RequestUpdateNickName();

		bool	isFacebook		= false;
		string	nickname		= string.Empty;
		string	profile_img_url	= string.Empty;
		
		isFacebook			= true;
		nickname			= GlobalVar.inputNickname;
		
		if( StoveManager.inst.getUserStatus != null && StoveManager.inst.getUserStatus.login_info != null )
		{
			profile_img_url	= StoveManager.inst.getUserStatus.login_info.profile_img_url;
		}
		else
		{
			profile_img_url	= string.Empty;
		}

		packet.nickname			= nickname;
		packet.profile_img_url	= profile_img_url;
	
		Network.Instance.SendPacket( packet );
	}
	
	/// <summary>
	/// Success records the nickname number, updates the Stove login info and ruby balance, and
	/// continues to GameConfigProcess; failure shows an alert text keyed by the numeric code.
	/// </summary>
	private void	G2C_RequestUpdateNickNameAckHandler( G2C_RequestUpdateNickNameAck packet )
	{
		Debug.Log( "L2C_CreateGameCharacterAckHandler() called" );
		int	error	= packet.result_code;

		if( error == 0 )
		{
			ReceivedData.inst.myData.nickname_no	= packet.nickname_no;

			// StoveLoginInfo is rebuilt, keeping the old URL, token, id and account type, so only
			// the nickname and its number change. Without login_info there is nothing to rebuild.
			if( StoveManager.inst.getUserStatus != null && StoveManager.inst.getUserStatus.login_info != null )
				StoveManager.inst.getUserStatus.login_info	= new StoveManager.UserStatus.StoveLoginInfo( StoveManager.inst.getUserStatus.login_info.profile_img_url, StoveManager.inst.getUserStatus.login_info.game_access_token,
					StoveManager.inst.getUserStatus.login_info.member_id, packet.nickname,  packet.nickname_no, StoveManager.inst.getUserStatus.login_info.account_type );
			// The ruby count in the reply replaces the stored ruby reserve.
			ReceivedData.inst.myData.SetReserves( eGameMoneyType.RUBY, packet.ruby );

			NativeCall_TapJoy.Instance.trackEventMakeNicname();
			GameConfigProcess();
		}
		else
		{
			Debug.LogError(" Return Code : " + error.ToString() );
			GameObject obj = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.AlERTPOPUP );
			
			AlertPopup	_AlertPopup	= obj.GetComponent<AlertPopup>();
			
			// Every code here, including unknown ones, reopens the nickname popup on confirm
			// except 10152, whose alert quits the application.
			switch( error )
			{
				case 10136:
					_AlertPopup.Init( string.Empty, TextManager.GetText( error.ToString() ), TextManager.GetText( "txtCommonYes" ), OnFailedToInputNickname );
					break;
				case 10102:
					_AlertPopup.Init( string.Empty, TextManager.GetText( error.ToString() ), TextManager.GetText( "txtCommonYes" ), OnFailedToInputNickname );
					break;
				case 10106:
					_AlertPopup.Init( string.Empty, TextManager.GetText( error.ToString() ), TextManager.GetText( "txtCommonYes" ), OnFailedToInputNickname );
					break;
				case 10107:
					_AlertPopup.Init( string.Empty, TextManager.GetText( error.ToString() ), TextManager.GetText( "txtCommonYes" ), OnFailedToInputNickname );
					break;
				case 10126:
					_AlertPopup.Init( string.Empty, TextManager.GetText( error.ToString() ), TextManager.GetText( "txtCommonYes" ), OnFailedToInputNickname );
					break;
				case 10152:
					_AlertPopup.Init( string.Empty, TextManager.GetText( error.ToString() ), TextManager.GetText( "txtCommonYes" ), OnFailedToInputNicknameSoQuit );
					break;
				default:
					_AlertPopup.Init( string.Empty, TextManager.GetText( error.ToString() ), TextManager.GetText( "txtCommonYes" ), OnFailedToInputNickname );
					break;
			}
		}
	}

	private void	OnFailedToInputNickname()
	{
		Debug.Log("OnFailedToInputNickname() called");
		
		LoadNicknamePopup();
	}

	private void	OnFailedToInputNicknameSoQuit()
	{
		Debug.Log("OnFailedToInputNicknameSoQuit() called");
		
		Application.Quit();
	}
	
	/// <summary>
	/// Skipping the popup continues to GameConfigProcess; confirming sends the recommended
	/// nickname.
	/// </summary>
	private void	LoadRecommendedFriendPopup()
	{
		GameObject obj = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.RECOMMENDED_FRIEND_POPUP );
		obj.GetComponent<RecommendedFriendPopup>().Init( SendPacketC2G_RequestRecommendFriend, GameConfigProcess );
	}
	
	private void	SendPacketC2G_RequestRecommendFriend()
	{
		C2G_RequestRecommendFriend	packet		= new C2G_RequestRecommendFriend();
		
		packet.friend_nickname = GlobalVar.inputRecommendedNickname;

		Network.Instance.SendPacket( packet );
	}
	
	private void	G2C_RequestRecommendFriendAckHandler( G2C_RequestRecommendFriendAck packet )
	{
		Debug.Log("G2C_RequestRecommendFriendAckHandler() called");
		
		if( ( int )packet.result_code == 0 )
		{
			GameConfigProcess();
		}
		else
		{
			Debug.LogError("packet.result_code = " + packet.result_code);
			GameObject obj = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.AlERTPOPUP );
			
			AlertPopup	_AlertPopup	= obj.GetComponent<AlertPopup>();
			// A failed recommendation shows the raw result code and reopens the recommendation
			// popup on confirm.
			_AlertPopup.Init( string.Empty, packet.result_code.ToString(), TextManager.GetText( "txtCommonYes" ), LoadRecommendedFriendPopup );
		}
	}
	
	/// <summary>
	/// With Stove on a phone, the character is registered with StoveManager and the config request
	/// waits for that chain; otherwise the config request goes out at once.
	/// </summary>
	private void	GameConfigProcess()
	{
		Debug.LogWarning("GameConfig Process");

		if(GlobalVar.isAndroidOrIPhonePlatform)
		{
			if( SelectServer.inst.__useStove == true )
			{
				// OnSetCharacterFailed makes this same call again, so the chain only moves on
				// through OnSetCharacterFinished.
				StoveManager.inst.SetCharacter( ReceivedData.inst.myData.nickname_no, OnSetCharacterFinished, OnSetCharacterFailed );
			}
			else if( SelectServer.inst.__useStove == false )
			{
				SendGameConfigPacket();
			}
		}
		else
		{
			SendGameConfigPacket();
		}
	}
	
	/// <summary>
	/// Sets progress to 0.9 and sends the config request; the reply arrives in
	/// G2C_RequestGameConfigAckHandler.
	/// </summary>
	private void	SendGameConfigPacket()
	{
		SetProgress( 0.9f, TextManager.GetText( "txtDownloadStatus_GameDataReceiving" ) );
		
		Debug.Log("GlobalVar.inputNickname = " + GlobalVar.inputNickname);
		Debug.Log("ReceivedData.inst.NickName = " + ReceivedData.inst.NickName);
		Debug.Log("ReceivedData.inst.myData.nickname = " + ReceivedData.inst.myData.nickname);
		Debug.Log("StoveManager.inst.getNickName() = " + StoveManager.inst.getNickName());
		
		C2G_RequestGameConfig _C2G_RequestGameConfig	= new C2G_RequestGameConfig();

		// 0인 경우 모든 타입 다운로드 받게 한다.
		_C2G_RequestGameConfig.music_version		= 0;
		_C2G_RequestGameConfig.theme_version		= 0;
		_C2G_RequestGameConfig.struct_version		= 0;
		_C2G_RequestGameConfig.visitor_version		= 0;
		
		Network.Instance.SendPacket( _C2G_RequestGameConfig );
	}

	// Stove
	private void	OnSetCharacterFinished()
	{
		Debug.Log( "OnSetCharacterFinished()" );
		
		if(GlobalVar.isAndroidOrIPhonePlatform)
		{
			if( SelectServer.inst.__useStove == true )
			{
				StoveManager.inst.QuickButton( false, OnQuickButtonFinished, OnQuickButtonFailed );
			}
			else if( SelectServer.inst.__useStove == false )
			{
				OnQuickButtonFinished();
			}
		}
		else
		{
			OnQuickButtonFinished();
		}
	}
	
	// Stove
	private void	OnQuickButtonFinished()
	{
		// Only iPhone fetches the market item list before the config request; Android and every
		// other platform send it right away.
		Debug.Log( "OnQuickButtonFinished()" );
		
		if( GlobalVar.isIPhonePlatform )
		{
			SetStoveData();
		}
		else if( GlobalVar.isAndroidPlatform )
		{
			SendGameConfigPacket();
		}
		else
		{
			SendGameConfigPacket();
		}
	}

	/// <summary>
	/// Only acts on iPhone; on the Stove path a failed item-list fetch calls this method again.
	/// </summary>
	private void	SetStoveData()	// Stove
	{
		Debug.LogWarning( "SetStoveData() called" );
		
		if( GlobalVar.isIPhonePlatform )
		{
			if( SelectServer.inst.__useStove == true )
			{
				StoveManager.inst.GetMarketItemList( OnSuccessGetMarketItemList, OnFailedGetMarketItemList );
			}
			else if( SelectServer.inst.__useStove == false )
			{
				OnSuccessGetMarketItemList();
			}
		}
	}

	// 스토브 상점 가짜 처리..
	private void	SetFakeStoveData()	// Stove
	{
		ReceivedData.inst.stove.SetShopData( ReceivedData.inst.fakeStoveShopJSON );
	}

	private void	OnSuccessGetMarketItemList()
	{
		SendGameConfigPacket();
	}

	/// <summary>
	/// Retries by starting SetStoveData over.
	/// </summary>
	private void	OnFailedGetMarketItemList()
	{
		SetStoveData();
	}

	/// <summary>
	/// 스토브 퀵버튼 처리 실패.
	/// </summary>
	private void	OnQuickButtonFailed()
	{
		Debug.Log( "OnQuickButtonFailed()" );
		// Retries the quick-button call with the same arguments and callbacks.
		StoveManager.inst.QuickButton( false, OnQuickButtonFinished, OnQuickButtonFailed );
	}
	
	/// <summary>
	/// [stove] 캐릭터 생성 실패
	/// </summary>
	private void	OnSetCharacterFailed()
	{
		// Retries character registration with the same nickname number and callbacks.
		StoveManager.inst.SetCharacter( ReceivedData.inst.myData.nickname_no, OnSetCharacterFinished, OnSetCharacterFailed );
	}
	
	private void	G2C_RequestGameConfigAckHandler( G2C_RequestGameConfigAck packet )
	{
		Debug.LogWarning( "GameConfig Ack" );
		
		SetProgress( 1f, TextManager.GetText( "txtDownloadStatus_GameDataReceiving" ) );
		
		Debug.LogWarning("GameConfig Set Start");
		// The config must be stored before the next two lines, which read gameConfig.theme_data to
		// set up the item and background slot positions.
		ReceivedData.inst.gameConfig.SetGameConfig( packet );

		ReceivedData.inst.slotPositionInfo_item.setSlotOfAll( ReceivedData.inst.gameConfig.theme_data, e_SlotPositionType.Item );
		ReceivedData.inst.slotPositionInfo_bg.setSlotOfAll  ( ReceivedData.inst.gameConfig.theme_data, e_SlotPositionType.Bg   );

		Debug.LogWarning("GameConfig Set End");

		// For an old client version the player chooses between opening the update link (MoveUrl)
		// and continuing to the mail request.
		if( ReceivedData.inst.myData.is_OldVersion )
		{
			GameObject obj = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP );
			
			ConfirmPopup _ConfirmPopup = obj.GetComponent<ConfirmPopup>();
			_ConfirmPopup.Init( string.Empty, TextManager.GetText( "txtWantYouDownloadNewVersion" ), TextManager.GetText( "txtCommonYes" ), TextManager.GetText( "txtCommonNo" ),
			                   MoveUrl, SendPacketG2C_RequestGetMailData );
			_ConfirmPopup.SetCommentScale( new Vector3(0.8f, 1f, 1f) );
		}
		else
		{
			SendPacketG2C_RequestGetMailData();
		}
	}
	
	private void	SendPacketG2C_RequestGetMailData()
	{
		// Both values are zeroed so the bar jumps to 0 for the next phase instead of easing down.
		destValue			= 0f;
		progressValue		= 0f;
		
		SetProgress( 0f, TextManager.GetText( "txtDownloadStatus_ReceivingThemeData" ) );
		
		// Registered right before the request and removed in the reply handler, so one reply is
		// handled per request.
		NetworkHandler.Instance.Add_G2C_Handler<G2C_RequestGetMailDataAck>( G2C_RequestGetMailDataAckHandler );
		
		C2G_RequestGetMailData _C2G_RequestGetMailData	= new C2G_RequestGetMailData();
		
		Network.Instance.SendPacket( _C2G_RequestGetMailData );
	}
	
	private void	G2C_RequestGetMailDataAckHandler( G2C_RequestGetMailDataAck packet )
	{
		// Removed first so a later mail reply is not handled by this login flow.
		NetworkHandler.Instance.Remove_G2C_Handler<G2C_RequestGetMailDataAck>( G2C_RequestGetMailDataAckHandler );
		
		// Mail is stored only when present and not refused by the cooldown code; the flow
		// continues to the friend request either way.
		if( packet.mails_info != null && packet.result_code != eResultCode.STILL_GET_COOL_TIME )
		{
			ReceivedData.inst.myData.SetMyMailInfo( packet.mails_info, true );
		}
		
		SendPacketC2G_RequestGetFriendData();
	}
	
	private void	SendPacketC2G_RequestGetFriendData()
	{
		NetworkHandler.Instance.Add_G2C_Handler<G2C_RequestGetFriendDataAck>( G2C_RequestGetFriendDataAckHandler );
		
		C2G_RequestGetFriendData _C2G_RequestGetFriendData	= new C2G_RequestGetFriendData();
		
		Network.Instance.SendPacket( _C2G_RequestGetFriendData );
	}
	
	private void	G2C_RequestGetFriendDataAckHandler( G2C_RequestGetFriendDataAck packet )
	{
		// Same one-shot pattern as the mail handler.
		NetworkHandler.Instance.Remove_G2C_Handler<G2C_RequestGetFriendDataAck>( G2C_RequestGetFriendDataAckHandler );
		
		if( packet.friend_list != null && packet.result_code != eResultCode.STILL_GET_COOL_TIME )
		{
			Debug.Log(packet.friend_list.Count);

			// TapJoy
			Debug.LogWarning( "TapJoy : setFriends CALL" );
			NativeCall_TapJoy.Instance.setUserFriends( packet.friend_list.Count.ToString() );
			Debug.LogWarning( "TapJoy : setFriends END" );
		}
		else
		{
			UnityEngine.Debug.Log("G2C_RequestGetFriendDataAck is null");
		}
		
		GameInfo.Instance.HeartSendedInit();

		// friendStatus is replaced with a new instance on every reply and given friend_list, which
		// may be null when the else branch above ran.
		StoveManager.inst.friendStatus	= new StoveManager.FriendStatus();
		StoveManager.inst.friendStatus.setFriendInfo( packet.friend_list );

		StartConfigDownload();
	}

	/* -- 콜백 함수 ------------------------------------------------------------------------------- */
	private void	MoveUrl()
	{
		// After opening the update link the same question is shown again; here answering No
		// continues directly to StartConfigDownload rather than to the mail request.
		Application.OpenURL( ReceivedData.inst.myData.redirectURL );
		
		GameObject obj = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP );
		
		ConfirmPopup _ConfirmPopup = obj.GetComponent<ConfirmPopup>();
		_ConfirmPopup.Init( string.Empty, TextManager.GetText( "txtWantYouDownloadNewVersion" ), TextManager.GetText( "txtCommonYes" ), TextManager.GetText( "txtCommonNo" ),
		                   MoveUrl, StartConfigDownload );
		_ConfirmPopup.SetCommentScale( new Vector3(0.8f, 1f, 1f) );
	}

	private void	StartConfigDownload()
	{
		// From here until LoadFinish, network loss no longer triggers the error popup.
		_isDownloading	= true;
		
		GlobalVar.isLoginStep = false;

		AssetLoadManager.inst.StartConfigDownload(	new AssetLoadManager.DelegateDownloadFinishedHandler(	ConfigDownloadCallback ),
		                                          	new AssetLoadManager.DelegateDownloadProgressHandler(	SetProgress )
		                                         	);
	}

	private void	ConfigDownloadCallback()
	{
		// SetGameConfig reports through OnSetGameConfigCallback, which counts its calls.
		AssetLoadManager.inst.SetGameConfig(	new AssetLoadManager.delegateLoadHandler(	OnSetGameConfigCallback )	);
	}

	private void	OnSetGameConfigCallback()
	{
		this._setGameConfigCallbackCount++;

		Debug.LogWarning("_ConfigDownloadCallbackCount: " + this._setGameConfigCallbackCount);

		// Example: the first two calls only increment the counter to 1 and 2; the third resets it
		// to 0 and starts the asset download.
		if(this._setGameConfigCallbackCount == 3)
		{
			this._setGameConfigCallbackCount = 0;
			
			StartAssetDownload();
		}
	}

	private void	StartAssetDownload()
	{
		// SetProgress is reused as the progress delegate, so download progress also drives the bar
		// and loading text.
		AssetLoadManager.inst.StartDownload(	new AssetLoadManager.DelegateDownloadFinishedHandler(	LoadFinish ),
		                                      	new AssetLoadManager.DelegateDownloadProgressHandler(	SetProgress )
		                                     	);
	}

	private void	SetProgress( float __progress, string __loadingText )
	{
		// destValue is updated even when loadingText is not assigned, so the bar still moves.
		destValue = __progress;

		if( this.loadingText == null )
		{
			return;
		}
		loadingText.text = __loadingText;
	}

	// 다운로드 모두 완료..
	private void	LoadFinish()
	{
		// Picks downloaded or local text data by TextManager's flag, passing the saved language
		// when one is set.
		_isDownloading	= false;
				
		if(TextManager.Instance.enableToUseLocalXML == false)
		{
			if(string.IsNullOrEmpty(GameInfo.Instance.language) == true)
			{
				TextManager.Instance.InitFromDownloaded();
			}
			else
			{
				TextManager.Instance.InitFromDownloaded( TextManager.Instance.StringToLanguage( GameInfo.Instance.language ) );
			}
		}
		else if(TextManager.Instance.enableToUseLocalXML == true)
		{
			if(string.IsNullOrEmpty(GameInfo.Instance.language) == true)
			{
				TextManager.Instance.InitFromLocal();
			}
			else
			{
				TextManager.Instance.InitFromLocal( TextManager.Instance.StringToLanguage( GameInfo.Instance.language ) );
			}
		}
		
		// 기기 시간 기록
		if(ReceivedData.inst.myData.bCreateNew == true)
		{
			// A newly created account always rewrites the stored creation time; the check below
			// only fills it when nothing was stored yet.
			GameInfo.Instance.dtCreateNew	= ReceivedData.inst.myData.getCurrentTime().ToString();
			GameInfo.Save(null);
		}

		if(string.IsNullOrEmpty(GameInfo.Instance.dtCreateNew) == true)
		{
			GameInfo.Instance.dtCreateNew	= ReceivedData.inst.myData.getCurrentTime().ToString();
			GameInfo.Save(null);
		}
		
		Debug.LogWarning("Download:End");
		
		// After this DisconnectedCallback ignores all disconnects for this object.
		_isLoginFinished = true;
		
		// Hides the loading screen, shows the start button, then initialises theme, notices, ad
		// counts and purchase checks.
		LoadingSet.SetActive( false );
		
		stage.ShowStartButton();
		
		SetGameInfo();
		
		// 공지처리를 사용합니다.
		GameInfo.Instance.NoticeInit();
		noticeManager.Init();
				
		VungleManager.inst.Init();
		VungleManager.inst.ResetTodayAdCount();

		// iap 검증..
		NativeCall_Billing.Instance.checkPurchase();
        NativeCall_Stove.Instance.setPartyTrackEvent();
	}
	
	/// <summary>
	/// 게임 설정 셋팅 된거..
	/// </summary>
	private void	SetGameInfo()
	{

		// Applies the saved theme index from GameInfo to DataManager.
		DataManager.inst.SetThemeIdxFromIdx(GameInfo.Instance.themeIdx);
	}
	/// <summary>
	/// Handles disconnects only before login finishes. SUCCESS is ignored, VERSION_NOT_MATCHED asks
	/// about updating, and any other code raises the network error popup only when not downloading
	/// and both server connections exist and are closed.
	/// </summary>
	public void DisconnectedCallback( eResultCode resultCode, string errorMsg )
	{
		if( _isLoginFinished == true )
		{
			return;
		}

		Debug.LogWarning( "OnDisconnected. resultCode: " + resultCode + "\nerrorMsg: " + errorMsg );
		
		if( resultCode == eResultCode.SUCCESS )
		{
			return;
		}
		
		switch( resultCode )
		{
			case eResultCode.VERSION_NOT_MATCHED:
			{
				Debug.Log( "111" );
				// Saved so Retry_111 can replay this same call and Accept_111 can use the message.
				_lastResultCode	= resultCode;
				_lastErrorMsg = errorMsg;

				GameObject	obj	= MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP );
				var _ConfirmPopup = obj.GetComponent<ConfirmPopup>();
				_ConfirmPopup.Init( string.Empty, TextManager.GetText( "txtRequireDownloadNewVersion" ), TextManager.GetText( "txtCommonYes" ), TextManager.GetText(  "txtCommonNo" ), Accept_111, Retry_111  );
				_ConfirmPopup.SetCommentScale( new Vector3(0.8f, 1f, 1f) );
				break;
			}
			default:
			{
				if( _isDownloading == false &&
				    Network.Instance.GameServer != null && Network.Instance.GameServer.Connected == false &&
				    Network.Instance.LoginServer != null && Network.Instance.LoginServer.Connected == false )
				{
					Debug.LogError("ERROR");

					// Setting this freezes Update, matching the popup raised here.
					_isNetworkError = true;

					SelectServer.inst.ShowNetworkErrorPopup();
				}
				else
				{
					Debug.LogWarning( "already login finished. why try again??" );
				}
				break;
			}
		}
	}

	eResultCode _lastResultCode;
	string _lastErrorMsg = string.Empty;

	/// <summary>
	/// The error message itself is opened as a URL.
	/// </summary>
	void Accept_111()
	{
		Application.OpenURL( _lastErrorMsg ) ;
	}

	/// <summary>
	/// Calls DisconnectedCallback again with the saved code, which shows the same popup once more
	/// while login is unfinished.
	/// </summary>
	void Retry_111()
	{
		DisconnectedCallback( _lastResultCode, _lastErrorMsg );
	}
	
	/// <summary>
	/// Shows the stage start button.
	/// </summary>
	void		OnCompleteFaceBookLog_IN_OUT()
	{
		stage.ShowStartButton();
	}
}
