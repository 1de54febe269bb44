/*
 * Keeps a caller-supplied callback and runs it once when this popup is disabled, then clears it;
 * the close button asks MainSystemManager to remove the leaderboard popup prefab.
 */
using UnityEngine;



public class Leaderboard : MonoBehaviour 
{
	public delegate void delegateOnCloseButton();

	private delegateOnCloseButton OnCloseButtonHandler;


	void OnDisable()		// 리더보드 닫힘
	{
		if(OnCloseButtonHandler != null)
		{
			OnCloseButtonHandler();
			// Cleared after the call, so a later disable runs nothing unless InitDelegate supplies
			// a handler again.
			OnCloseButtonHandler = null;
		}
	}

	public void InitDelegate(delegateOnCloseButton function)
	{
		if(function != null)
			OnCloseButtonHandler = function;
	}


	public void OnClickCloseButton()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.LEADERBOARD_POPUP);
	}
}
