/*
 * Runs the title screen: Start plays fireworks and a four-dancer disco, and the start and tutorial
 * buttons each lead to the lobby. isStart lets only the first of those two actions run, and both
 * destroy the disco controller before leaving.
 */
using UnityEngine;

public class Stage : MonoBehaviour {
	// 언어설정 버튼
	public GameObject languageButton;
	// 튜토리얼 버튼
	public GameObject tutorialButton;
	// 탭투스타트 버튼
	public GameObject tapToStartButton;
	// 로그인 마크
	public tk2dSlicedSprite imgFacebookMark;
	// 로그인 텍스트
	public UnityEngine.UI.Text txtFacebookLogin;
	// 폭죽 매니저
	public FireworkManager fireworkManager;
	// 디스코 컨트롤러
	public DiscoController discoController;
	// 언어 선택 후 다시 타이틀로 돌아올 때
	public UnityEngine.UI.Text selectLanguageText;

	bool isStart = false;
	
	void Start() {
		PlayFirework();
		PlayDance();
	}
	
	public void PlayFirework() {
		fireworkManager.OnInitialize();
		fireworkManager.OnPlay();
	}
	
	/// <summary>
	/// Dancers 0 and 1 get IsRight true and dancers 2 and 3 false, all with dance type 0 and fever
	/// off.
	/// </summary>
	public void PlayDance() {
		discoController.Play(true);
		for (int i = 0; i < 4; i++) {
			discoController.getGuy(i).Set__IsFever(false);
		}
		discoController.getGuy(0).Set__DanceType(0);
		discoController.getGuy(1).Set__DanceType(0);
		
		discoController.getGuy(0).Set__IsRight(true);
		discoController.getGuy(1).Set__IsRight(true);
		
		discoController.getGuy(2).Set__DanceType(0);
		discoController.getGuy(3).Set__DanceType(0);
		
		discoController.getGuy(2).Set__IsRight(false);
		discoController.getGuy(3).Set__IsRight(false);
	}

	public void HideStartButton() {
		tapToStartButton.SetActive(false);
	}

	public void ShowStartButton() {
		tapToStartButton.SetActive(true);
	}

	void ShowLockPopup() {
		GameObject targetObj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
		AlertPopup alertPopup = targetObj.GetComponent<AlertPopup>();
		// Sounds is passed as the popup's callback, and it quits the application.
		alertPopup.Init(string.Empty, "See you at launch day!", string.Empty, Sounds);
	}
	public void Sounds() {
		Application.Quit();
	}

	void OnTapToStartButton()
	{
		Debug.Log("OnGameStart() called");
		
		if (isStart)
			return;
		
		isStart = true;
		
		discoController.Destroy();

		// The lobby is entered through GoLobby, passed as the callback of the common UI load.
		AssetLoadManager.inst.LoadFromCommonUI(GoLobby);
	}

	private void GoLobby(){
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);
	}

	void OnTutorialStart() {
		Debug.Log("OnTutorialStart() called");
		if (isStart)
			return;
		isStart = true;

		// The tutorial path sets tutorial mode and changes prefab directly, without the common UI
		// load.
		ReceivedData.inst.isTutorialMode = true;

		discoController.Destroy();

		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);
	}
}
