/*
    FacebookConfirmPopup.cs
    팝업 - 페이스북 확인 2018.02.08 작성
*/
using UnityEngine;
using UnityEngine.UI;

public class FacebookConfirmPopup : MonoBehaviour
{
    public delegate void delegateOnOkButton();

    public TextMesh nameText;
    public UnityEngine.UI.Text commentText;
    public Text[] buttonTexts;

    delegateOnOkButton OnOkButtonHandler;
    delegateOnOkButton OnCancelButtonHandler;

    /// <summary>
    /// Sets no button labels, so buttonTexts is not touched. The OK handler is always replaced,
    /// while the cancel handler is replaced only when non-null.
    /// </summary>
    public void Init(string _nameText, string _commnetText, delegateOnOkButton function, delegateOnOkButton cancelFunction = null)
    {
        nameText.text = _nameText;
        commentText.text = _commnetText;
        OnOkButtonHandler = function;

        if (cancelFunction != null)
            OnCancelButtonHandler = cancelFunction;
    }

    public void SetCommentScale(Vector3 scale)
    {
        commentText.transform.localScale = scale;
    }

    /// <summary>
    /// Here the OK handler runs before the popup is removed, and there is no OnDisable hook, so
    /// dismissing the popup any other way calls neither handler.
    /// </summary>
    void OnOk()
    {
        if (OnOkButtonHandler != null)
            OnOkButtonHandler();

        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
    }

    /// <summary>
    /// The cancel handler runs only from this close click, then the popup is removed under the same
    /// CONFIRMPOPUP index as the OK path.
    /// </summary>
    void OnClose()
    {
        if (OnCancelButtonHandler != null)
            OnCancelButtonHandler();

        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP);
    }
}
