using UnityEngine;
using System.Collections;

/// <summary>
/// Application이 시작 된 후 Initialize 되어야 할 Object들이 PB_Initialize를 상속 받은 class에 추가될 내용들
/// </summary>
public class PB_Initialize : MonoBehaviour
{
    /// <summary>
    /// True between a successful Initialize and UnInitialize; OnApplicationQuit uses it to detect a
    /// quit before shutdown ran.
    /// </summary>
    private bool isInit = false;

    private static PB_Initialize _instance = null;
    public static PB_Initialize Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PB_Initialize)) as PB_Initialize;

                if (_instance == null)
                {
                    PBX_LOG.LogError("PB_Initialize instance is null!");
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Lives across scene loads so the _Run coroutine survives.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(this);

        StartCoroutine(_Run());
    }

    void OnApplicationQuit()
    {
        if (isInit == true)
        {
            PBX_LOG.LogWarning("Abnormal Initialize quit!");
            UnInitialize();
        }
    }

    private bool Initialize()
    {
        PB_Display2D.Init();
        PB_Audio.Init();

        isInit = true;

        return isInit;
    }

    public void UnInitialize()
    {
        if (isInit == true)
        {
            PB_Audio.UnInit();
            PB_Display2D.UnInit();
        }

        isInit = false;
    }

    IEnumerator _Run()
    {
        // Subsystems are not started until PB_Application reports ready.
        while (PB_Application.IsReady == false)
            yield return null;

        if (Initialize() == true)
        {
            PBX_LOG.LogDebug("== Application starting ==");
            // UnInitialize clears isInit, and DoRun's own uninit calls it too, so its state is
            // kept before the run for the Quit check.
            bool wasInit = isInit;
            yield return StartCoroutine(PB_Application.DoRun());

            PBX_LOG.LogDebug("== Application shutting down ==");
            UnInitialize();

            if (wasInit == true)
                Application.Quit();
        }
        else
        {
            PBX_LOG.LogError("Failed to Initialize!");
            // Initialize always returns true, so this branch cannot run as written.
            if (isInit == true)
                Application.Quit();
        }
    }
}
