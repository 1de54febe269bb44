/*
 * Exposes device and app queries as string calls into NativeManager, reached through one lazily
 * created shared instance. Each getter sends a fixed command name and returns the native reply as
 * is.
 */
using UnityEngine;

public class NativeCall_System
{
	private static NativeCall_System _Instance;	//자기 자신 객체

	public static NativeCall_System Instance { 
		get {
			if (_Instance == null)
				_Instance = new NativeCall_System();
			return _Instance;
		}
	}

	#region Function
	public string getVersion() { 
		// Off Android or iPhone the native bridge is skipped and a fixed version string is
		// returned instead.
		if (GlobalVar.isAndroidOrIPhonePlatform)
		return NativeManager.Instance.Call("system.getVersion");
		return "1.0.0";
	}

	public string getOsVersion() { 
		return NativeManager.Instance.Call("system.getOsVersion");
	}

	public string getDeviceModel() { 
		return NativeManager.Instance.Call("system.getDeviceModel");
	}

	public string getDeviceLanguage() { 
		return NativeManager.Instance.Call("system.getDeviceLanguage");
	}

	public string getMacAddress() { 
		return NativeManager.Instance.Call("system.getMacAddress");
	}

	public string getDeviceId() { 
		return NativeManager.Instance.Call("system.getDeviceId");
	}

	#endregion
}
