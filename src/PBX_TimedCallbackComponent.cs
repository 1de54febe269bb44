// The game's one-shot timer component (PB_Audio): calls a handler with its parameters once the time is up.
using UnityEngine;

public class PBX_TimedCallbackComponent : MonoBehaviour
{
	public delegate void delegateOnTimeout(PBX_TimedCallbackComponent sender, params object[] values);

	delegateOnTimeout handler;
	float remaining;
	bool running;

	/// <summary>The parameters given to Begin, handed to the handler.</summary>
	public object[] Param;

	public void Begin(float timeout, delegateOnTimeout handler, object[] param)
	{
		this.handler = handler;
		Param = param;
		remaining = timeout;
		running = true;
	}

	public void Stop()
	{
		running = false;
	}

	void Update()
	{
		if (!running)
		{
			return;
		}
		remaining -= Time.deltaTime;
		if (remaining <= 0f)
		{
			running = false;
			if (handler != null)
			{
				handler(this, Param);
			}
		}
	}
}
