/*
 * Checks every frame on Android or in the Windows editor and turns Escape or Backspace into a back
 * action. Input is ignored in tutorial mode and while either loading indicator is playing. A back
 * press first closes the most recently loaded popup. With none open, it changes prefab based on
 * MainSystemManager.curPrefabIndex or starts the exit flow. isLookingPopup stops the exit flow
 * from starting twice until the exit-UI success callback clears it.
 */
using UnityEngine;

public class LifeCycle : MonoBehaviour {
    void Update () {
        if (GlobalVar.isAndroidPlatform || Application.platform == RuntimePlatform.WindowsEditor)
        {
            TickAndroid();
        }
    }

    /// <summary>
    /// Set when the exit flow begins and cleared only in OnSucceedStoveExit, so while it is true,
    /// further presses that reach the exit flow do nothing.
    /// </summary>
    private bool isLookingPopup = false;


    /// <summary>
    /// 안드로이드에서 왔다감.
    /// </summary>
    void TickAndroid()
    {
        if (ReceivedData.inst.isTutorialMode){
            return;
        }

        if (Indicator.inst.getPlayState || IndicatorInfinite.inst.getPlayState)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
        {
            OnClickEscapeKey();
        }
    }

    void OnClickEscapeKey()
    {
        MoveBack();
    }

    void MoveBack()
    {
        // Open popups come first: when CheckPrefabLoaded reports a loaded prefab, one press
        // removes only the last one and stops there.
        if (CheckPopupOpenState())
        {
            CloseLastPopup();
            return;
        }

        MainSystemManager.PREFAB_INDEX lastIndex = MainSystemManager.curPrefabIndex;
        MainSystemManager.PREFAB_INDEX nextIndex = MainSystemManager.PREFAB_INDEX.NONE;

        // NONE means leave through the exit flow. For example, RESULT maps to LOBBY and changes
        // prefab, while LOBBY maps to NONE and shows the exit flow.
        switch (lastIndex)
        {
            case MainSystemManager.PREFAB_INDEX.LOBBY:
            case MainSystemManager.PREFAB_INDEX.BATTLE:
            case MainSystemManager.PREFAB_INDEX.READY:
            case MainSystemManager.PREFAB_INDEX.ARLAM:
                //          또는 팝업이 없을시
                nextIndex = MainSystemManager.PREFAB_INDEX.NONE;
                break;

            // During GAME a back press does nothing at all, not even the exit flow.
            case MainSystemManager.PREFAB_INDEX.GAME:
                return;

            case MainSystemManager.PREFAB_INDEX.RESULT:
                nextIndex = MainSystemManager.PREFAB_INDEX.LOBBY;
                break;

            case MainSystemManager.PREFAB_INDEX.GACHA:
                //          가챠상점과 차이.
                GachaBack();
                return;

            case MainSystemManager.PREFAB_INDEX.INTRO:
            case MainSystemManager.PREFAB_INDEX.LOAD:
                nextIndex = MainSystemManager.PREFAB_INDEX.NONE;
                break;


            default:
                //          또는 팝업이 없을시
                nextIndex = MainSystemManager.PREFAB_INDEX.NONE;
                break;
        }

        if (nextIndex == MainSystemManager.PREFAB_INDEX.NONE)
        {
            ShowExitPopupFromAndroid();
        }else{
            MainSystemManager.ChangePrefab(nextIndex);
        }
    }

    void GachaBack()
    {
        if (ReceivedData.inst.isTutorialMode)
        {
            return;
        }
        MainSystemManager.ChangePrefab(GlobalVar.nextPage);
    }

    bool CheckPopupOpenState()
    {
        return MainSystemManager.Instance.CheckPrefabLoaded();
    }

    void CloseLastPopup()
    {
        MainSystemManager.Instance.RemoveLastPrefab();
    }

    void ShowExitPopupFromAndroid()
    {
        if (isLookingPopup)
        {
            return;
        }

        // While isGaming is set nothing happens, and isLookingPopup stays false so a later press
        // can try again.
        if(!MainSystemManager.Instance.isGaming){
            isLookingPopup = true;
            MainSystemManager.Instance.PlayEffect_Back();
            MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
            MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);
    
            Debug.Log("ShowExitPopupFromAndroid() called QuitGame()");
            QuitGame();
        }
    }

    void QuitGame()
    {
		MainSystemManager.Instance.PlayEffect_Back();
		
        // On Android with the Stove flag set, the exit UI is launched. Its failure callback quits
        // the app, while success only clears isLookingPopup. Without the flag, isLookingPopup is
        // simply cleared. Other platforms quit directly.
        if(GlobalVar.isAndroidPlatform){
            if (SelectServer.inst.__useStove){
                StoveManager.inst.launchUI(NativeCall_Stove.LAUNCHUI.LAUNCHUI_VALUE_EXITPOPUP, OnSucceedStoveExit, OnFailedStoveExit);
            }else{
                if (!SelectServer.inst.__useStove){
                     OnSucceedStoveExit();
                }
            }
        }else{
            Application.Quit();
        }

    }

    void OnSucceedStoveExit()
    {
        Debug.Log("OnSucceedStoveExit() called");

        isLookingPopup = false;
    }

    void OnFailedStoveExit()
    {
        Debug.Log("OnFailedStoveExit() called");

        Application.Quit();
    }
}
