/*
 * Shows a one-line banner that describes a gacha result, with an extra button when the result can
 * be changed. SetLineBanner reactivates the banner, picks one of three random text variants,
 * positions the text and fills it; in tutorial mode a duplicate result is shown as a new item
 * instead. For the change case it shows the button and, after the line bar animation's length,
 * plays the button background animation unless a later call has cleared the flag. Button clicks go
 * to the handler given to SetHandler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GachaLineBanner : MonoBehaviour {
	public GameObject go;

	private DelegateButtonClickHandler _delegateButtonClickHandler;

	public Text txtGacha_LineBanner_Body;

	public Animation aniLineBar;
	public Animation aniBtnBG;
	public tk2dButton btn;

	private bool _isChangeButtonActive;

	public void SetLineBanner(E_GachaResultType type) {
		if(ReceivedData.inst.isTutorialMode && type == E_GachaResultType.Same) {
			SetLineBanner(E_GachaResultType.Newest);
			return;
		}

		// Turning go off and then on reactivates it on every call, even when it is already active.
		go.SetActive(false);
		go.SetActive(true);

		// The integer overload excludes the upper bound, so rand is 1, 2 or 3 and is appended to
		// each text key.
		int rand = Random.Range(1, 4);
		string txtkey = string.Empty;

		// Cleared here so that a wait still pending from an earlier CanChange call does nothing
		// once another result is shown.
		_isChangeButtonActive = false;

		aniBtnBG.Stop();
		btn.gameObject.SetActive(false);

		switch(type) {
		// None returns after the button is hidden, leaving the text and its position unchanged.
		case E_GachaResultType.None:
			return;
		case E_GachaResultType.Newest:
			txtkey = "txtGachaResultIsNewItem_Step2_Type" + rand;
			this.txtGacha_LineBanner_Body.alignment = TextAnchor.MiddleCenter;
			this.txtGacha_LineBanner_Body.gameObject.transform.parent.position = new Vector3(0, this.txtGacha_LineBanner_Body.gameObject.transform.parent.position.y, this.txtGacha_LineBanner_Body.gameObject.transform.parent.position.z);
			this.txtGacha_LineBanner_Body.text = TextManager.GetText(txtkey);
			break;
		case E_GachaResultType.CanChange:
			txtkey = "txtGachaResultCanChange_Step2_Type" + rand;
			this.txtGacha_LineBanner_Body.alignment = TextAnchor.MiddleCenter;
			Debug.Log("old: " + txtGacha_LineBanner_Body.transform.position);
			this.txtGacha_LineBanner_Body.gameObject.transform.parent.position = new Vector3(-100, this.txtGacha_LineBanner_Body.gameObject.transform.parent.position.y, this.txtGacha_LineBanner_Body.gameObject.transform.parent.position.z);
			Debug.Log("new: " + txtGacha_LineBanner_Body.transform.position);
			btn.gameObject.SetActive(true);
			_isChangeButtonActive = true;

			StartCoroutine(WaitAndBlingBling());

			this.txtGacha_LineBanner_Body.text = TextManager.GetText(txtkey);
			break;
		case E_GachaResultType.Same:
			ThemeData theme = ReceivedData.inst.gameConfig.getTheme();
			// Half of the theme's gacha price, truncated: a price of 15 gives 7.
			int gem = (int)(theme.gacha_value * 0.5f);

			string gemText = theme.gacha_type == eGameMoneyType.GOLD ? "txtColorGold" : "txtColorRuby";

			txtkey = "txtGachaResultIsExistItem_Step2_Type" + rand;
			this.txtGacha_LineBanner_Body.alignment = TextAnchor.MiddleCenter;
			this.txtGacha_LineBanner_Body.gameObject.transform.parent.position = new Vector3(0, this.txtGacha_LineBanner_Body.gameObject.transform.parent.position.y, this.txtGacha_LineBanner_Body.gameObject.transform.parent.position.z);
			this.txtGacha_LineBanner_Body.text = string.Format(TextManager.GetText(txtkey), RetroUtil.inst.numberTransform.GetCommaNumber__ToString(gem) + " " + TextManager.GetText(gemText));
			break;
		}

		// Set after the switch for every shown type, so the text's own offset inside its parent is
		// reset.
		this.txtGacha_LineBanner_Body.transform.localPosition = new Vector3(0,0,-15);
	}

	public void SetHandler(DelegateButtonClickHandler handler) {
		_delegateButtonClickHandler = handler;
	}

	public delegate void DelegateButtonClickHandler();

	private void ClickedLineBannerButton() {
		if(_delegateButtonClickHandler != null) {
			_delegateButtonClickHandler();
		} else {
			Debug.LogWarning("Handler is null.");
		}
	}

	private IEnumerator WaitAndBlingBling() {
		yield return new WaitForSeconds(aniLineBar.clip.length);
		BlingBling();
	}

	private void BlingBling() {
		// Checked again because the flag may have changed during the wait.
		if(!_isChangeButtonActive) return;
		aniBtnBG.Play();
	}


}
