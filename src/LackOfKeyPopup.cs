/*
 * Shows the popup for running out of keys. It closes itself as soon as it is enabled if the server
 * config reports review mode. Otherwise it refreshes a countdown text from the heart system on
 * every physics step. Both action buttons close it first, then open either the friends popup or
 * the key charge popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LackOfKeyPopup : MonoBehaviour
{
	public GameObject btnRequest;
	public tk2dButton btnFullCharge;
	public tk2dSlicedSprite imgFullCharge;
	public Text txtFullCharge;
	public tk2dSprite imgRubyInFullCharge;
	public AudioClip wavComingSoon;
	public Text txtTime;

	private void OnEnable()
	{
		// The null checks let the popup open normally when the received data or its game config is
		// not loaded yet.
		if(ReceivedData.inst != null && ReceivedData.inst.gameConfig != null &&
			ReceivedData.inst.gameConfig.serverMode == eServerMode.REVIEW)
		{
			// 심사/검수 기간
			// 팝업 닫기
			OnClickCloseButton();
			return;
		}
	}
	private void Start () {
		CheckButtonState();
	}

	private void CheckButtonState()
	{
		txtTime.text = HeartSystem.inst.RemindTime();
	}
	
	/// <summary>
	/// Because this is FixedUpdate, the countdown text follows the physics timestep rather than the
	/// frame rate.
	/// </summary>
	private void FixedUpdate()
	{
		CheckButtonState();
	}
	
	private void OnClickCloseButton()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.LACK_OF_KEY_POPUP);
	}
	
	private void OnClickRequest()
	{
		OnClickCloseButton();

		GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.FRIENDS_POPUP);
		obj.GetComponent<Friends>().Init();
	}

	private void OnClickFullCharge()
	{
		OnClickCloseButton();

		MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.KEY_CHARGE_POPUP);
	}
}
