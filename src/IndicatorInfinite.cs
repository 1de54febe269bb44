/*
 * Shows a loading indicator that times out only when the device has no network. View replaces any
 * showing indicator with a new numbered switch and starts a five-second check; Hide clears the
 * switch's isShow flag. While the switch stays shown, each check either restarts itself or, with
 * no reachability, ends the wait. In that case it hides the indicator, removes alert and confirm
 * popups, and opens a timeout alert that returns to the first scene.
 */
using UnityEngine;
using System.Collections;

public class IndicatorInfinite : MonoBehaviour {
	public GameObject back;
	public tk2dSprite outterBackground;
	public tk2dSpriteAnimator spriteAnimator;
	private static IndicatorInfinite _inst;
	private int _idx = 0;
	private IndicatorSwitch curIndicatorSwitch;
	
	public class IndicatorSwitch {
		public int idx;
		public bool isShow;
		public AlertPopup.delegateOnOkButton onTimeOutHandler;
	}
	
	/// <summary>
	/// Found in the scene on first access and cached; when none exists it logs an error and returns
	/// null.
	/// </summary>
	public static IndicatorInfinite inst {
		get {
			if (_inst == null) {
				_inst = FindObjectOfType<IndicatorInfinite>();
				if (_inst != null) {
					return _inst;
				} else {
					Debug.LogError("dont found IndicatorInfinite");
					return null;
				}
			}
			return _inst;
		}
	}
	
	public bool getPlayState {
		get {
			if (curIndicatorSwitch == null) return false;
			if (curIndicatorSwitch.isShow == false) return false;
			return true;
		}
	}
	
	/// <summary>
	/// View indicator and indicator status is 'play'.
	/// </summary>
	/// <param name="onTimeOutHandler">On time out handler.</param>
	/// <param name="isShowImage">If set to <c>true</c> is show image.</param>
	public void View(AlertPopup.delegateOnOkButton onTimeOutHandler = null, bool isShowImage = true) {
		if (curIndicatorSwitch != null && curIndicatorSwitch.isShow == true) {
			Debug.LogWarning("prev indicator stopped. id: " + curIndicatorSwitch.idx);
			Hide();
		}
		
		// With isShowImage false the visuals keep their current state, and only the switch and the
		// checks start.
		if (isShowImage) {
			spriteAnimator.gameObject.SetActive(true);
			outterBackground.gameObject.SetActive(true);
			spriteAnimator.Play();
		} 
		
		IndicatorSwitch indSwitch = new IndicatorSwitch();
		indSwitch.idx = _idx++;
		indSwitch.isShow = true;
		indSwitch.onTimeOutHandler = onTimeOutHandler;
		curIndicatorSwitch = indSwitch;
		StartCoroutine(SleepAndWakeUp(curIndicatorSwitch));
	}
	
	public void Hide() {
		if (curIndicatorSwitch == null) {
			Debug.LogError("Switch is null");
			return;
		}
		curIndicatorSwitch.isShow = false;
		if (spriteAnimator.gameObject.activeInHierarchy == true) {
			spriteAnimator.Stop();
			spriteAnimator.gameObject.SetActive(false);
		}
		outterBackground.gameObject.SetActive(false);
	}
	
	private IEnumerator SleepAndWakeUp(IndicatorSwitch __indicatorSwitch) {
		yield return new WaitForSeconds(5f);
		
		// A hidden switch ends the chain of checks; a new View starts its own chain.
		if (__indicatorSwitch.isShow == true) {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Hide();
				MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
				MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
				
				GameObject goAlertPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
				goAlertPopup.GetComponent<AlertPopup>().Init(string.Empty, TextManager.GetText("txtNetworkTimeOut"), string.Empty, MoveFirstScene);
			}
			else {
				// While the network is reachable, the check repeats every five seconds with no
				// limit.
				StartCoroutine(SleepAndWakeUp(__indicatorSwitch));
			}
		} 
	}
	
	private void MoveFirstScene() {
		SelectServer.inst.MoveFirstScene();
	}
}
