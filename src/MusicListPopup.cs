using UnityEngine;

/// <summary>
/// The music list popup (MUSIC_LIST_POPUP): the theme carousel and the song list of the centred
/// theme live in its children; closing it removes the popup and calls the close handler.
/// </summary>
public class MusicListPopup : MonoBehaviour
{
	public delegate void delegateOnClose();

	private delegateOnClose onClose;

	public void InitDelegate(delegateOnClose _onClose)
	{
		onClose = _onClose;
	}

	void OnClickClose()
	{
		MainSystemManager.Instance.PlayEffect_Back();
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.MUSIC_LIST_POPUP);

		delegateOnClose handler = onClose;
		onClose = null;
		if (handler != null)
			handler();
	}
}
