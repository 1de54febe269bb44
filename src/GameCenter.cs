/*
 * Handles sign-in, iOS login-error and achievement results given as strings. The sign-in result
 * always ends in NativeCall_GameCenter's login callback, whatever its value. An iOS login error
 * shows an alert popup. Achievement results show a success alert at most once per two-second
 * window.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameCenter : MonoBehaviour
{
    #region GPGServicesCallBacks
    public void GooglLoginCallback(string result)
    {
        bool isLogined = false;
        if (result.Equals("true"))
        {
            isLogined = true;
        }

        NativeCall_GameCenter.Instance.GameCenterLoginCallBack();
    }
    #endregion

    #region iOSCallBacks
    public void IOSLoginErrorCallback(string result)
    {
        Debug.Log("IOSLoginErrorCallback() called");
        Debug.Log("result = "+result);

        GameObject loginErrPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
        AlertPopup popup = loginErrPopup.GetComponent<AlertPopup>();
        popup.Init(string.Empty, TextManager.GetText("txtIOSLoginError"), TextManager.GetText("txtCommonYes"), null);
    }
    #endregion


    #region PublicProperty
    private bool _isSending = false;
    #endregion

    public void AchievementsCallback(string rsult)
    {
        if (_isSending)
        {
            return;
        }
        // The coroutine sets _isSending before its first yield, so a second result arriving within
        // two seconds returns early and shows no duplicate alert.
        StartCoroutine(corSendingWait());
        MainSystemManager.CreateAlertFromTextManager("txtSuccessReport", null);
    }

    private IEnumerator corSendingWait()
    {
        _isSending = true;
        yield return new WaitForSeconds(2.0f);
        _isSending = false;
    }
}
