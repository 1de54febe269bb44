/*
 * Shows and changes the push notification setting as an On/Off pair of buttons. Init greys out
 * both and, when StoveManager is in use, asks it for the current state with the two success
 * handlers as callbacks. A click shows the indicator and asks StoveManager to set the state;
 * success hides the indicator, recolours the buttons and turns the quick button off on mobile. A
 * failed request asks for push to be turned off, and both outcomes of that retry show an alert and
 * the Off state.
 */
using UnityEngine;
using UnityEngine.UI;


public class SettingPush : MonoBehaviour
{
	public tk2dSprite btnOn;
	public tk2dSprite btnOff;
	public Text txtOn;
	public Text txtOff;


	public void Init()
	{
		// default setting
		btnOn.GetComponent<tk2dSprite> ().color = Color.gray;
		// Both sides stay grey when StoveManager is not used, since nothing below changes them.
		txtOn.color = Color.gray;
		btnOff.GetComponent<tk2dSprite> ().color = Color.gray;
		txtOff.color = Color.gray;

		// stove setting
		if (SelectServer.inst.__useStove) {
			StoveManager.inst.getPushState (PushOnAck, PushOffAck);
		}
	}

	private void SetButtonState(bool isOn)
	{
		// The selected side gets a grey button with yellow text and the other side white, e.g. On
		// selected: On grey and yellow, Off white.
		if (isOn) {
			btnOn.GetComponent<tk2dSprite> ().color = Color.gray;
			txtOn.color = Color.yellow;
			btnOff.GetComponent<tk2dSprite> ().color = Color.white;
			txtOff.color = Color.white;
		} else {
			btnOn.GetComponent<tk2dSprite> ().color = Color.white;
			txtOn.color = Color.white;
			btnOff.GetComponent<tk2dSprite> ().color = Color.gray;
			txtOff.color = Color.yellow;
		}
	}

	private void OnClickedOn()
	{
		if (SelectServer.inst.__useStove) {
			Indicator.inst.View (null, true);
			StoveManager.inst.setPushState (true, PushOnAck, PushFailed);
		}
	}

	private void OnClickedOff()
	{
		if (SelectServer.inst.__useStove) {
			Indicator.inst.View (null, true);
			StoveManager.inst.setPushState (false, PushOffAck, PushFailed);
		}
	}

	private void PushOnAck() // On Push정상 
	{
		Indicator.inst.Hide ();
		SetButtonState (true);

		//원터치 시작 
		if (GlobalVar.isAndroidOrIPhonePlatform  &&  SelectServer.inst.__useStove) {
			StoveManager.inst.QuickButton (false, null);
		} 
		//원터치 끝
	}

	private void PushOffAck() // Off Push정상 
	{
		Indicator.inst.Hide ();
		SetButtonState (false);

		//원터치 시작
		if (GlobalVar.isAndroidOrIPhonePlatform  &&  SelectServer.inst.__useStove) {
			StoveManager.inst.QuickButton (false, null);
		}
		//원터치 끝 
	}

	private void PushFailed()
	{
		if (SelectServer.inst.__useStove) {
			// Both the success and failure callbacks are FailAndPushOff, so the toggle ends in Off
			// with an alert whatever the outcome.
			StoveManager.inst.setPushState (false, FailAndPushOff, FailAndPushOff);
		}
	}

	private void FailAndPushOff()
	{
		MainSystemManager.CreateAlertFromTextManager ("STOVE_ERROR_38001");
		SetButtonState (false);
		Indicator.inst.Hide ();
	}
}
