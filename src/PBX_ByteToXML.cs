// The game's XML decoding job (PB_Util.LoadByteToXML): XML bytes to an object of the given type (XmlSerializer).
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

public class PBX_ByteToXML
{
	public delegate void delegateInProgress(int id, float progress);
	public delegate void delegateLoadComplete(int id, object result);
	public delegate void delegateError(int id, string error);

	readonly int id;
	readonly byte[] bytes;
	readonly Type type;
	readonly delegateInProgress progressHandler;
	readonly delegateLoadComplete completeHandler;
	readonly delegateError errorHandler;

	public PBX_ByteToXML(int id, byte[] bytes, Type type, delegateInProgress progressHandler, delegateLoadComplete completeHandler, delegateError errorHandler)
	{
		this.id = id;
		this.bytes = bytes;
		this.type = type;
		this.progressHandler = progressHandler;
		this.completeHandler = completeHandler;
		this.errorHandler = errorHandler;
	}

	/// <summary>The object that XmlSerializer reads from the bytes.</summary>
	public static object Deserialize(byte[] bytes, Type type)
	{
		// A new serializer is built on each call; a malformed document or a type the serializer
		// cannot handle throws out of this method to the caller.
		XmlSerializer serializer = new XmlSerializer(type);
		using (MemoryStream stream = new MemoryStream(bytes))
		{
			return serializer.Deserialize(stream);
		}
	}

	public IEnumerator Load()
	{
		// As in the texture job, the work starts one frame later, so no handler runs inside the
		// StartCoroutine call.
		yield return null;
		object result;
		// C# allows no yield inside a try that has a catch, so only the parse sits in the try and
		// the handlers run after it; an exception from a handler is therefore not reported as a
		// parse error.
		try
		{
			result = Deserialize(bytes, type);
		}
		catch (Exception e)
		{
			if (errorHandler != null)
			{
				errorHandler(id, e.Message);
			}
			yield break;
		}
		if (progressHandler != null)
		{
			progressHandler(id, 1f);
		}
		if (completeHandler != null)
		{
			completeHandler(id, result);
		}
	}
}
