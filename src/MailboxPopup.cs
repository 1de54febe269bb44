/*
 * Closes the mailbox. It first runs ReceivedData's shared handler if one is set. Then it runs the
 * close callback given to InitDelegate, or, when there is none and the lobby is the current
 * prefab, resumes the lobby. Finally it removes the mailbox prefab.
 */
using UnityEngine;

public class MailboxPopup : MonoBehaviour {

	public delegate void DelCloseMailBoxHandler();
	public DelCloseMailBoxHandler delCloseMailBoxHandler;

	public void InitDelegate(DelCloseMailBoxHandler function = null)
	{
		if (function != null) {
			delCloseMailBoxHandler = function;
		}
	}

	void OnClickCloseButton() {

		if (ReceivedData.inst.staticVoidHandler != null)
		{
			ReceivedData.inst.staticVoidHandler();
		}

		if (delCloseMailBoxHandler != null)
		{
			delCloseMailBoxHandler();
		}
		else if (MainSystemManager.curPrefabIndex == MainSystemManager.PREFAB_INDEX.LOBBY)
		{
			if (MainSystemManager.Instance.curObject != null)
			{
				Lobby curLobby = MainSystemManager.Instance.curObject.GetComponent<Lobby>();
				curLobby.OnResume();
			}
		}

		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.MAILBOX);
	}
}
