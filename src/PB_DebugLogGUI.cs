/*
 * Collects Unity log messages into a static text buffer and shows them in an on-screen scroll view
 * that a "Log" button toggles. Awake places the button in the chosen screen corner and sizes the
 * scroll area; Start registers the log callback; OnGUI redraws each frame. Each new entry adds one
 * line and scrolls the view to the bottom.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class PB_DebugLogGUI : MonoBehaviour
{
    public enum EToggleLocation
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    public Rect ScrollAreaRect;
    public EToggleLocation ToggleLocation = EToggleLocation.TopLeft;
    public bool ToggleViewButton = true;
    public bool TestText;

    private Rect mBtnRect;
    private bool mIsVisible = false;

    private Vector2 mScrollVector = Vector2.zero;

    /// <summary>
    /// Static, so every instance of this component reads and appends to the same text.
    /// </summary>
    private static string mLogText = string.Empty;

    // Use this for initialization
    void Awake()
    {
        // The button is 100 by 50 pixels; TopLeft has no case and keeps it at the origin.
        Rect rect = new Rect(0, 0, 100, 50);
        switch (ToggleLocation)
        {
            case EToggleLocation.TopRight:
                rect.x = Screen.width - 100;
                break;
            case EToggleLocation.BottomLeft:
                rect.y = Screen.height - 50;
                break;
            case EToggleLocation.BottomRight:
                rect.x = Screen.width - 100;
                rect.y = Screen.height - 50;
                break;
        }

        mBtnRect = rect;

        // A zero width stretches the area to the screen's right edge, e.g. x = 50 on an 800-pixel
        // screen gives 750.
        if (ScrollAreaRect.width == 0)
        {
            ScrollAreaRect.width = Screen.width - ScrollAreaRect.x;
        }

        if (ScrollAreaRect.height == 0)
        {
            ScrollAreaRect.height = Screen.height - ScrollAreaRect.y;
        }
    }

    // Use this for initialization
    void Start()
    {
        Application.RegisterLogCallback(SystemLogCallback);

        if (TestText)
        {
            for (int j = 0; j < 20; j++)
            {
                OnLogCallback("Test Test Test Test Test Test Test Test ");
            }
        }
    }

    void OnGUI()
    {
        if (mIsVisible == true)
        {
            GUILayout.BeginArea(ScrollAreaRect);
            GUI.Box(new Rect(0, 0, ScrollAreaRect.width - 20, ScrollAreaRect.height), string.Empty);
            mScrollVector = GUILayout.BeginScrollView(mScrollVector, GUILayout.Width(ScrollAreaRect.width));
            GUILayout.Label(mLogText);
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        if (ToggleViewButton)
        {
            if (GUI.Button(mBtnRect, "Log"))
            {
                OnDebugLogToggle();
            }
        }


    }

    private void OnLogCallback(string logText)
    {
        mLogText = mLogText + logText + "\r\n";
        // An infinite y is clamped by the scroll view to its maximum, so the newest line is shown.
        mScrollVector = new Vector2(mScrollVector.x, float.PositiveInfinity);
    }

    private void SystemLogCallback(string log, string stackTrace, LogType type)
    {
        // Produces text such as "[Warning] message"; the stack trace is not kept.
        string logMessage = "[" + type + "] " + log;
        OnLogCallback(logMessage);
    }

    private void OnDebugLogToggle()
    {
        this.mIsVisible = !this.mIsVisible;
    }
}
