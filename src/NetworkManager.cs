/*
 * Presents server errors to the player: OnAlert turns a numeric return code into a localized alert
 * popup, and Error closes the charge shop popup before showing the shortage popup for a result
 * code.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkManager : MonoBehaviour
{

	private static NetworkManager _inst;
	
	/// <summary>
	/// Cached once found; while missing, each access searches again, logs an error and returns
	/// null.
	/// </summary>
	public static NetworkManager inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
				if (_inst != null) return _inst;
				Debug.LogError("dont found NetworkManager");
				return null;
			}
			return _inst;
		}
	}

	public void OnAlert(int return_code, AlertPopup.delegateOnOkButton __confirmDelegate = null)
	{
		string content = TextManager.GetText("STOVE_ERROR_" + return_code);
		string confirmLabel = TextManager.GetText("txtCommonConfirm");
		
		// Codes without their own text use the generic message, with the code formatted into it.
		if (string.IsNullOrEmpty(content)) {
			content = TextManager.GetText("STOVE_ERROR_UKNOWN");
			content = string.Format(content, return_code);
		}

		GameObject goPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
		goPopup.GetComponent<AlertPopup>().Init(string.Empty, content, confirmLabel, __confirmDelegate);
	}

    public void Error(eResultCode resultCode, AlertPopup.delegateOnOkButton delegateOnOkButton = null)
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);

        RetroUtil.inst.NotEnoughtPopup(resultCode);
    }

	void OnNull(){}




}
