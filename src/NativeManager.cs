/*
 * Keeps one persistent instance that owns a Java-side proxy object and forwards string commands to
 * it. Awake keeps the first instance across scene loads, destroys later duplicates, and fetches
 * the proxy through the Java class's static getInstance. Call turns each argument into a string
 * and joins them with "|". It passes the command and the joined text to the proxy's request method
 * and returns its string reply.
 */
using UnityEngine;
using System;

/// <summary>
/// NativeManager 
/// 하는 일
/// 1. 모든 NativeManger 들을 모아 관리
/// 2. NativeCall 을 일일이 클래스화 해서 사용
/// </summary>
public class NativeManager : MonoBehaviour
{
	private static NativeManager _Instance;
	public GameObject lifeCycle = null;
	
	public static NativeManager Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType<NativeManager>();
			}

			return _Instance;
		}

	}
	
	void Awake()
	{
		if (_Instance == null) {
			_Instance = this;
			DontDestroyOnLoad(gameObject);
		}else if (_Instance != this) {
			Destroy(gameObject);
		}

        AndroidProxyClass = new AndroidJavaClass("com.cyrotix.nativemanager.NativeManager");
        try
        {
            //프록시 넣기
            AndroidProxy = AndroidProxyClass.CallStatic<AndroidJavaObject>("getInstance");
            if (AndroidProxy != null){
                Debug.LogWarning("AndroidProxy NOT NULL!!");
            }
        }finally{
            if(AndroidProxyClass != null){
                ((IDisposable)AndroidProxyClass).Dispose();
            }
        }
	}

    // Native 에게 명령
    public string Call(string command, params object[] args)
    {
		string[] strArgs = new string[args.Length];
		int index = 0;
		foreach (var item in args) {
			// For example, Call("x", "gold", 5) sends "gold|5"; a null argument throws here.
			strArgs[index++] = item.ToString();
		}
		
        return AndroidProxy.Call<string>("request", new object[] {command, string.Join("|", strArgs)});
    }

    private AndroidJavaClass AndroidProxyClass;
    private AndroidJavaObject AndroidProxy;

    void OnGUI(){
        
    }
}
