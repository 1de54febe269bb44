/*
 * Drives the settings popup. Start calls Init, which shows or hides the GM object from the server
 * mode, fills the version, user number and nickname texts, hands the mute callbacks to the coin
 * effect, sets the member and achievement buttons, initialises the push toggle and records the BGM
 * volume. Logout and unregister open confirmation popups; while one is open the volume gauges are
 * locked, and only a cancel unlocks them. Confirming shows the indicator and either calls
 * StoveManager or returns to the first scene. On disable it runs the close callback, turns the
 * quick button back on for mobile builds using StoveManager, and runs ReceivedData's static
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;


public class SettingPopup : MonoBehaviour
{
	public delegate void delegateOnCloseButton();


	public SettingPush settingPush;													// Push On/Off 초기화 하는 스크립트
	public GameObject objAdminCheat;												// GM 기능 (운영자용) 버튼 오브젝트
	public VolumeControlManager volumeControlManager;								// 컨트롤러 핸들러 보유
	public GameObject goFacebookLog__OUT;
	public Text txtVersion_BODY;													// version 표기
	public Text txtUserID_BODY;														// user id 표기
	public Text txtNickName_BODY;													// nickname 표기
	/// <summary>
	/// Set only by InitDelegate, which ignores null; unlike the leaderboard's handler, it is not
	/// cleared after the call, so it runs on every disable.
	/// </summary>
	private delegateOnCloseButton OnCloseButtonHandler;
	public SettingCoinEffect coinEffect;
	/// <summary>
	/// BGM volume taken before muting; BGM_Mute_END restores this value.
	/// </summary>
	private float prevBGM_VOLUME;

	public GameObject obj_MemberConversion = null;	
	public GameObject obj_Unregister = null;
	public GameObject obj_achievements_ios = null;
	public GameObject obj_achievements_aos = null;


	void OnEnable()
	{

	}

	void OnDisable()
	{
		if(OnCloseButtonHandler != null) OnCloseButtonHandler();
		// Turns the quick button back on when the popup closes; the push acknowledgements in
		// SettingPush turn it off.
		if(GlobalVar.isAndroidOrIPhonePlatform  &&  SelectServer.inst.__useStove)	StoveManager.inst.QuickButton(true, null);

		if (ReceivedData.inst != null && ReceivedData.inst.staticVoidHandler != null) {
			ReceivedData.inst.staticVoidHandler ();
		}
	}

	void Start()
	{
		Init();
	}

	public void InitDelegate(delegateOnCloseButton function)
	{
		if(function != null)
			OnCloseButtonHandler = function;
	}

	private void Init()
	{
		// The GM object is shown when ReceivedData or its config is missing, or when serverMode
		// still has the enum's default value; any other mode hides it.
		if (ReceivedData.inst != null && ReceivedData.inst.gameConfig != null &&
			ReceivedData.inst.gameConfig.serverMode != default(eServerMode)) {
			objAdminCheat.SetActive(false);
		}
		else {
			objAdminCheat.SetActive(true);
		}

		txtVersion_BODY.text = NativeCall_System.Instance.getVersion();
		txtUserID_BODY.text = StoveManager.inst.getNicknameNo().ToString();
		txtNickName_BODY.text = StoveManager.inst.getCharacterName();
		// Gives the coin effect two callbacks: BGM_Mute_START, which mutes the common volume, and
		// BGM_Mute_END, which restores it.
		coinEffect.InitClips(BGM_Mute_START, BGM_Mute_END);
	
		//button state
		SetMemberButtonState ();
		SetAchievementsButtonState ();

		settingPush.Init();

		// The first controller in the array is treated as the BGM slider, here and in
		// BGM_Mute_START.
		prevBGM_VOLUME = volumeControlManager.volumeControlers [0].getProgressValue ();
	}


	private void BGM_Mute_START()
	{
		// Re-read at every mute so the latest slider position is restored, e.g. slider at 0.6,
		// mute sets 0, end sets 0.6 again.
		prevBGM_VOLUME = volumeControlManager.volumeControlers[0].getProgressValue();

		AudioSystem.inst.SetVolume_COMMON(0f);
	}

	private void BGM_Mute_END()
	{
		AudioSystem.inst.SetVolume_COMMON(prevBGM_VOLUME);
	}





	//버튼 표시 - 게스트/회원 구분
	void SetMemberButtonState()
	{
		bool isMember = false;
		StoveManager.UserStatus.StoveLoginInfo userStatus = null;
		if (StoveManager.inst.getUserStatus != null && StoveManager.inst.getUserStatus.login_info != null) {
			userStatus = StoveManager.inst.getUserStatus.login_info;
		}
		// A missing user status or login info counts as a guest, as does an account_type of 0; any
		// other account_type counts as a member.
		if (userStatus != null && userStatus.account_type != 0) {
			isMember = true;
		}

		// Exactly one of the two buttons is active: members get unregister, guests get member
		// conversion.
		if (isMember) {
			obj_MemberConversion.SetActive (false);
			obj_Unregister.SetActive (true);
		} else {
			obj_MemberConversion.SetActive (true);
			obj_Unregister.SetActive (false);
		}
	}

	//GameCenter 업적 버튼(iOS만 표시함)
	void SetAchievementsButtonState(){
		// Buttons are only switched on here, so on Android the iOS button keeps whatever state the
		// prefab gave it, and the reverse on iOS.
		if (GlobalVar.isAndroidPlatform) {
			obj_achievements_aos.SetActive (true);
		} else if (GlobalVar.isIPhonePlatform) {
			obj_achievements_ios.SetActive (true);
		} else {
			Debug.LogWarning ("Achievements all show, PC Mode only.");
			obj_achievements_aos.SetActive (true);
			obj_achievements_ios.SetActive (true);
		}
	}



	private void OnBack()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.SETTING_POPUP);

	}


	private void OnHelpDesk()
	{
		Debug.Log ("OnHelpDesk");
		if (GlobalVar.isAndroidOrIPhonePlatform  &&  SelectServer.inst.__useStove) {
			StoveManager.inst.launchUI (NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_INQUIRY, null);
		}
	}




	private void OnClickLogOutButton()	// stove로그아웃 버튼 눌러졌을때
	{
		Debug.Log("OnFacebookLogOutButton");
		// Locks every slider so drags behind the confirmation popup do not change volumes; only
		// OnCancelLogout unlocks them.
		volumeControlManager.ControllerGuageLock(true);
		// Removes any open plain confirm popup before the extended one is loaded.
		MainSystemManager.RemovePrefab (MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
		LoadLogoutPopup ();
	}
	private void LoadLogoutPopup()
	{
		GameObject obj = MainSystemManager.LoadPrefab (MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP_EX);
		// Empty title, the logout question, yes and no labels, then the confirm and cancel
		// callbacks in that order.
		obj.GetComponent<ConfirmPopup> ().Init (string.Empty, 
			TextManager.GetText ("txtStoveLogoutQuestion"), 
			TextManager.GetText ("txtCommonYes"),
			TextManager.GetText ("txtCommonNo"),
			StoveLogOutProcess,
			OnCancelLogout);
	}
	private void OnCancelLogout()
	{
		Debug.Log ("OnCancelLogout() called");
		volumeControlManager.ControllerGuageLock (false);
	}
	private void StoveLogOutProcess()
	{
		Debug.Log ("StoveLogOutProcess() called");
		// The indicator is shown here and is not hidden by this class.
		Indicator.inst.View (null, true);
		if (GlobalVar.isAndroidOrIPhonePlatform) {
			if (SelectServer.inst.__useStove) {
				StoveManager.inst.Logout (null, null);
			} else if (!SelectServer.inst.__useStove) {
				SelectServer.inst.MoveFirstScene ();
			}
		} else {
			SelectServer.inst.MoveFirstScene ();
		}
	}


	private void OnClickUnregister()	// 탈퇴하기 버튼 눌러졌을때
	{
		Debug.Log("OnClickUnregister() called");
		volumeControlManager.ControllerGuageLock(true);
		LoadUnregisterPopup();
	}
	private void LoadUnregisterPopup()
	{
		Debug.Log ("LoadUnregisterPopup() called");
		GameObject tempObj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.UNREGISTER_POPUP);
		// DoUnregister runs on confirm and OnCancelUnregister on cancel, which unlocks the sliders
		// again.
		tempObj.GetComponent<UnregisterPopup>().Init(DoUnregister, OnCancelUnregister);
	}
	private void DoUnregister()
	{
		Debug.Log ("DoUnregister() called");
		Indicator.inst.View (null, true);
		// Same branching as StoveLogOutProcess: StoveManager is called only on a mobile build that
		// uses it; otherwise the app returns to the first scene.
		if (GlobalVar.isAndroidOrIPhonePlatform) {
			if (SelectServer.inst.__useStove) {
				StoveManager.inst.Unregister (null, null);
			} else if (!SelectServer.inst.__useStove) {
				SelectServer.inst.MoveFirstScene ();
			}
		} else {
			SelectServer.inst.MoveFirstScene ();
		}
	}
	private void OnCancelUnregister()
	{
		Debug.Log ("OnCancelUnregister() called");
		volumeControlManager.ControllerGuageLock (false);
	}


	private void OnMemberConversion()
	{
		Debug.Log ("OnMemberConversion() called");

		if (GlobalVar.isAndroidOrIPhonePlatform  &&  SelectServer.inst.__useStove) {
			StoveManager.inst.launchUI (NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_REGISTER, null);
		}
	}

	private void OnClickHelper()	// 헬프 버튼을 눌러졌을때
	{
		Debug.Log ("OnClickHelper() called");
		if (GlobalVar.isAndroidOrIPhonePlatform && SelectServer.inst.__useStove) {
			StoveManager.inst.launchUI (NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_FAQ, null);
		}
	}



	/// <summary>
	/// The iOS and Android achievement buttons both open the same native achievements screen.
	/// </summary>
	private void OnClickAchievements_ios(){
		NativeCall_GameCenter.Instance.ShowAchievementsUI ();
	}
	private void OnClickAchievements_aos(){
		NativeCall_GameCenter.Instance.ShowAchievementsUI ();
	}

	private void OnClickSelectLanguage()
	{
		Debug.Log ("OnClickSelectLanguage() called");

		GameObject obj = MainSystemManager.LoadPrefab (MainSystemManager.PREFAB_INDEX.LANGUAGE_POPUP);
		obj.GetComponent<LanguagePopup> ().Init (OnSelectLanguage);
	}



	void OnSelectLanguage()
	{
		Debug.Log ("OnSelectLanguage() called");

		// After a language is chosen, the current prefab is changed to the lobby.
		MainSystemManager.ChangePrefab (MainSystemManager.PREFAB_INDEX.LOBBY);
	}
}
