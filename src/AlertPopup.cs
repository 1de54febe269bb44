/*
    AlertPopup.cs
    팝업 - 알림창 2018.01.10 작성
*/
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Init needs at least one entry in buttonTexts. A null function leaves any earlier handler in
/// place, so a reused popup keeps its previous OK callback.
/// </summary>
public class AlertPopup : MonoBehaviour
{
    public delegate void delegateOnOkButton();

    public TextMesh nameText;
    public Text commentText;
    public TextMesh[] buttonTexts;
    delegateOnOkButton OnOkButtonHandler;


    public void Init(string _nameText, string _commnetText, string buttonText0, delegateOnOkButton function = null)
    {
        nameText.text = _nameText;
        commentText.text = _commnetText;
        buttonTexts[0].text = buttonText0;
        if(function!=null)
            OnOkButtonHandler = function;
    }

    /// <summary>
    /// The OK click only removes the popup prefab. The stored handler is not called here; it runs
    /// from OnDisable.
    /// </summary>
    void OnOk()
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
    }

    /// <summary>
    /// The handler fires whenever this component is disabled, whatever the cause, and is not
    /// cleared, so it runs again on each later disable.
    /// </summary>
    void OnDisable()
    {
        if(OnOkButtonHandler!=null)
            OnOkButtonHandler();
    }
}
