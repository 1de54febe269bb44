/*
 * Runs the pause popup. Init shows it and stores two callbacks, and whenever the popup is disabled
 * the right callback runs unless the left button cleared it first. The other handlers change note
 * speed, open a quit confirmation, or set the quit flags.
 */
using UnityEngine;

public class PausePopup : MonoBehaviour 
{
    private ConfirmPopup.delegateOnOkButton OnLeftButtonCallback = null;
    private ConfirmPopup.delegateOnOkButton OnRightButtonCallback = null;

    public VolumeControlManager volumeControlManager;

	public void Init(ConfirmPopup.delegateOnOkButton __leftButtonCallback, ConfirmPopup.delegateOnOkButton __rightButtonCallback)
	{
		gameObject.SetActive(true);

        OnLeftButtonCallback = __leftButtonCallback;
        OnRightButtonCallback = __rightButtonCallback;
	}

	/// <summary>
	/// Any deactivation takes the right-button path, including the hide in OnQuit.
	/// </summary>
	void OnDisable()
	{
		if (OnRightButtonCallback != null)
			OnRightButtonCallback();
	}

    /// <summary>
    /// Index 0 lowers speed by one and any other index raises it by one. A speed at or below 1 is
    /// set to 1, and one at or above 10 is set to 10.
    /// </summary>
    private void OnSpeed(int index)
    {
        if (index == 0)
        {
            if (GameInfo.Instance.speed <= 1.0f)
                GameInfo.Instance.speed = 1.0f;
            else
                GameInfo.Instance.speed--;

        }
        else
        {
            if (GameInfo.Instance.speed >= 10.0f)
                GameInfo.Instance.speed = 10.0f;
            else
                GameInfo.Instance.speed++;

        }
    }

    private void OnLeftButtonClick()
    {
        // Cleared first so the right callback cannot also run from OnDisable after the left
        // action.
        OnRightButtonCallback = null;
        if (OnLeftButtonCallback != null)
            OnLeftButtonCallback();

        Deactive();
    }

    private void OnRightButtonClick()
    {
        Deactive();
    }

    private void Deactive()
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.GAME_PAUSE_POPUP);
    }

    private void OnQuit()
    {
        MainSystemManager.Instance.PlayEffect_Back();

        GameObject go = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
        string exit = TextManager.GetText("txtCommonExit");
        string strYes = TextManager.GetText("txtCommonYes");
        string strNo = TextManager.GetText("txtCommonNo");
        go.GetComponent<ConfirmPopup>().Init(string.Empty, exit, strYes, strNo, OnConfirmQuit, OnResume);


        // Hiding runs OnDisable, so the right callback fires here, before the confirmation is
        // answered.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unpauses audio and sets the game-over and quit flags in UserSetting.
    /// </summary>
    void OnConfirmQuit()
    {
        MainSystemManager.Instance.PlayEffect_Back();
        AudioListener.pause = false;

        UserSetting.Instance.game_isGameOver = true;
        UserSetting.Instance.game_isQuit = true;
    }

    void OnResume()
    {
        MainSystemManager.Instance.PlayEffect_Back();

        gameObject.SetActive(false);
    }

    private void OnSync()
    {
    }
}
