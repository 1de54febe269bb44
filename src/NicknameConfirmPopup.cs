/*
 * Asks the player to confirm an entered nickname. Init stores an OK callback and an optional
 * cancel callback. Start shows the global input nickname in a localized template. OK runs its
 * callback and clears the cancel one before closing, so the cancel callback runs from OnDisable
 * only when the popup closes some other way.
 */
using UnityEngine;
using UnityEngine.UI;

public class NicknameConfirmPopup : MonoBehaviour
{
	public delegate void delegateOnOkButton();

	public Text nicknameText;

	private delegateOnOkButton OnOkButtonHandler = null;
	private delegateOnOkButton OnCancelButtonHandler = null;
	
	void OnEnable () 
	{
	}
	
	void OnDisable()
	{
		// Runs at most once per stored handler, and only in that case resets the global input
		// nickname to empty.
		if (OnCancelButtonHandler != null)
		{
			OnCancelButtonHandler();
			
			OnCancelButtonHandler = null;

			GlobalVar.inputNickname = string.Empty;
		}
	}
	
	public void Init(delegateOnOkButton okFunction, delegateOnOkButton cancelFunction = null)
	{
		OnOkButtonHandler = okFunction;
		// A null cancelFunction keeps any handler stored earlier instead of clearing it.
		if (cancelFunction != null)
			OnCancelButtonHandler = cancelFunction;
	}

	// Use this for initialization
	void Start () {
		string nicknameString = TextManager.GetText("txtNicknameConfirmPopupNickname");
		nicknameString = string.Format(nicknameString, GlobalVar.inputNickname);

		nicknameText.text = nicknameString;
	}

	private void OnClickOK()
	{
		if (OnOkButtonHandler != null)
			OnOkButtonHandler();

		OnCancelButtonHandler = null;

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.NICKNAME_CONFIRM_POPUP);
	}

	private void OnClickCancel()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.NICKNAME_CONFIRM_POPUP);
	}
}
