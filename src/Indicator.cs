/*
 * Shows a loading indicator that times out after 30 seconds. Each View hides any indicator still
 * showing, creates a new switch with the next id and starts a timer coroutine bound to that
 * switch. Hide clears the current switch's isShow flag. If the timer ends while its switch is
 * still showing, the indicator is hidden, alert and confirm popups are removed, and a timeout
 * alert opens. That alert uses the given handler or, without one, a return to the first scene.
 */
using UnityEngine;
using System.Collections;

public class Indicator : MonoBehaviour {
	public GameObject back;
	public tk2dSprite outterBackground;
	public tk2dSpriteAnimator spriteAnimator;
	public tk2dSprite sprite;
	private static Indicator _inst;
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
	public static Indicator inst {
		get {
			if (_inst == null) {
				_inst = FindObjectOfType<Indicator>();
				if (_inst != null) {
					return _inst;
				} else {
					Debug.LogError("dont found Indicator");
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

		if (isShowImage) {
			spriteAnimator.gameObject.SetActive(true);
			outterBackground.gameObject.SetActive(true);
			sprite.color = Color.white;
			spriteAnimator.Play();
		} else {
			spriteAnimator.gameObject.SetActive(false);
			outterBackground.gameObject.SetActive(false);
			sprite.color = Color.clear;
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

	/// <summary>
	/// Each coroutine checks the switch it was started with, so a timer from an earlier View finds
	/// that switch hidden and only logs success.
	/// </summary>
	private IEnumerator SleepAndWakeUp(IndicatorSwitch __indicatorSwitch) {
		yield return new WaitForSeconds(30f);

		if (__indicatorSwitch.isShow == true) {
			Debug.LogError("receive failed. id: " + __indicatorSwitch.idx);
			Hide();
			MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
			MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);

			GameObject goAlertPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
			if (__indicatorSwitch.onTimeOutHandler != null){
				goAlertPopup.GetComponent<AlertPopup>().Init(string.Empty, TextManager.GetText("txtNetworkTimeOut"), string.Empty, __indicatorSwitch.onTimeOutHandler);
			}
			else {
				goAlertPopup.GetComponent<AlertPopup>().Init(string.Empty, TextManager.GetText("txtNetworkTimeOut"), string.Empty, MoveFirstScene);
			}
		} else {
			Debug.Log("packet success: " + __indicatorSwitch.idx);
		}
	}

	private void MoveFirstScene() {
		// Does nothing when SelectServer.inst is null.
		if (SelectServer.inst != null) {
			SelectServer.inst.MoveFirstScene();
		}
	}
}
