/*
 * Takes an optional recommender's nickname and hands control back through one of two callbacks.
 * Update tints the start button white while the input label has text and gray while it is empty.
 * Start stores the label text in GlobalVar.inputRecommendedNickname, then runs the start callback.
 * Later runs its own callback. Either button closes the popup after its callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecommendedFriendPopup : MonoBehaviour {

	public delegate void delegateOnStartButton();
	private delegateOnStartButton OnStartButtonHandler;

	private delegateOnStartButton OnLaterButtonHandler;

	public tk2dSprite startButtonSprite;
    public Text startButtonText;

	public UITextInput uiTextInput;

    /// <summary>
    /// The button begins gray until Update sees text.
    /// </summary>
    void OnEnable(){
        startButtonSprite.color = Color.gray;
        startButtonText.color = Color.gray;
    }

    void OnDisable(){

    }

    /// <summary>
    /// Null arguments leave earlier handlers unchanged; a missing handler is skipped at click time.
    /// </summary>
    public void Init(delegateOnStartButton startFunction, delegateOnStartButton laterFunction){

        if(startFunction != null){
            OnStartButtonHandler = startFunction;
        }

		if(laterFunction != null){
            OnLaterButtonHandler = laterFunction;
        }
    }

	// Use this for initialization
	void Start () {
	}

	void Update () {

        if(uiTextInput != null){
            // Both selection states apply the same rule: gray for empty or null text, white
            // otherwise.
            if ( uiTextInput.isSelected == false ) {

                string str = uiTextInput.inputLabel.text;
                if(string.IsNullOrEmpty(str)){
                    startButtonSprite.color = Color.gray;
                    startButtonText.color = Color.gray;
                }else if(!string.IsNullOrEmpty(str)){
                    startButtonSprite.color = Color.white;
                    startButtonText.color = Color.white;
                }
                
            } else if ( uiTextInput.isSelected == true ) {

                string str = uiTextInput.inputLabel.text;
                if(string.IsNullOrEmpty(str)){
                    startButtonSprite.color = Color.gray;
                    startButtonText.color = Color.gray;
                }else if(!string.IsNullOrEmpty(str)){
                    startButtonSprite.color = Color.white;
                    startButtonText.color = Color.white;
                }
                
            }
        }
	}

	void OnClickStartButton(){

		Debug.Log("OnClickStartButton() called");

		// The text is stored as typed, with no format or word-list check, and the callback runs
		// before the popup is removed.
		GlobalVar.inputRecommendedNickname = uiTextInput.inputLabel.text;
		Debug.Log("GlobalVar.inputRecommendedNickname = " + GlobalVar.inputRecommendedNickname);

		if (OnStartButtonHandler != null) {
            OnStartButtonHandler();
        }

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.RECOMMENDED_FRIEND_POPUP);
	}

	void OnClickLaterButton(){

		Debug.Log("OnClickLaterButton() called");

		if (OnLaterButtonHandler != null) {
            OnLaterButtonHandler();
        }

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.RECOMMENDED_FRIEND_POPUP);
	}
}
