/*
 * Sets up the main camera as an orthographic 2D camera sized to the device screen and caches
 * screen and world measurements derived from it. Awake stores the instance in _Self, and the
 * static Init, which needs that instance, runs Camera2DSetup and then deactivates the object
 * unless Persistent is set. Camera2DSetup picks the pixel size from the orientation, derives
 * cameraScale against a 1080 by 960 reference, and converts the screen corners into world edges.
 * The remaining static helpers convert between world, screen and a top-left "native" space scaled
 * by cameraScale, report which screen edges a position lies beyond, and shake this object's
 * transform.
 */
using UnityEngine;

//처음에 이것부터 호출해서 화면 잡아두어야 한다.
public class PB_Display2D : MonoBehaviour
{
    /// <summary>
    /// Bit values combined with |= by IsInScreen, so one result can hold two edges, for example
    /// OVER_LEFT | OVER_TOP = 0x5.
    /// </summary>
    public enum EOverScreen
    {
        None = 0,
        OVER_LEFT = 0x1,
        OVER_RIGHT = 0x2,
        OVER_TOP = 0x4,
        OVER_BOTTOM = 0x8,
    }

    /// <summary>
    /// Both equals X | Y, but BeginShake tests for X or Both by equality rather than by bits.
    /// </summary>
    public enum EShakeDir
    {
        None = 0x0,
        X = 0x1,
        Y = 0x2,
        Both = 0x3,
    }

    public static bool DisplayInit;
    /// <summary>
    /// Ratio of the current screen to the 1080 by 960 reference, written by Camera2DSetup; it stays
    /// 1.0 until then and multiplies every native size and the world units per pixel.
    /// </summary>
    public static float cameraScale = 1.0f;
    /// <summary>
    /// Last instance to run Awake; Init returns early when it is null, but ShakeCamera dereferences
    /// it without a check.
    /// </summary>
    private static PB_Display2D _Self;
    /// <summary>
    /// Taken from Camera.main by Camera2DSetup; until Init runs, the conversion helpers return
    /// Vector3.zero.
    /// </summary>
    private static Camera _MainCamera;

    // this size is the logical size of your game
    private static int _ScreenPixelW;
    private static int _ScreenPixelH;

    // our convinience vars, so you never have to compute these numbers again
    private static float _WorldLeft;
    private static float _WorldRight;
    private static float _WorldTop;
    private static float _WorldBottom;
    private static float _WorldWidth;
    private static float _WorldHeight;
    /// <summary>
    /// Camera2DSetup sets orthographicSize to half the pixel height, so (size * 2) / height is 1
    /// and this value ends up equal to cameraScale.
    /// </summary>
    private static float _WorldUnitsPerScreenPixel;

    public static Camera Cam
    {
        get { return _MainCamera; }
    }

    //이 컴포넌트가 붙은 postprecess layer는 삭제 되지 않는다.(팝업창 없을때)
    //화면이 변경되어도
    public bool Persistent;
    public bool m_SeperateIPadAspect;

    /// <summary>
    /// Start runs after Awake, so only a Persistent instance survives scene loads and sets
    /// DisplayInit.
    /// </summary>
    void Start()
    {
        if (Persistent)
        {
            DontDestroyOnLoad(this);

            DisplayInit = true;
        }
    }

    void Awake()
    {
        _Self = this;
    }

    /// <summary>
    /// With no registered instance nothing is set up, _MainCamera stays null and ScreenToWorld and
    /// WorldToScreen keep returning Vector3.zero.
    /// </summary>
    public static void Init()
    {
        if (_Self == null)
            return;

        _Self.Camera2DSetup();

        if (_Self.Persistent == false)
            _Self.gameObject.SetActive(false);
    }

    public static void UnInit()
    {
    }

    private void Camera2DSetup()
    {
        //현재 기기의 화면크기가 가로모드이면 camera Size는 최소화된 세로크기 이여야 하고 
        //세로모드이면 최대화된 세로 크기 이여야 된다.
        int cameraWidth = Screen.orientation != ScreenOrientation.Portrait
                              ? Mathf.Max(Screen.width, Screen.height)
                              : Mathf.Min(Screen.width, Screen.height);
        // A 1920x1080 screen gives 1920 by 1080 in landscape and 1080 by 1920 in Portrait,
        // whatever order Screen reports the sides in.
        int cameraHeight = Screen.orientation != ScreenOrientation.Portrait
                               ? Mathf.Min(Screen.width, Screen.height)
                               : Mathf.Max(Screen.width, Screen.height);

        Debug.Log(string.Format("PB_Display2D setup Size : {0}, {1}", cameraWidth, cameraHeight));

        
        Debug.Log("**************** PB_Display2D Screen.orientation : " + Screen.orientation);
        // Portrait compares the height with 1080 and the width with 960, landscape the other way
        // round; every orientation but Portrait counts as landscape, as for the camera size above.
        if (Screen.orientation == ScreenOrientation.Portrait)
        {
            // For 1080x1920 in Portrait: min(1920 / 1080 = 1.778, 1080 / 960 = 1.125) = 1.125.
            cameraScale = Mathf.Min(cameraHeight / 1080.0f, cameraWidth / 960.0f);
        }
        else
        {
            // For 1920x1080 in landscape: min(1080 / 960 = 1.125, 1920 / 1080 = 1.778) = 1.125.
            cameraScale = Mathf.Min(cameraHeight / 960.0f, cameraWidth / 1080.0f);

        }

        // Camera.main is the camera tagged MainCamera; a half-height orthographic size makes one
        // world unit span one screen pixel.
        _MainCamera = Camera.main;
        _MainCamera.orthographic = true;
        _MainCamera.orthographicSize = cameraHeight * 0.5f;

        Debug.Log("-- ortho:" + _MainCamera.orthographicSize + " scale:" + cameraScale);
        if (cameraScale != 1.0f)
        {
            Debug.Log(string.Format("PB_Display2D Need Resizing components:{0}", cameraScale));
        }

        _ScreenPixelW = cameraWidth;
        _ScreenPixelH = cameraHeight;

        _WorldUnitsPerScreenPixel = (_MainCamera.orthographicSize * 2.0f) / _ScreenPixelH * cameraScale;

        // For a camera at x = 0, y = 0 on a 1920x1080 screen, the corners map to (-960, -540) and
        // (960, 540), giving a world width of 1920 and a height of 1080.
        Vector3 left_bottom = ScreenToWorld(new Vector3(0, 0, 0));
        Vector3 right_top = ScreenToWorld(new Vector3(_ScreenPixelW, _ScreenPixelH, 0));

        _WorldWidth = right_top.x - left_bottom.x;
        _WorldHeight = right_top.y - left_bottom.y;

        _WorldLeft = left_bottom.x;
        _WorldRight = right_top.x;
        _WorldBottom = left_bottom.y;
        _WorldTop = right_top.y;
    }

    public static int ScreenWidth
    {
        get { return _ScreenPixelW; }
    }

    public static int ScreenHeight
    {
        get { return _ScreenPixelH; }
    }

    public static Vector3 ScreenToWorld(Vector3 _point)
    {
        if (_MainCamera != null)
            return _MainCamera.ScreenToWorldPoint(_point);
        else
            return Vector3.zero;
    }

    public static Vector3 WorldToScreen(Vector3 _point)
    {
        if (_MainCamera != null)
            return _MainCamera.WorldToScreenPoint(_point);
        else
            return Vector3.zero;
    }

    /// <summary>
    /// Treats the point as an offset from the screen centre in reference units, scales it, then
    /// flips y for a top-left origin. With 1920x1080, a scale of 1.125 and a point of (100, 200):
    /// px = 960 + 112.5 = 1072.5, py = 540 + 225 = 765, and the result is (1072.5, 1080 - 765 =
    /// 315).
    /// </summary>
    public static Vector2 PointToNativePoint(Vector3 _point)
    {
        float px = ((float)ScreenWidth * 0.5f) + (_point.x * cameraScale);
        float py = ((float)ScreenHeight * 0.5f) + (_point.y * cameraScale);

        return new Vector2(px, ScreenHeight - py);
    }

    /// <summary>
    /// The converted point becomes the rect's top-left corner; only the size is scaled.
    /// </summary>
    public static Rect PointToNativeRect(Vector3 _point, float width, float height)
    {
        Vector2 point = PointToNativePoint(_point);

        return new Rect(point.x, point.y, width * cameraScale, height * cameraScale);
    }

    /// <summary>
    /// Centres the scaled rect on the converted point; a width of 200 at scale 1.125 gives 225, so
    /// the left edge sits 112.5 left of the point.
    /// </summary>
    public static Rect CenterToNativeRect(Vector3 _center, float width, float height)
    {
        Vector2 point = PointToNativePoint(_center);

        float _width = width * cameraScale;
        float _height = height * cameraScale;

        return new Rect(point.x - (_width * 0.5f), point.y - (_height * 0.5f), _width, _height);
    }

    public static Rect SizeToNativeRect(float width, float height)
    {
        return new Rect(0.0f, 0.0f, width * cameraScale, height * cameraScale);
    }

    public static float ToNative(float val)
    {
        return val * cameraScale;
    }

    public static float WorldWidth
    {
        get { return _WorldWidth; }
    }

    public static float WorldHeight
    {
        get { return _WorldHeight; }
    }

    public static float LeftPosition
    {
        get { return _WorldLeft; }
    }

    public static float RightPosition
    {
        get { return _WorldRight; }
    }

    public static float TopPosition
    {
        get { return _WorldTop; }
    }

    public static float BottomPosition
    {
        get { return _WorldBottom; }
    }

    public static float WorldUnitsPerScreenPixel
    {
        get { return _WorldUnitsPerScreenPixel; }
    }

    /// <summary>
    /// WorldToScreen uses a bottom-left origin, so a negative y is below the screen. A point
    /// exactly on an edge counts as inside, and before Init the zero vector yields None.
    /// </summary>
    public static EOverScreen IsInScreen(Vector3 _position)
    {
        Vector3 spritePos = WorldToScreen(_position);
        EOverScreen check = EOverScreen.None;

        if (spritePos.x < 0)
        {
            check |= EOverScreen.OVER_LEFT;
        }
        if (spritePos.x > _ScreenPixelW)
        {
            check |= EOverScreen.OVER_RIGHT;
        }

        if (spritePos.y < 0)
        {
            check |= EOverScreen.OVER_BOTTOM;
        }
        if (spritePos.y > _ScreenPixelH)
        {
            check |= EOverScreen.OVER_TOP;
        }
        return check;
    }

    //Main Camera를 흔든다.
    public static void ShakeCamera(EShakeDir dir, float duration)
    {
        // Ignores None and durations of zero or less, so BeginShake always gets a positive
        // duration.
        if (dir != EShakeDir.None && duration > 0.0f)
            _Self.StartCoroutine(_Self.BeginShake(dir, duration));
    }

    /// <summary>
    /// Moves the transform this component sits on, which is the camera only when the component is
    /// attached to it. Each enabled axis swings by up to 10 units through 10 sine cycles over the
    /// duration, and the swing shrinks linearly to zero. With a duration of 0.5 s, at 0.0125 s
    /// factor is 0.025, the angle is 0.025 * 2π * 10 = π/2, and the offset is 10 * 0.975 = 9.75.
    /// </summary>
    System.Collections.IEnumerator BeginShake(EShakeDir dir, float duration)
    {
        float beginTime = Time.time;
        float endTime = beginTime + duration;
        float elapsedTime = 0f;
        float interval = Mathf.Abs(duration);
        const float PIx2 = Mathf.PI * 2;
        Vector3 magnitude = Vector3.zero;
        Vector3 oscillations = Vector3.zero;
        float factor = 0f;
        float invFactor = 0f;
        Vector3 start = transform.position;
        Vector3 temp = start;

        if (dir == EShakeDir.X || dir == EShakeDir.Both)
        {
            magnitude.x = 10;
            oscillations.x = 10;
        }
        if (dir == EShakeDir.Y || dir == EShakeDir.Both)
        {
            magnitude.y = 10;
            oscillations.y = 10;
        }

        while (Time.time < endTime)
        {
            elapsedTime = Time.time - beginTime;
            factor = elapsedTime / interval;
            invFactor = 1.0f - factor;
            factor *= PIx2;

            temp.x = start.x + Mathf.Sin(factor * oscillations.x) * magnitude.x * invFactor;
            temp.y = start.y + Mathf.Sin(factor * oscillations.y) * magnitude.y * invFactor;

            transform.position = temp;

            yield return null;
        }
        // Restores the exact starting position, so no leftover offset from the last frame remains;
        // any other movement of this transform during the shake was overwritten each frame.
        transform.position = start;
    }
}
