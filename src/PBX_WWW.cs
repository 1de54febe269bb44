// The game's WWW download job (PB_Util.LoadFromWWW): runs one WWW and reports progress, completion or the error.
using System.Collections;
using UnityEngine;

public class PBX_WWW
{
	public delegate void delegateInProgress(int id, float progress);
	public delegate void delegateLoadComplete(int id, WWW www);
	public delegate void delegateError(int id, string error);

	readonly int id;
	readonly string url;
	readonly delegateInProgress progressHandler;
	readonly delegateLoadComplete completeHandler;
	readonly delegateError errorHandler;

	public PBX_WWW(int id, string url, delegateInProgress progressHandler, delegateLoadComplete completeHandler, delegateError errorHandler)
	{
		this.id = id;
		this.url = url;
		this.progressHandler = progressHandler;
		this.completeHandler = completeHandler;
		this.errorHandler = errorHandler;
	}

	/// <summary>
	/// Load yields one step per frame while the download runs, so it must be iterated as a
	/// coroutine or by a caller that keeps stepping it; each step reports the current progress if a
	/// progress handler was given.
	/// </summary>
	public IEnumerator Load()
	{
		WWW www = new WWW(url);
		while (!www.isDone)
		{
			if (progressHandler != null)
			{
				progressHandler(id, www.progress);
			}
			yield return null;
		}
		// A failed download ends here. It reports only the error, so a single Load reaches at most
		// one of errorHandler and completeHandler.
		if (!string.IsNullOrEmpty(www.error))
		{
			if (errorHandler != null)
			{
				errorHandler(id, www.error);
			}
			yield break;
		}
		// The loop stops as soon as isDone is true without reporting again, so this reports 1
		// before completion.
		if (progressHandler != null)
		{
			progressHandler(id, 1f);
		}
		if (completeHandler != null)
		{
			completeHandler(id, www);
		}
	}
}
