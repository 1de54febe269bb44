/*
    ConfirmPopup.cs
    팝업 - 확인 2018.01.10 작성
*/
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPopup : MonoBehaviour
{
    public delegate void delegateOnOkButton();

    public TextMesh nameText;
    public UnityEngine.UI.Text commentText;
    public Text[] buttonTexts;

    delegateOnOkButton OnOkButtonHandler;
    delegateOnOkButton OnCancelButtonHandler;

    /// <summary>
    /// Needs at least two entries in buttonTexts. The OK handler is always overwritten, even with
    /// null, but the cancel handler is replaced only when one is given.
    /// </summary>
    public void Init(string _nameText, string _commnetText, string buttonText0, string buttonText1, delegateOnOkButton function, delegateOnOkButton cancelFunction = null)
    {
        nameText.text = _nameText;
        commentText.text = _commnetText;
        buttonTexts[0].text = buttonText0;
        buttonTexts[1].text = buttonText1;
        OnOkButtonHandler = function;

        if (cancelFunction != null)
            OnCancelButtonHandler = cancelFunction;
    }

    public void SetCommentScale(Vector3 scale)
    {
        commentText.transform.localScale = scale;
    }

    /// <summary>
    /// The cancel handler is cleared before removal because removing the prefab may disable this
    /// object. OnDisable would then run the cancel callback ahead of the OK one.
    /// </summary>
    void OnOk()
    {
        OnCancelButtonHandler = null;
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
        if(OnOkButtonHandler != null)
            OnOkButtonHandler();
    }

    /// <summary>
    /// Close calls no handler itself; the cancel callback, if any, runs from OnDisable when the
    /// popup goes away.
    /// </summary>
    void OnClose()
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
    }

    /// <summary>
    /// The cancel handler is nulled after one call so that a second disable does not run it again.
    /// </summary>
    void OnDisable()
    {
        if (OnCancelButtonHandler != null)
        {
            OnCancelButtonHandler();
            OnCancelButtonHandler = null;
        }
    }
}
