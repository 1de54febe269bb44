/*
 * Reacts to video events passed in as strings, whose text is only logged. Failure and end both
 * hide the busy indicator and resume background music. Failure also reports failure to
 * VungleManager, while a completed view reports success without touching the indicator or the
 * music.
 */
using UnityEngine;

public class VungleAction : MonoBehaviour {
    public void NonInitialization(string result)
    {
        Debug.LogError("VungleAction.NonInitialization() called");
        Debug.LogError("result = " + result);
    }
    
    public void FailVideo(string result)
    {
        Debug.LogError("VungleAction.FailedVideo() called");
        Debug.LogError("result = " + result);
        IndicatorInfinite.inst.Hide();
        AudioSystem.inst.ResumeBGM();
        VungleManager.inst.OnFailed();
    }
    
    public void EndVideo(string result)
    {
        Debug.Log("VungleAction.EndVideo() called");
        IndicatorInfinite.inst.Hide();
        AudioSystem.inst.ResumeBGM();
    }

    public void CompletView(string result)
    {
        Debug.Log("VungleAction.CompletView() called");
        Debug.Log("result = " + result);
        VungleManager.inst.OnSuccess();
    }
}
