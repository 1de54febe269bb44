/*
 * Provides a persistent host for coroutines behind static helpers. Awake stores the instance in
 * _Self, and Start keeps it across scene loads and sets IsStart. Each static method builds a
 * worker object from an id, its inputs and handlers, then starts that object's coroutine on _Self
 * and returns at once; results arrive later through the handlers. The two nested classes delay a
 * handler call to the end of the frame or by a number of seconds, passing back the id and the
 * extra arguments.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This is helping class. 
/// 실제 로드 방법은 PBX_LOADER를 상속받는 class에서 처리 된다.
/// </summary>
public class PB_Util : MonoBehaviour
{
    //class define

    #region PBX_WaitEndFrameClass

    public class PBX_WaitEndFrameClass
    {
        /// <summary>
        /// The handler receives the id and arguments given to the constructor, so one method can
        /// serve several pending waits.
        /// </summary>
        public delegate void deleagteWaitForEndOfFrame(int id, object[] param);

        private int mID = (int)(-1);
        private deleagteWaitForEndOfFrame mHandler = null;
        private object[] mParam = null;

        /// <summary>
        /// With no extra arguments, params gives an empty array rather than null.
        /// </summary>
        public PBX_WaitEndFrameClass(int id, deleagteWaitForEndOfFrame handler, params object[] param)
        {
            mID = id;
            mHandler = handler;
            mParam = param;
        }

        /// <summary>
        /// The handler runs after the current frame has rendered; with a null handler the wait just
        /// ends.
        /// </summary>
        public IEnumerator OnWaitEndFrame()
        {
            yield return new WaitForEndOfFrame();

            if (mHandler != null)
            {
                mHandler(mID, mParam);
            }
        }
    }

    #endregion


    #region PBX_WaitForSecondsClass

    public class PBX_WaitForSecondsClass
    {
        public delegate void deleagteWaitForSeconds(int id, object[] param);

        private int mID = (int)(-1);
        private float mSeconds = 0;
        private deleagteWaitForSeconds mHandler = null;
        private object[] mParam = null;

        public PBX_WaitForSecondsClass(int id, float seconds, deleagteWaitForSeconds handler, params object[] param)
        {
            mID = id;
            mHandler = handler;
            mParam = param;
            mSeconds = seconds;
        }

        public IEnumerator OnWaitForSeconds()
        {
            // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the handler is never
            // reached.
            yield return new WaitForSeconds(mSeconds);

            if (mHandler != null)
            {
                mHandler(mID, mParam);
            }
        }
    }

    #endregion






    /// <summary>
    /// Every static method dereferences this, so none of them may run before this component's
    /// Awake.
    /// </summary>
    private static PB_Util _Self = null;
    /// <summary>
    /// Set once in Start and never cleared.
    /// </summary>
    private static bool mIsStart = false;

    public static bool IsStart
    {
        get
        {
            return mIsStart;
        }
    }


    // Use this for initialization
    void Start()
    {
        // Keeps the coroutine host alive across scene loads, so coroutines it runs are not stopped
        // by a scene change.
        DontDestroyOnLoad(this);
        mIsStart = true;
    }

    void Awake()
    {
        _Self = this;
    }

    /// <summary>
    /// The only loader that returns its worker, so the caller can keep a reference to it.
    /// </summary>
    public static PBX_WWW LoadFromWWW(
        int id,
        string _url,
        PBX_WWW.delegateInProgress progressHandler,
        PBX_WWW.delegateLoadComplete completeHandler,
        PBX_WWW.delegateError errorHandler)
    {
        PBX_WWW _www = new PBX_WWW(id, _url, progressHandler, completeHandler, errorHandler);

        _Self.StartCoroutine(_www.Load());

        return _www;
    }


    /// <summary>
    /// Two overloads build the asset bundle worker either from a URL or from bytes already in
    /// memory.
    /// </summary>
    public static void LoadAssetBundle(int id,
        string url,
        PBX_AssetBundle.delegateInProgress progressHandler,
        PBX_AssetBundle.delegateLoadComplete doneHandler,
        PBX_AssetBundle.delegateOnError errorHandler)
    {
        PBX_AssetBundle _assetBundle = new PBX_AssetBundle(id, url, progressHandler, doneHandler, errorHandler);
        _Self.StartCoroutine(_assetBundle.Load());
    }

    public static void LoadAssetBundle(int id,
        byte[] data,
        PBX_AssetBundle.delegateInProgress progressHandler,
        PBX_AssetBundle.delegateLoadComplete doneHandler,
        PBX_AssetBundle.delegateOnError errorHandler)
    {
        PBX_AssetBundle _assetBundle = new PBX_AssetBundle(id, data, progressHandler, doneHandler, errorHandler);
        _Self.StartCoroutine(_assetBundle.Load());
    }


    public static void LoadFromZIP(int id,
        string path,
        string outpath,
        string password,
        DRATERIA_ZIP.delegateGetEntryCount entrycountHandler,
        DRATERIA_ZIP.delegateEntryProgress entryProgressHandler,
        DRATERIA_ZIP.delegateEntryComplete entryComplete,
        DRATERIA_ZIP.delegateZIPComplete completeHandler,
        DRATERIA_ZIP.delegateError errorHandler)
    {
        // Output path and password are set before decompression starts, since the coroutine is
        // created only afterwards.
        DRATERIA_ZIP _zip = new DRATERIA_ZIP(id, path);

        _zip.SetOutputPath(outpath);
        _zip.SetPassword(password);

        _Self.StartCoroutine(_zip.DecompressAsync(entrycountHandler, entryProgressHandler, entryComplete, completeHandler, errorHandler));
    }

    public static void LoadFromZIP(int id,
        byte[] bytes,
        string outpath,
        string password,
        DRATERIA_ZIP.delegateGetEntryCount entrycountHandler,
        DRATERIA_ZIP.delegateEntryProgress entryProgressHandler,
        DRATERIA_ZIP.delegateEntryComplete entryComplete,
        DRATERIA_ZIP.delegateZIPComplete completeHandler,
        DRATERIA_ZIP.delegateError errorHandler)
    {
        DRATERIA_ZIP _zip = new DRATERIA_ZIP(id, bytes);
        _zip.SetOutputPath(outpath);
        _zip.SetPassword(password);

        _Self.StartCoroutine(_zip.DecompressAsync(entrycountHandler, entryProgressHandler, entryComplete, completeHandler, errorHandler));
    }

    public static void LoadFromZIP(int id,
        byte[] bytes,
        string outpath,
        string password,
        string[] ignoreFilter,
        DRATERIA_ZIP.delegateGetEntryCount entrycountHandler,
        DRATERIA_ZIP.delegateEntryProgress entryProgressHandler,
        DRATERIA_ZIP.delegateEntryComplete entryComplete,
        DRATERIA_ZIP.delegateZIPComplete completeHandler,
        DRATERIA_ZIP.delegateError errorHandler)
    {
        DRATERIA_ZIP _zip = new DRATERIA_ZIP(id, bytes);
        _zip.SetOutputPath(outpath);
        _zip.SetPassword(password);
        // Like the byte overload above, but also passes the ignore filter to the archive before
        // decompressing.
        _zip.SetIgnoreFilter(ignoreFilter);

        _Self.StartCoroutine(_zip.DecompressAsync(entrycountHandler, entryProgressHandler, entryComplete, completeHandler, errorHandler));
    }

    //! Useage
    //! PB_Util.WaitEndFrame(0, OnWaitEndFrame, "create", 10.0, 11.0 );
    public static void WaitEndFrame(int id, PBX_WaitEndFrameClass.deleagteWaitForEndOfFrame handler, params object[] param)
    {
        // For WaitEndFrame(0, h, "create", 10.0, 11.0), h is later called as h(0, { "create",
        // 10.0, 11.0 }).
        PBX_WaitEndFrameClass _wait = new PBX_WaitEndFrameClass(id, handler, param);

        _Self.StartCoroutine(_wait.OnWaitEndFrame());
    }

    //! Useage
    //! PB_Util.WaitSeconds(0, 10.0f, OnWaitEnded, "create", 10.0, 11.0 );
    public static void WaitSeconds(int id, float seconds, PBX_WaitForSecondsClass.deleagteWaitForSeconds handler, params object[] param)
    {
        // Same pattern as WaitEndFrame, but the handler fires after the given number of seconds.
        PBX_WaitForSecondsClass _wait = new PBX_WaitForSecondsClass(id, seconds, handler, param);

        _Self.StartCoroutine(_wait.OnWaitForSeconds());
    }


    public static void LoadByteToTexture(int _ID,
        byte[] _Bytes,
        PBX_ByteToTexture.delegateInProgress _ProgressHandler,
        PBX_ByteToTexture.delegateLoadComplete _CompleteHandler,
        PBX_ByteToTexture.delegateError _ErrorHandler)
    {
        PBX_ByteToTexture ByteToTexture = new PBX_ByteToTexture(_ID, _Bytes, _ProgressHandler, _CompleteHandler, _ErrorHandler);
        _Self.StartCoroutine(ByteToTexture.Load());
    }

    public static void LoadByteToXML(int _ID,
        byte[] _Bytes,
        System.Type _Type,
        PBX_ByteToXML.delegateInProgress _ProgressHandler,
        PBX_ByteToXML.delegateLoadComplete _CompleteHandler,
        PBX_ByteToXML.delegateError _ErrorHandler)
    {

        // The target type is handed to the worker together with the bytes; the handlers report
        // progress, completion or error.
        PBX_ByteToXML _ByteToXML = new PBX_ByteToXML(_ID, _Bytes, _Type, _ProgressHandler, _CompleteHandler, _ErrorHandler);
        _Self.StartCoroutine(_ByteToXML.Load());
    }

}
