/*
 * Confirms account unregistration: the confirm button runs the OK callback, while any other close
 * runs the cancel callback once from OnDisable.
 */
using UnityEngine;

public class UnregisterPopup : MonoBehaviour {

	public delegate void delegateOnOkButton();
	private delegateOnOkButton OnOkButtonHandler;

	private delegateOnOkButton OnCancelButtonHandler;

    void OnEnable(){

    }

    void OnDisable(){

        if( OnCancelButtonHandler != null ){
            OnCancelButtonHandler();
            // Cleared after use so the cancel callback fires at most once.
            OnCancelButtonHandler = null;
        }
    }

    public void Init(delegateOnOkButton function, delegateOnOkButton cancelFunction = null){

		if(function != null){
            OnOkButtonHandler = function;
        }

        if( cancelFunction != null ){
            OnCancelButtonHandler = cancelFunction;
        }
    }

    void OnClickUnregister(){

		if (OnOkButtonHandler != null) {
            OnOkButtonHandler();
        }

        // Cleared before removal so a later OnDisable does not also report a cancel.
        OnCancelButtonHandler = null;

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.UNREGISTER_POPUP);
	}

	void OnClickCancel(){

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.UNREGISTER_POPUP);
	}
}
