/*
 * Plays a sequence of splash images with IMGUI, where each image fades in over a background, holds
 * while optional overlay frames run, then fades out. BeginSplash starts the sequence. Update then
 * moves the alpha and the timers according to _FadeState, and OnGUI draws each frame and makes the
 * transitions when the alpha passes 1 or drops below 0. After the last image it switches to
 * FadeExit. Update and OnGUI share _FadeState, _Alpha and _currentIndex, and the static callbacks
 * from SetCallback fire at the start, on each image's idle, and on exit.
 */
using System;
using UnityEngine;


/// <summary>
/// Settings for one splash image. Until Init runs, both deltas stay 1.0, so each fade takes one
/// second regardless of FadeInTime and FadeOutTime.
/// </summary>
[Serializable]
public class SplashImageSet
{
    public Texture2D SplashImage;
    public Texture2D SplashImageForUpsideDown;
    public Texture2D BackgroundImage;
    public Color BackgroundColor = new Color(0f, 0f, 0f);

    public float FadeInTime = 1.0f;
    public float IdleTime = 1.0f;
    public float FadeOutTime = 1.0f;

    /// <summary>
    /// Overlay frames shown in order once the image reaches idle.
    /// </summary>
    public SplashSpriteAnimation[] splashSpriteAniamtion = new SplashSpriteAnimation[] { };

    private float _FadeInDelta = 1.0f;
    private float _FadeOutDelta = 1.0f;

    public void Init()
    {
        // A FadeInTime of 0.5 gives 2.0 alpha per second, so alpha rises from 0 to 1 in half a
        // second; a time of 0 gives an infinite delta, and the fade finishes on the first frame.
        _FadeInDelta = 1.0f / FadeInTime;
        _FadeOutDelta = 1.0f / FadeOutTime;
    }

    public float FadeInDelta { get { return _FadeInDelta; } }
    public float FadeOutDelta { get { return _FadeOutDelta; } }
}

[Serializable]
public class SplashSpriteAnimation
{
    public Texture2D spriteAnimation;
    /// <summary>
    /// Seconds, measured from the start of idle rather than from the previous frame, because the
    /// stopwatch is not reset between frames.
    /// </summary>
    public float duration;
}

/// <summary>
/// SplashScreen의 화면 비율이 가로세로의 핸드폰에 따라서 비율이 달라질 수 있으므로
/// SplashScreen 이미지는 가로와 세로의 길이 비율을 1 : 1로 맞추는 것이 좋다.
/// </summary>
public class PB_Splash : MonoBehaviour
{
    /// <summary>
    /// Normal order is FadeIn, FadeIdle for one frame, FadeWaiting, FadeOut, then FadeIn of the
    /// next set or FadeExit. FadeIn is 0, so a fresh component starts in it.
    /// </summary>
    enum EFadeState
    {
        FadeIn = 0,
        FadeOut = 1,
        FadeIdle = 2,
        FadeWaiting = 3,
        FadeExit = 4
    }
    public delegate void delegateFadeIn();
    public delegate void _delegateFadeIdle(int index);
    public delegate void delegateFadeOut();


    /// <summary>
    /// These are static, so registrations outlive any one instance, and every handler added through
    /// SetCallback stays attached.
    /// </summary>
    static PB_Splash _Self;
    static delegateFadeIn _FadeInCallback;
    static _delegateFadeIdle _FadeIdleCallback;
    static delegateFadeOut _FadeOutCallback;

    public SplashImageSet[] MultipleSplashImages = new SplashImageSet[] { };
    int _currentIndex;
    /// <summary>
    /// -1 means no overlay frame is drawn; otherwise it indexes the current set's
    /// splashSpriteAniamtion.
    /// </summary>
    int _currentSpriteAnimationIndex = -1;

    /// <summary>
    /// _BeginSplash gates all of Update; _EndSplash stops OnGUI drawing and disables touch skip.
    /// </summary>
    bool _BeginSplash, _EndSplash;
    float _Alpha;
    /// <summary>
    /// Times the idle hold and is null whenever no hold is running; the second watch times the
    /// overlay frames.
    /// </summary>
    System.Diagnostics.Stopwatch _mWaitingWatch;
    System.Diagnostics.Stopwatch _mWaitingWatchForSpriteAnimtion;
    EFadeState _FadeState;
    Texture2D _BackTexture = null;

    public bool AllowTouchSkip;

    bool isUpsideDown = false;
    Texture2D splashTexture;
    Texture2D splashSpriteAnimationTexture;

    void Awake()
    {
        _Self = this;
    }

    ///Update와 OnGUI의 실행 순서는 Unity 버전에 따라 달라질 수 있으므로 _FadeState변수를 조심해서 다루어야 한다.
    void Update()
    {
        // Any exception here is logged as a warning, and the rest of this frame's steps are
        // skipped.
        try
        {
            /// FadeState 에 따른 Alpha 변경
            if (_BeginSplash)
            {
                switch (_FadeState)
                {
                    case EFadeState.FadeIn:
                        // With FadeInDelta 2 and a deltaTime of 0.016, alpha gains 0.032 per
                        // frame; OnGUI, not this code, notices when it passes 1.
                        _Alpha += (1.0f * MultipleSplashImages[_currentIndex].FadeInDelta) * Time.deltaTime;
                        break;
                    case EFadeState.FadeOut:
                        _Alpha += (-1.0f * MultipleSplashImages[_currentIndex].FadeOutDelta) * Time.deltaTime;
                        break;

                    // Lasts a single frame: fires the idle callback with the image index, restarts
                    // the overlay stopwatch, selects frame 0 if any frames exist, then moves to
                    // waiting.
                    case EFadeState.FadeIdle:
                        if (_FadeIdleCallback != null)
                        {
                            _FadeIdleCallback(_currentIndex);
                        }

                        if (_mWaitingWatchForSpriteAnimtion == null)
                        {
                            _mWaitingWatchForSpriteAnimtion = new System.Diagnostics.Stopwatch();
                        }
                        _mWaitingWatchForSpriteAnimtion.Reset();
                        _mWaitingWatchForSpriteAnimtion.Start();

                        if (MultipleSplashImages[_currentIndex].splashSpriteAniamtion.Length > 0)
                        {
                            _currentSpriteAnimationIndex = 0;
                        }

                        _FadeState = EFadeState.FadeWaiting;
                        break;

                    case EFadeState.FadeWaiting:
                        // The hold stopwatch starts on the first waiting frame and is only cleared
                        // once the idle time has passed or on a touch skip.
                        if (_mWaitingWatch == null)
                        {
                            _mWaitingWatch = new System.Diagnostics.Stopwatch();
                            _mWaitingWatch.Start();
                        }
                        break;

                    // Fires the fade-out callback once, then stops the splash.
                    case EFadeState.FadeExit:

                        if (_FadeOutCallback != null)
                        {
                            _FadeOutCallback();
                        }

                        // After this, Update does nothing more until BeginSplash is called again.
                        _BeginSplash = false;
                        break;
                }

                if (_mWaitingWatchForSpriteAnimtion != null)
                {
                    if (_currentSpriteAnimationIndex == -1)
                    {

                    }
                    else
                    {
                        // Frame durations act as end times from the start of idle: with durations
                        // 0.5 and 1.0, frame 0 shows until 500 ms and frame 1 until 1000 ms total.
                        // After the last one, the stopwatch is dropped but the index stays, so the
                        // last frame remains on screen.
                        if (
                        (
                         (_mWaitingWatchForSpriteAnimtion.ElapsedMilliseconds)
                         >
                         (MultipleSplashImages[_currentIndex].splashSpriteAniamtion[_currentSpriteAnimationIndex].duration * 1000)))
                        {
                            if (_currentSpriteAnimationIndex < MultipleSplashImages[_currentIndex].splashSpriteAniamtion.Length - 1)
                            {
                                ++_currentSpriteAnimationIndex;
                            }
                            else
                            {
                                _mWaitingWatchForSpriteAnimtion.Stop();
                                _mWaitingWatchForSpriteAnimtion = null;
                            }
                        }
                    }
                }

                // Waiting
                // FadeIdle이 끝나면 FadeOut으로 전환한다.
                if (_mWaitingWatch != null && _mWaitingWatch.ElapsedMilliseconds > MultipleSplashImages[_currentIndex].IdleTime * 1000.0f)
                {
                    _mWaitingWatch.Stop();
                    _mWaitingWatch = null;
                    _FadeState = EFadeState.FadeOut;
                }

                // Touch로 종료 가능
                if (AllowTouchSkip && _EndSplash == false && Input.GetMouseButtonDown(0))
                {
                    Debug.Log("Touch skip!");
                    _mWaitingWatch = null;
                    // 다음 이미지로 스킵
                    if (_currentIndex < MultipleSplashImages.Length - 1)
                    {
                        _currentIndex++;
                        _currentSpriteAnimationIndex = -1;
                        SetBackground(1.0f);

                        _FadeState = EFadeState.FadeIn;
                        _Alpha = 0.0f;
                    }
                    // 마지막 이미지이면 종료한다.
                    else
                    {
                        // On the last image, the next Update fires the fade-out callback and
                        // stops.
                        _FadeState = EFadeState.FadeExit;
                        _EndSplash = true;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogWarning("ex - : " + ex);
        }
    }
    /// Update와 OnGUI의 FadeInCallback실행 순서는 Unity 버전에 따라 달라질 수 있으므로 OnGUI에서 Alpha와 FadeState를 처리한다.
    void OnGUI()
    {
        try
        {
            // _currentIndex only grows while it is below Length - 1, so it stays in range once the
            // array is non-empty.
            if (MultipleSplashImages.Length > 0 && MultipleSplashImages[_currentIndex] != null)
            {
                if (_BeginSplash == true && _EndSplash == false)
                {
                    // 배경 그레이지 먼저 표시                
                    GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), _BackTexture, ScaleMode.StretchToFill, false);

                    if (isUpsideDown)
                    {
                        splashTexture = MultipleSplashImages[_currentIndex].SplashImageForUpsideDown;
                    }
                    else
                    {
                        splashTexture = MultipleSplashImages[_currentIndex].SplashImage;
                    }

                    if (_currentSpriteAnimationIndex != -1)
                    {
                        splashSpriteAnimationTexture = MultipleSplashImages[_currentIndex].splashSpriteAniamtion[_currentSpriteAnimationIndex].spriteAnimation;
                    }
                    else
                    {
                        splashSpriteAnimationTexture = null;
                    }

                    // 이미지 지연으로 인해 아직 로드되지 않았으면 종료한다. (이부분에서 계속 걸림)
                    if (splashTexture == null)
                    {
                        _FadeState = EFadeState.FadeExit;
                        return;
                    }

                    // Splash Image 표시
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(_Alpha));
                    GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), splashTexture, ScaleMode.ScaleAndCrop);

                    if (splashSpriteAnimationTexture != null)
                    {
                        // Takes the larger screen-to-image ratio, matching ScaleAndCrop, and draws
                        // the frame as a square centred on screen. For a 1920x1080 screen and a
                        // 1024x1024 image: ratioH 1.875, ratioV 1.055, so a 256-wide frame becomes
                        // 480 and the rect is (720, 300, 480, 480).
                        float ratioH = Screen.width / ((float)splashTexture.width);
                        float ratioV = Screen.height / ((float)splashTexture.height);

                        float dispSize;
                        if (ratioH >= ratioV)
                        {
                            dispSize = ratioH * (splashSpriteAnimationTexture.width);
                        }
                        else
                        {
                            ratioH = ratioV;
                            dispSize = ratioH * (splashSpriteAnimationTexture.width);
                        }

                        GUI.DrawTexture(new Rect((Screen.width * 0.5f) - (dispSize * 0.5f),
                                                 (Screen.height * 0.5f) - (dispSize * 0.5f),
                                                 dispSize, dispSize), splashSpriteAnimationTexture);                        
                    }

                    // Fade In 이미지가 표시가 끝나면 FadeIdle로 전환 한다.
                    if (_Alpha > 1.0f)
                    {
                        _FadeState = EFadeState.FadeIdle;
                        _Alpha = 1.0f;
                    }

                    // FadeOut이 끝나면 다음 이미지로 넘어간다.
                    if (_Alpha < 0)
                    {
                        // 다음 이미지가 있으면 표시한다.
                        if (_currentIndex < MultipleSplashImages.Length - 1)
                        {
                            // Rebuilds the background for the new index before it fades in from 0.
                            _currentIndex++;
                            _currentSpriteAnimationIndex = -1;
                            SetBackground(1.0f);

                            _FadeState = EFadeState.FadeIn;
                            _Alpha = 0.0f;
                        }
                        // 마지막 이미지이면 종료한다.
                        else
                        {
                            _FadeState = EFadeState.FadeExit;
                            _EndSplash = true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }



    /// <summary>
    /// 초기화.
    /// </summary>
    public static void Init()
    {
        // Needs _Self to be set, which Awake does.
        _Self.gameObject.SetActive(true);
    }

    /// <summary>
    /// 종료.
    /// </summary>
    public static void UnInit()
    {
        // Destroys the object, but _Self keeps pointing at the destroyed instance.
        Destroy(_Self.gameObject);
    }

    /// <summary>
    /// Splash 이벤트 처리를 위한 콜백을 등록.
    /// </summary>
    public static void SetCallback(delegateFadeIn _fadeIn, _delegateFadeIdle _fadeIdle, delegateFadeOut _fadeOut)
    {
        // Null arguments are skipped, and the handlers are added with +=, so a handler registered
        // twice runs twice.
        if (_fadeIn != null)
            _FadeInCallback += _fadeIn;
        if (_fadeIdle != null)
            _FadeIdleCallback += _fadeIdle;
        if (_fadeOut != null)
            _FadeOutCallback += _fadeOut;
    }

    /// <summary>
    /// 그레이 배경 설정.
    /// </summary>
    void SetBackground(float alpha)
    {
        // Creates a new 1x1 texture on every call; a BackgroundImage, when set, replaces it
        // instead.
        _BackTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);

        if (MultipleSplashImages[_currentIndex].BackgroundImage == null)
        {
            Color _BackGround = MultipleSplashImages[_currentIndex].BackgroundColor;
            // Overwrites only the alpha of the set's stored BackgroundColor, and writes the result
            // back into the set.
            _BackGround = new Color(_BackGround.r, _BackGround.g, _BackGround.b, alpha);

            MultipleSplashImages[_currentIndex].BackgroundColor = _BackGround;

            for (int i = 1; i <= _BackTexture.width; i++)
            {
                for (int k = 1; k <= _BackTexture.height; k++)
                {
                    _BackTexture.SetPixel(i, k, MultipleSplashImages[_currentIndex].BackgroundColor);
                }
            }
            // Uploads the pixels without mipmaps and marks the texture no longer readable from
            // script.
            _BackTexture.Apply(false, true);
        }
        else
        {
            _BackTexture = MultipleSplashImages[_currentIndex].BackgroundImage;
        }
    }

    /// <summary>
    /// PB_Splash.BeginSplash()로 시작함, Alpha 블렌딩 값을 1로 리턴, FadeInCallback 불러냄.
    /// </summary>
    public static void BeginSplash()
    {
        // Starts from whatever _FadeState and _Alpha hold, which on a fresh component are FadeIn
        // and 0; _Self must already be set by Awake.
        _Self._BeginSplash = true;
        _Self.SetBackground(1.0f);

        if (_FadeInCallback != null)
        {
            Debug.LogWarning("FaseInCallBack");
            _FadeInCallback();
        }
    }
}
