/*
 * Shows a message with two button labels and forwards each button click to a delegate the caller
 * supplies. The message comes either from a text key looked up through TextManager or from a
 * literal string. Both setters return false and change nothing when TextManager.Instance is null.
 */
using UnityEngine;

public class CommonPopup : MonoBehaviour {
	
    public delegate void delegateButton();
    
    public TextMesh commentText;
    public TextMesh button0Text;
    public TextMesh button1Text;

    delegateButton OnButton0Handler;
    delegateButton OnButton1Handler;

    public bool InitFromXML(string textName)
    {
        if (TextManager.Instance == null)
        {
            Debug.LogError("TextManager.Instance == null");
            return false;
        }

        commentText.text = TextManager.GetText(textName);
        return true;
    }

    /// <summary>
    /// The TextManager check runs even though the literal text is assigned directly, so this fails
    /// whenever TextManager has no instance.
    /// </summary>
    public bool Init(string text)
    {
        if (TextManager.Instance == null)
        {
            Debug.LogError("TextManager.Instance == null");
            return false;
        }

        commentText.text = text;
        return true;
    }

    /// <summary>
    /// Always returns true. A null function keeps whatever handler was set before, so a handler
    /// cannot be cleared through this call.
    /// </summary>
    public bool SetButton0(string text, delegateButton function)
    {
        button0Text.text = text;
        if(function!=null)
            OnButton0Handler = function;
        return true;
    }

    public bool SetButton1(string text, delegateButton function)
    {
        button1Text.text = text;
        if (function != null)
            OnButton1Handler = function;
        return true;
    }

    /// <summary>
    /// With no handler set, a click only writes the log line.
    /// </summary>
    void OnButton0Click()
    {
        if(OnButton0Handler!=null)
            OnButton0Handler();

        Debug.Log("called CommonPopup.OnButton0Click()");
    }

    void OnButton1Click()
    {
        if (OnButton1Handler != null)
            OnButton1Handler(); 

        Debug.Log("called CommonPopup.OnButton1Click()");
    }
}
