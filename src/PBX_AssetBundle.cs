// The game's asset bundle job (PB_Util.LoadAssetBundle): a bundle from a URL (WWW) or from bytes, reported through handlers.
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads one asset bundle either from a URL or from bytes, chosen by which constructor built it;
/// the id given to the constructor is passed back to every handler so one handler can serve several
/// jobs.
/// </summary>
public class PBX_AssetBundle
{
	public delegate void delegateInProgress(int id, float progress);
	public delegate void delegateLoadComplete(int id, AssetBundle assetBundle);
	public delegate void delegateOnError(int id, string error);

	readonly int id;
	readonly string url;
	readonly byte[] data;
	readonly delegateInProgress progressHandler;
	readonly delegateLoadComplete completeHandler;
	readonly delegateOnError errorHandler;

	public PBX_AssetBundle(int id, string url, delegateInProgress progressHandler, delegateLoadComplete completeHandler, delegateOnError errorHandler)
	{
		this.id = id;
		this.url = url;
		this.progressHandler = progressHandler;
		this.completeHandler = completeHandler;
		this.errorHandler = errorHandler;
	}

	public PBX_AssetBundle(int id, byte[] data, delegateInProgress progressHandler, delegateLoadComplete completeHandler, delegateOnError errorHandler)
	{
		this.id = id;
		this.data = data;
		this.progressHandler = progressHandler;
		this.completeHandler = completeHandler;
		this.errorHandler = errorHandler;
	}

	public IEnumerator Load()
	{
		AssetBundle bundle;
		// Only the URL constructor sets url, so a null url selects the bytes branch; a null url
		// given to that constructor also lands there and ends in the "no asset bundle data" error.
		if (url != null)
		{
			WWW www = new WWW(url);
			// Progress is reported once per frame while the download runs.
			while (!www.isDone)
			{
				if (progressHandler != null)
				{
					progressHandler(id, www.progress);
				}
				yield return null;
			}
			if (!string.IsNullOrEmpty(www.error))
			{
				if (errorHandler != null)
				{
					errorHandler(id, www.error);
				}
				// On error neither the final progress nor the complete handler runs.
				yield break;
			}
			bundle = www.assetBundle;
		}
		else
		{
			if (data == null || data.Length == 0)
			{
				if (errorHandler != null)
				{
					errorHandler(id, "no asset bundle data");
				}
				yield break;
			}
			// The engine stand-in does not read bundle contents: a bundle made from bytes is a blank one.
			bundle = new AssetBundle();
			// For id 7 the name is "bundle7".
			bundle.name = "bundle" + id;
		}
		if (progressHandler != null)
		{
			progressHandler(id, 1f);
		}
		if (completeHandler != null)
		{
			completeHandler(id, bundle);
		}
	}
}
