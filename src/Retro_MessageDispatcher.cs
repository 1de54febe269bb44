using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delivers telegrams to the entities of EntityManager, at once or after a delay, and broadcasts the
/// pause and fever state to every visitor.
/// </summary>
public class Retro_MessageDispatcher
{
	public const int MSG_MOVE = 0;
	public const int MSG_DANCE = 1;
	public const int MSG_PAUSE = 2;
	public const int MSG_RESUME = 3;
	public const int MSG_FEVER_ON = 4;
	public const int MSG_FEVER_OFF = 5;

	private static Retro_MessageDispatcher _Instance;
	public static Retro_MessageDispatcher Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new Retro_MessageDispatcher();
			}
			return _Instance;
		}
	}

	private List<Retro_Telegram> delayed = new List<Retro_Telegram>();

	public bool isPause { get; private set; }
	public bool isFever { get; private set; }

	/// <summary>
	/// Sends msg from sender to receiver; a delay of 0 or less delivers it now, otherwise
	/// DispatchDelayedMessages delivers it once the delay has passed.
	/// </summary>
	public void DispatchMessage(float delay, int sender, int receiver, int msg, object extraInfo)
	{
		if (delay <= 0f)
		{
			Discharge(new Retro_Telegram(sender, receiver, msg, -1f, extraInfo));
		}
		else
		{
			delayed.Add(new Retro_Telegram(sender, receiver, msg, Time.time + delay, extraInfo));
		}
	}

	/// <summary>Delivers the delayed telegrams whose time has come.</summary>
	public void DispatchDelayedMessages()
	{
		for (int i = 0; i < delayed.Count; )
		{
			Retro_Telegram telegram = delayed[i];
			if (telegram.dispatchTime <= Time.time)
			{
				delayed.RemoveAt(i);
				Discharge(telegram);
			}
			else
			{
				i++;
			}
		}
	}

	public void QuickPauseState(bool pause)
	{
		isPause = pause;
		Broadcast(pause ? MSG_PAUSE : MSG_RESUME);
	}

	public void QuickFeverState(bool fever)
	{
		isFever = fever;
		Broadcast(fever ? MSG_FEVER_ON : MSG_FEVER_OFF);
	}

	private void Broadcast(int msg)
	{
		foreach (Retro_BaseGameEntity entity in EntityManager.Instance.GetAllEntities())
		{
			entity.HandleMessage(new Retro_Telegram(0, entity.ID, msg, -1f, null));
		}
	}

	private void Discharge(Retro_Telegram telegram)
	{
		Retro_BaseGameEntity receiver = EntityManager.Instance.GetEntityFromID(telegram.receiver);
		if (receiver == null)
		{
			Debug.LogWarning("Retro_MessageDispatcher - no entity with ID " + telegram.receiver);
			return;
		}
		receiver.HandleMessage(telegram);
	}
}
