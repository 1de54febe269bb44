/*
 * Turns keyboard, touch and mouse input into pressed states for 3, 4, 5 or 7 lanes and reports
 * each change to a delegate. Init must run first. After that UpdateTouch runs once per frame,
 * reads all three sources, and sends OnChangedKey only for lanes whose state differs from the last
 * one reported. Screen positions map to lanes through a strip along the bottom of the screen,
 * scaled from a 1280x720 layout.
 */
using UnityEngine;

class TouchController 
{
    /// <summary>
    /// Layout sizes as screen fractions: lane strip width 1200/1280, height 300/720, and each side
    /// margin 40/1280.
    /// </summary>
    const float TOUCH_WIDTH_RATE = 0.9375f;
    const float TOUCH_HEIGHT_RATE =  0.41666666f;

    const float TOUCH_START_RATE = 0.03125f;

    const float TOUCH_START = 40.0f;

    const float DEFAULT_SCREEN_WIDTH = 1280.0f;
    const float DEFAULT_SCREEN_HEIGHT = 720.0f;

    const float TOUCH_WIDTH = DEFAULT_SCREEN_WIDTH - TOUCH_START * 2;
    const float TOUCH_HEIGHT = DEFAULT_SCREEN_HEIGHT - 420.0f;

    private TouchControllerDelegate _delegate = null;

    private bool isActive = false;
    public bool IsActive { get { return isActive; } }


    private KeyCode[] arrayKeyCode;
    
    /// <summary>
    /// Keyboard and mouse write into arrayKeyDown and touches into arrayTouchDown; arrayKeyStatus
    /// keeps the state last sent to the delegate.
    /// </summary>
    private bool[] arrayKeyStatus;
    private bool[] arrayKeyDown;

    private bool[] arrayTouchDown;

    /// <summary>
    /// The lane held by the mouse, or -1 when none is held.
    /// </summary>
    private int mouseDownIndex;

    private int keyCount;

    /// <summary>
    /// Picks the source UpdateTouch reads. A touch on a lane sets it true and any key press sets it
    /// false; mouse input leaves it unchanged.
    /// </summary>
    private bool inputTouch = false;

    public void Init(int _keyCount, TouchControllerDelegate __delegate)
    {
        _delegate = __delegate;
        
        keyCount = _keyCount;
        Debug.Log("setting key - " + keyCount);
        arrayKeyCode = new KeyCode[keyCount];
        
        arrayKeyStatus = new bool[keyCount];
        arrayKeyDown = new bool[keyCount];
        arrayTouchDown = new bool[keyCount];

        mouseDownIndex = -1;

        // Any other key count logs a warning and leaves the key codes unset, but the arrays are
        // still sized and the controller still becomes active.
        switch(keyCount)
        {
            case 3:
                arrayKeyCode[0] = KeyCode.D;
                arrayKeyCode[1] = KeyCode.J;
                arrayKeyCode[2] = KeyCode.K;
                break;
            
            case 4:
                arrayKeyCode[0] = KeyCode.S;
                arrayKeyCode[1] = KeyCode.D;
                arrayKeyCode[2] = KeyCode.J;
                arrayKeyCode[3] = KeyCode.K;
                break;        


            case 5:
                arrayKeyCode[0] = KeyCode.S;
                arrayKeyCode[1] = KeyCode.D;
                arrayKeyCode[2] = KeyCode.J;
                arrayKeyCode[3] = KeyCode.K;
                arrayKeyCode[4] = KeyCode.L;
                break;
                    
            case 7:
                arrayKeyCode[0] = KeyCode.S;
                arrayKeyCode[1] = KeyCode.D;
                arrayKeyCode[2] = KeyCode.F;
                arrayKeyCode[3] = KeyCode.Space;
                arrayKeyCode[4] = KeyCode.J;
                arrayKeyCode[5] = KeyCode.K;
                arrayKeyCode[6] = KeyCode.L;
                break;      
            
            default:
                Debug.LogWarning("warning - the key count is not correct");
                break;
        }
        

        isActive = true;

        
    }

    public void UpdateTouch()
    {
        if (!isActive)
            return;

        CheckKeyboard();
        CheckTouch();
        CheckMouse();

        // Only changes are reported: a lane held over many frames sends one true, then one false
        // on release.
        for (int i = 0; i < keyCount; i++)
        {
            if (inputTouch)
            {
                if (arrayTouchDown[i] != arrayKeyStatus[i])
                {
                    if (arrayTouchDown[i] != arrayKeyStatus[i])
                        arrayKeyStatus[i] = arrayTouchDown[i];
                    if (_delegate != null)
                        _delegate.OnChangedKey(i, arrayKeyStatus[i] );
                }
            }
            else
            {
                if (arrayKeyDown[i] != arrayKeyStatus[i])
                {
                    if (arrayKeyDown[i] != arrayKeyStatus[i])
                        arrayKeyStatus[i] = arrayKeyDown[i];
                    if (_delegate != null)
                        _delegate.OnChangedKey(i, arrayKeyStatus[i]);
                }
            }
        }
    }

    /// <summary>
    /// Arrow keys also drive lanes 0 to 2, which every supported lane count has.
    /// </summary>
    private void CheckKeyboard()
    {
        for (int i = 0; i < keyCount; i++)
        {
            KeyboardKey(i, arrayKeyCode[i]);
        }
        KeyboardKey(0, KeyCode.LeftArrow);
        KeyboardKey(1, KeyCode.DownArrow);
        KeyboardKey(2, KeyCode.RightArrow);
    }

    private void KeyboardKey(int address, KeyCode keyCode)
    {
        if (UnityEngine.Input.GetKeyDown(keyCode))
        {
            arrayKeyDown[address] = true;                    
            inputTouch = false;
        }

        if (UnityEngine.Input.GetKeyUp(keyCode))
        {                                        
            arrayKeyDown[address] = false;
        }        
    }

    /// <summary>
    /// Only one lane is mouse-held at a time. Dragging to another lane releases the old one,
    /// leaving the strip keeps the last lane, and releasing the button clears it.
    /// </summary>
    private void CheckMouse()
    {
        if (UnityEngine.Input.GetMouseButton(0))
        {
            int lineIndex = GetLineIndex(UnityEngine.Input.mousePosition);
            
            if (lineIndex >= 0 && lineIndex < keyCount)
            {
                if (mouseDownIndex >= 0)
                    arrayKeyDown[mouseDownIndex] = false;

                arrayKeyDown[lineIndex] =  true;
                mouseDownIndex = lineIndex;
            }

        }
        else
        {
            if (mouseDownIndex >= 0)
            {
                arrayKeyDown[mouseDownIndex] = false;
                mouseDownIndex = -1;
            }
        }
    }

    private void CheckTouch()
    {        
        // Rebuilt every frame, so a lane is down only while a finger is on it now.
        for (int i = 0; i < keyCount; i++)
            arrayTouchDown[i] = false;

        for (int i = 0; i < UnityEngine.Input.touches.Length; i++)
        {
            int lineIndex = GetLineIndex(UnityEngine.Input.touches[i].position);
            if (lineIndex >= 0 && lineIndex < keyCount)
            {
                arrayTouchDown[lineIndex] = true;
                inputTouch = true;
            }
        }
    }
    
    /// <summary>
    /// Returns the lane under a position, or -1 outside the strip. Example at 1280x720 with 4
    /// lanes: height 300, margin 40, lane width 300. x=700, y=100 gives floor(660/300)=2; x=20
    /// gives 0; x=1250 gives 3; y=400 gives -1.
    /// </summary>
    int GetLineIndex(Vector3 position)
    {
        float touchWidth = Screen.width * TOUCH_WIDTH_RATE;
        float touchHeight = Screen.height * TOUCH_HEIGHT_RATE;

        float touchStart = Screen.width * TOUCH_START_RATE;
        float touchEnd = Screen.width - touchStart;

        if (position.y < 0 || position.y > touchHeight) 
            return -1;
            
        if (position.x < 0 || position.x > Screen.width)
            return -1;
                    
        float lineWidth = touchWidth / keyCount;
        
        // The margins fold into the end lanes. The width rate equals 1 minus two margin rates, so
        // the division below stays within 0 to keyCount-1.
        if (position.x <= touchStart)               
            return 0;

        if (position.x >= touchEnd)
            return keyCount - 1;

        float subPosX =  position.x - touchStart;
        int result = Mathf.FloorToInt(subPosX / lineWidth);
 
        return result;
    }

    /// <summary>
    /// Returns the last reported state, and false for an index at or past the lane count.
    /// </summary>
    public bool IsTouched(int index)
    {
        if (index >= keyCount)
            return false;
        else
            return arrayKeyStatus[index];
    }
}
