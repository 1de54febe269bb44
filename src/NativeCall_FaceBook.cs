using UnityEngine;

/// <summary>
/// Facebook bridge of the native plugin. The instance is created on first access and reused; each
/// method forwards one "facebook.*" command, and the plugin answers through FaceBookAction.
/// </summary>
public class NativeCall_FaceBook
{
	private static NativeCall_FaceBook _Instance = null;
	public static NativeCall_FaceBook Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new NativeCall_FaceBook();
			}
			return _Instance;
		}
	}

	public void initialization()
	{
		NativeManager.Instance.Call("facebook.initialization");
	}

	public void login()
	{
		NativeManager.Instance.Call("facebook.login");
	}

	public void logOut()
	{
		NativeManager.Instance.Call("facebook.logout");
	}

	public void getUserInfo()
	{
		NativeManager.Instance.Call("facebook.getUserInfo");
	}

	public void getFriendsInfo()
	{
		NativeManager.Instance.Call("facebook.getFriendsInfo");
	}

	/// <summary>
	/// Posts the picture file at path with the message ("path|message").
	/// </summary>
	public void screenshotPostURL(string path, string message = "")
	{
		NativeManager.Instance.Call("facebook.screenshotPostURL", path, message);
	}

	public void invitation()
	{
		NativeManager.Instance.Call("facebook.invitation");
	}
}
