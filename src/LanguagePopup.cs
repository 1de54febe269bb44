using UnityEngine;

/// <summary>
/// language popup 스크립트 입니다.
/// </summary>
public class LanguagePopup : MonoBehaviour {
	
	/// <summary>
	/// Language picker. Each button initializes text in that language, saves the choice and closes
	/// the popup.
	/// </summary>
	public delegate void delegateOnOkButton();
	private delegateOnOkButton OnOkButtonHandler;

    /// <summary>
    /// language popup init 스크립트 입니다.
    /// </summary>
    public void Init(delegateOnOkButton function){

		if(function != null){
            OnOkButtonHandler = function;
        }
    }

    /// <summary>
    /// start method 입니다.
    /// </summary>
	void Start () {
		
	}

    /// <summary>
    /// Process on click 입니다.
    /// </summary>
	void ProcessOnClick(eLANGUAGE _language) {

		// The manager's flag decides whether text comes from the local XML or from the downloaded
		// copy.
		if(TextManager.Instance.enableToUseLocalXML) {
			TextManager.Instance.InitFromLocal(_language);
		} else if(!TextManager.Instance.enableToUseLocalXML){
			TextManager.Instance.InitFromDownloaded(_language);
		}

		// The saved value is read back from the manager after init, not taken from the button, so
		// the language the manager ended up with is what persists.
		GameInfo.Instance.language = TextManager.Instance.language.ToString();
		GameInfo.Save(null);

		// The handler runs after saving, so it sees the new setting.
		if (OnOkButtonHandler != null) {
			OnOkButtonHandler();
		}

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.LANGUAGE_POPUP);
	}

    /// <summary>
    /// on click ennglish 입니다.
	/// EN
    /// </summary>
	void OnClickEnglish() {
		ProcessOnClick(eLANGUAGE.en);
	}
 
    /// <summary>
    /// on click korean 입니다.
	/// KO
    /// </summary>
	void OnClickKorean() {
		ProcessOnClick(eLANGUAGE.ko);
	}

    /// <summary>
    /// on click chinese 입니다.
	/// TC
    /// </summary>
	void OnClickChinese() {
		ProcessOnClick(eLANGUAGE.tc);
	}

    /// <summary>
    /// on click japanese 입니다.
	/// JP
    /// </summary>
	void OnClickJapanese() {
		ProcessOnClick(eLANGUAGE.jp);
	}

    /// <summary>
    /// on click thai 입니다.
	/// TH
    /// </summary>
	void OnClickThai() {
		ProcessOnClick(eLANGUAGE.th);
	}
}
