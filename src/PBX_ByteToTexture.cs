// The game's image decoding job (PB_Util.LoadByteToTexture): PNG/JPG bytes to a Texture2D, reported through handlers.
using System.Collections;
using UnityEngine;

public class PBX_ByteToTexture
{
	public delegate void delegateInProgress(int id, float progress);
	public delegate void delegateLoadComplete(int id, Texture2D texture);
	public delegate void delegateError(int id, string error);

	readonly int id;
	readonly byte[] bytes;
	readonly delegateInProgress progressHandler;
	readonly delegateLoadComplete completeHandler;
	readonly delegateError errorHandler;

	public PBX_ByteToTexture(int id, byte[] bytes, delegateInProgress progressHandler, delegateLoadComplete completeHandler, delegateError errorHandler)
	{
		this.id = id;
		this.bytes = bytes;
		this.progressHandler = progressHandler;
		this.completeHandler = completeHandler;
		this.errorHandler = errorHandler;
	}

	public IEnumerator Load()
	{
		// Waiting one frame keeps the decode out of the StartCoroutine call itself, so no handler
		// runs before that call returns.
		yield return null;
		// LoadImage replaces the 2x2 size with the image's own size, so the starting size does not
		// matter.
		Texture2D texture = new Texture2D(2, 2);
		// Null bytes short-circuit before LoadImage; a failed decode stops here without reporting
		// progress or completion.
		if (bytes == null || !texture.LoadImage(bytes))
		{
			if (errorHandler != null)
			{
				errorHandler(id, "cannot decode the image");
			}
			yield break;
		}
		if (progressHandler != null)
		{
			progressHandler(id, 1f);
		}
		if (completeHandler != null)
		{
			completeHandler(id, texture);
		}
	}
}
