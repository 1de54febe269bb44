/*
 * Keeps one persistent instance that picks the login platform and the game and download hosts at
 * startup, then moves between build scenes 0 and 1. Init checks reachability and shows the intro
 * prefab. It then either runs StoveManager initialization and config fetch through success and
 * failure callbacks, or reads the hosts from the Description attributes of the two selected enum
 * values. Each path that completes ends in GetConfigFin, which sets configFinishedState.
 * MoveFirstScene clears session state and reloads scene 0, whose finished load calls Init again.
 * ReceiveToken stores a caller's callback and requests a token, retrying through its private
 * overload.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

/// <summary>
/// selectedServer 설정하면 정상적인 상태로 접속이 된다.
/// </summary>
public class SelectServer : MonoBehaviour
{
    /// <summary>
    /// GetClientServer copies the selected member's Description into CONNECT_HOST by reading index
    /// 0, so every member needs a DescriptionAttribute.
    /// </summary>
    public enum eConnectServerList
    {
        [Description("")]
        DIRECT_INPUT = 0,           /* 수동 입력 */
        [Description("inspect.server.example")]
        INSPECTION_SERVER,          /* 점검서버 */  
        [Description("192.168.0.26")]
        TEST_hanpsy,                /* 테스트 */
        [Description("192.168.0.43")]
        TEST_ldh_ipv4,              /* 테스트 ipv4 */
        [Description("f280::b0b0:b28e:7a0f:dd2%11")]
        TEST_ldh_ipv6,              /* 테스트 ipv6 */
        [Description("203.0.113.10")]
        TEST_OPEN_URL,              /* 테스트 오픈서버 */
        [Description("203.0.113.11")]
        TEST_DIRECT_CONNECT,        /* 테스트 게임 서버로 직접 연결 */    
        [Description("203.0.113.12")]
        TEST_QA_CONNECT,            /* QA 게임서버로 직접 연결 */
        [Description("test.server.example")]
        TEST_LIVE_SERVER,           /* 테스트 라이브 서버 */
        [Description("203.0.113.13")]
        TOOL_TEST_SERVER,           /* 테스트 툴(운영툴) 서버 */       
        [Description("release.server.example")]
        RELEASE_GAMESERVER_IOS,     /* 릴리즈 서버 IOS */
    }
    
    /// <summary>
    /// Read the same way by GetClientServer to fill FTP_HOST, so each member also needs a
    /// DescriptionAttribute.
    /// </summary>
    public enum eConnectFTPServerList
    {
        [Description("http://download.server.example/qa/")]
        TEST_QA_FTP = 0,            /* QA FTP SERVER */
        [Description("http://203.0.113.10/ttd/image/")]
        TEST_FTP,                   /* TEST FTP SERVER */
        [Description("http://cdn-release.server.example/ttd/image/")]
        RELEASE_FTP,                /* RELEASE FTP SERVER */
        [Description("http://cdn-inspect.server.example/ttd/image/")]
        INSPECTION_FTP,             /* INSPECTION FTP SERVER */
    }

    /// <summary>
    /// Backing field for inst; the first Awake assigns it, and it decides which copy survives.
    /// </summary>
    static SelectServer _inst;

    /// <summary>
    /// Both selections are read only in GetClientServer, so changing them has no effect until Init
    /// runs again.
    /// </summary>
    public eConnectServerList __selectedServer;
    public eConnectFTPServerList __ftpServer;

    /// <summary>
    /// Only GetClientServer assigns these here; the StoveManager config success path goes to
    /// GetConfigFin without touching them.
    /// </summary>
    public string CONNECT_HOST = string.Empty;
    public string FTP_HOST = string.Empty;

    private LoginPlattform loginPlattform;

    public bool __useGetConfig;                      //Stove GetConfig 사용여부
    public bool __useStove = false;                  //Stove 사용여부
    public ApplicationIdentifier applicationIdentifier = ApplicationIdentifier.iPhone;       //Stove 앱 플랫폼 체크

    [HideInInspector]
    public bool isNetworkError = false;              //네트워크 에러 판단

    public StoveManager.finishedHandler retokenCallBack;

    private GameObject objNetworkErrorPopup;
    /// <summary>
    /// retryCount is incremented before the comparison: calls 1 to 9 send a request, and the tenth
    /// call (10 &lt; 10 is false) falls back to the enum hosts.
    /// </summary>
    private int maxRetryCount = 10, retryCount;
    /// <summary>
    /// Becomes true only in GetClientServer, so GetConfigFin can log which source supplied the
    /// config.
    /// </summary>
    private bool isPcSetting = false;
    private bool _isConfigSetFinished;

    /// <summary>
    /// Falls back to a scene search when no Awake has assigned the instance yet.
    /// </summary>
    public static SelectServer inst
    {
        get
        {
            if (_inst == null)
                _inst = FindObjectOfType(typeof(SelectServer)) as SelectServer;

            return _inst;
        }
    }

    public LoginPlattform getLoginPlattform
    {
        get
        {
            return loginPlattform;
        }
    }

    /// <summary>
    /// The first instance persists across scene loads and runs Init. Any later copy destroys its
    /// whole GameObject, not just this component.
    /// </summary>
    void Awake()
    {
        if (_inst == null)
        {
            UnityEngine.Debug.LogWarning("Awake()");
            _inst = this;
            DontDestroyOnLoad(this);
            Init();            
        }
        else if (_inst != this)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Init runs again after every return to scene 0. Game info and TextManager load first because
    /// the error popup needs GetText. The two early returns leave configFinishedState at its
    /// previous value.
    /// </summary>
    public void Init()
    {
        GlobalVar.isFirstScene = true;

        GameInfo.AutoLoad(null);

        TextManager.Instance.Init();

        //---------- 네트워크 에러 여부 체크 -----------//
        if (Application.internetReachability == NetworkReachability.NotReachable || Input.GetKeyDown(KeyCode.N))
        {
            this.isNetworkError = true;
            this.ShowNetworkErrorPopup();
            return;
        }

        if (MainSystemManager.Instance.startPrefabIndex != MainSystemManager.PREFAB_INDEX.INTRO)
        {
            MainSystemManager.ChangePrefab(MainSystemManager.Instance.startPrefabIndex);
            return;
        }

        // The intro prefab starts playing before the config work, so it runs while the hosts are
        // resolved.
        GameObject obj = MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.INTRO);
        obj.GetComponentInChildren<IntroProduction>().corStart();

        isPcSetting = false;
        UnityEngine.Debug.LogWarning("Init()");
        //SERVER CHECK START
        configFinishedState = false;

        // configFinishedState was just cleared, so pollers wait for GetConfigFin. The reported
        // platform is Stove only on mobile, but StoveInit runs whenever __useStove is set,
        // whatever the platform.
        if (__useStove && GlobalVar.isAndroidOrIPhonePlatform)
            loginPlattform = LoginPlattform.Stove;
        else
            loginPlattform = LoginPlattform.PC;

        if (__useStove)
        {
            StoveInit();
        }
        else
        {
            GetClientServer();
            GetConfigFin();
        }
    }

    void StoveInit()
    {
        // GetConfig is passed as the success handler and StoveInit itself as the failure handler,
        // so a failed initialization is retried with no limit.
        StoveManager.inst.Initialize(new StoveManager.finishedHandler(GetConfig), new StoveManager.finishedHandler(StoveInit));
    }

    /// <summary>
    /// The config fetch runs only when __useGetConfig is set on mobile. Its failure handler
    /// re-enters here and counts toward maxRetryCount.
    /// </summary>
    void GetConfig()
    {
        if (__useGetConfig && GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (++retryCount < maxRetryCount)
            {
                StoveManager.inst.GetConfig(new StoveManager.finishedHandler(GetConfigFin), new StoveManager.finishedHandler(GetConfig));
                return;
            }
        }

        GetClientServer();
        GetConfigFin();
    }

    void GetClientServer()
    {
        // Looks up the enum field by its name. For example, INSPECTION_SERVER resolves the field
        // "INSPECTION_SERVER", and that field's Description text becomes CONNECT_HOST.
        DescriptionAttribute[] serverAttributes = (DescriptionAttribute[])__selectedServer.GetType().GetField(__selectedServer.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
        CONNECT_HOST = serverAttributes[0].Description;

        DescriptionAttribute[] ftpAttributes = (DescriptionAttribute[])__ftpServer.GetType().GetField(__ftpServer.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
        FTP_HOST = ftpAttributes[0].Description;

        isPcSetting = true;
    }

    /// <summary>
    /// Every completed config path ends here, clearing isNetworkError and raising
    /// configFinishedState.
    /// </summary>
    void GetConfigFin()
    {
        if (isPcSetting)
            UnityEngine.Debug.LogWarning("GET CONFIG FROM APP SETTING");
        else
            UnityEngine.Debug.LogWarning("GET CONFIG FROM STOVE SERVER");

        isNetworkError = false;
        //SERVER CHECK FINISHED
        configFinishedState = true;
    }
    
    public void MoveNextScene()
    {
        StartCoroutine(this.corMoveNextLevel());
    }

    /// <summary>
    /// Prefabs are removed first. The two end-of-frame waits let Unity's deferred Destroy finish
    /// before build index 1 loads. lifeCycle is activated only after the load is done.
    /// </summary>
    System.Collections.IEnumerator corMoveNextLevel()
    {
        MainSystemManager.RemovePrefabAll();

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        UnityEngine.AsyncOperation async = Application.LoadLevelAsync(1);

        yield return async;
        
        if( async.isDone )
        {
            Debug.Log("1 Scene Load Fin");

            NativeManager.Instance.lifeCycle.SetActive(true);
        }
    }

    /// <summary>
    /// Hides any indicators, drops a connected game server, resets the event popup and error flags,
    /// and stops BGM before reloading scene 0.
    /// </summary>
    public void MoveFirstScene()
    {
        Indicator dotIndicator   = Indicator.inst;
        IndicatorInfinite infIndicator  = IndicatorInfinite.inst;

        if( dotIndicator != null )
            Indicator.inst.Hide();

        if( infIndicator != null )
            IndicatorInfinite.inst.Hide();

        // 마지막으로 실행된 이벤트 팝업 리셋
        GlobalVar.isOpenedEventPopups = false;

        //게임서버와 연결되어 있는 상태라면 접속 종료
        if(BRIVONOR.Singleton<BRIVONOR.Network>.Instance.GameServer != null && 
           BRIVONOR.Singleton<BRIVONOR.Network>.Instance.GameServer.Connected)
        {
            BRIVONOR.Singleton<BRIVONOR.Network>.Instance.DisconnectTo( BRIVONOR.ServerType.GameServer );
        }

        inst.isNetworkError = false;

        MainSystemManager.RemovePrefabAll();
        if (AudioSystem.inst != null) AudioSystem.inst.StopBGM();        

        StartCoroutine(this.corMoveFirstLevel());
    }

    /// <summary>
    /// lifeCycle is switched off before index 0 loads. The Init call afterwards restarts the whole
    /// startup flow on this surviving instance.
    /// </summary>
    System.Collections.IEnumerator corMoveFirstLevel()
    {
        MainSystemManager.RemovePrefabAll();

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        NativeManager.Instance.lifeCycle.SetActive(false);

        UnityEngine.AsyncOperation async = Application.LoadLevelAsync(0);

        yield return async;
        
        if( async.isDone )
        {
            Debug.Log("0 Scene Load Fin");
            Init();
        }
    }

    public void ShowNetworkErrorPopup()
    {
        // The popup's confirm button is wired to NetworkErrorRetry.
        GameObject popup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
        AlertPopup comp = popup.GetComponent<AlertPopup>();
        comp.Init(string.Empty, TextManager.GetText("txtNetworkErrorQuestion_relogin") + TextManager.GetText("txtErrorCode_0000"), TextManager.GetText("txtCommonYes"), NetworkErrorRetry);
    }

    /// <summary>
    /// While still unreachable, this reopens the popup, so the user stays in this loop until
    /// connectivity returns. Once reachable, it restarts the game from scene 0.
    /// </summary>
    void NetworkErrorRetry()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowNetworkErrorPopup();
        }
        else
        {
            //로그인, 재실행
            this.MoveFirstScene();
        }
    }

    /// <summary>
    /// Flag polled by other code. Init sets it false and GetConfigFin sets it true.
    /// </summary>
    public bool configFinishedState
    {
        get
        {
            return _isConfigSetFinished;
        }
        set
        {
            _isConfigSetFinished = value;
        }
    }

    /// <summary>
    /// The callback is stored so the private overload can reuse it on retry. On mobile with
    /// __useStove, each failed token request retries with no limit. Otherwise the callback is
    /// invoked at once, if one was given.
    /// </summary>
    public void ReceiveToken(StoveManager.finishedHandler __success)
    {
        retokenCallBack = __success;

        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (__useStove)
                StoveManager.inst.GetGameToken(retokenCallBack, new StoveManager.finishedHandler(ReceiveToken));

            else if (!__useStove && retokenCallBack != null)
                retokenCallBack();
        }
        else
        {
            if (retokenCallBack != null)
                retokenCallBack();
        }
    }

    /// <summary>
    /// Failure handler for GetGameToken. It uses the stored retokenCallBack, so a newer public call
    /// replaces the callback for any pending retry.
    /// </summary>
    private void ReceiveToken()
    {
        if (GlobalVar.isAndroidOrIPhonePlatform)
        {
            if (__useStove)
                StoveManager.inst.GetGameToken(retokenCallBack, new StoveManager.finishedHandler(ReceiveToken));

            else if (!__useStove && retokenCallBack != null)
                retokenCallBack();
        }
        else
        {
            if (retokenCallBack != null)
                retokenCallBack();
        }
    }
}
