/*
 * Downloads an asset bundle from a URL with Unity's WWW, either through the version-keyed cache or
 * directly, and reports progress, failure or completion to a delegate, tagging each callback with
 * the caller's id. Each LoadAssetBundles overload stores the request and starts its matching
 * coroutine. While a download is live, Update forwards the WWW as progress every frame. On success
 * both paths dispose and clear the WWW right after the completion callback, so the delegate must
 * use the result inside that call.
 */
using UnityEngine;
using System.Collections;

public class AssetBundlesLoader : MonoBehaviour
{
	#region variables

	/// <summary>
	/// Receives the progress, failure and completion callbacks; when it is null, the download runs
	/// without reporting.
	/// </summary>
	private AssetBundlesLoaderDelegate _delegate;

	private int id;
	private string bundleUrl;
	private int version;

	/// <summary>
	/// Non-null only from the start of a download until it fails or the completion callback
	/// returns; Update and GetWWW read it.
	/// </summary>
	private WWW www;

	#endregion

	#region constructor
	public void LoadAssetBundles(int _id, string _bundleUrl, int _version,
	                             AssetBundlesLoaderDelegate __delegate)
	{
		id = _id;
		bundleUrl = _bundleUrl;
		version = _version;
		_delegate = __delegate;
		// Clearing it here stops Update from reporting an earlier download before the coroutine
		// assigns the new one.
		www = null;

		StartCoroutine(DownloadAndCache());
	}

	public void LoadAssetBundles(int _id, string _bundleUrl,
	                             AssetBundlesLoaderDelegate __delegate)
	{
		id = _id;
		bundleUrl = _bundleUrl;
		version = 0;
		_delegate = __delegate;
		www = null;

		StartCoroutine(NonCachingLoad());
	}
	#endregion

	#region system
	void Start()
	{

	}
	void Update()
	{
		if (_delegate != null && www != null)
			_delegate.OnProgressInAssetBundles(id, www);
	}
	#endregion

	#region method
	public WWW GetWWW()
	{
		return www;
	}
	#endregion

	#region coroutine
	private IEnumerator NonCachingLoad()
	{
		// Only spaces are percent-encoded; for example "a b.unity3d" becomes "a%20b.unity3d".
		bundleUrl = bundleUrl.Replace(" ".ToString(), @"%20");
		
		www = new WWW(bundleUrl);
		yield return www;
		if (www == null) {
			Debug.Log ("ERROR bundle url - " + bundleUrl);
			Debug.LogError("null www");
			if (_delegate != null)
				_delegate.OnFailedInAssetBundles(id, "null");
			yield break;
		}
		if (www.error != null) {
			Debug.Log ("ERROR bundle url - " + bundleUrl);
			Debug.LogError(www.error);
			// The error text is copied before Dispose because the failure callback runs after the
			// WWW is released.
			string errorMsg = www.error;

			www.Dispose();
			www = null;

			if (_delegate != null)
				_delegate.OnFailedInAssetBundles(id, errorMsg);
		} else {
			if (_delegate != null)
				_delegate.OnCompletedInAssetBundles(id, www);
			
			// The WWW is released here, so the completion callback is the only chance to read its
			// contents.
			ClearWWW();
		}

	}
	public void ClearWWW() {
		if (www != null) {
			www.Dispose();
			www = null;
		}
	}

	private IEnumerator DownloadAndCache()
	{
		bundleUrl = bundleUrl.Replace(" ".ToString(), @"%20");
		
		Debug.Log ("bundle url - " + bundleUrl);
		
		// check caching is enabled and ready
		if (Caching.enabled)
		{
			// Waits one frame at a time until the cache can be used.
			while (!Caching.ready)
				yield return null;
			
			// if enabled and ready, load the assetbundle with WWW.LoadFromCacheOrDownload
			Debug.Log("WWW.LoadFromCacheOrDownload");
			// The version decides which cached copy is valid; a bundle cached under another
			// version is downloaded again.
			www = WWW.LoadFromCacheOrDownload(bundleUrl, version);
		}
		else
		{
			// if caching is diabled, load the assetbundle with a standard WWW call
			www = new WWW(bundleUrl);
		}

		// wait for the download to complete and check for errors
		yield return www;
		if (www.error != null)
		{
			
			Debug.LogError(www.error);
			
			if (_delegate != null)
				_delegate.OnFailedInAssetBundles(id, www.error);

			www.Dispose();
			www = null;

			yield break;
		}
		if (_delegate != null)
			_delegate.OnCompletedInAssetBundles(id, www);

		www.Dispose();
		www = null;
	}
	#endregion
}
