/*
 * Init gives the visitor an id, registers it with EntityManager and copies the dispatcher's
 * current pause and fever flags; SetLand then places it at its land's centre. Telegrams passed to
 * HandleMessage switch the dancing, pause and fever flags that Update reads each frame. Walking
 * and the coin timer run on deltaTime scaled by the animation speed, while the coin's display
 * countdown is not scaled by it. OnDestroy undoes the registration.
 */
using UnityEngine;

/// <summary>
/// A visitor dancing in the game screen: it wanders around its land (the fever land during fever when
/// isBreakLand_inFeverMode), dances or walks on telegrams, and every actionTime_Coin seconds (half that
/// in fever) drops a coin worth coinCost through its coin handler. Pause and fever reach it as
/// telegrams from Retro_MessageDispatcher.
/// </summary>
public class Retro_Human : Retro_BaseGameEntity
{
	public delegate void GetCoinHandler(float grade, int idx);

	const float WANDER_RADIUS = 40f;
	const float WALK_SPEED = 30f;
	const float COIN_SHOW_SECONDS = 0.5f;

	public tk2dSprite humanSprite;
	public tk2dSprite lightSprite;
	public tk2dSprite coinSprite_0;
	public tk2dSprite coinSprite_1;

	public bool isBreakLand_inFeverMode;
	public float coinCost;
	public float actionTime_Coin = 100f;
	public int visitorIdx = 1;

	private Land normalLand;
	private Land feverLand;
	private GetCoinHandler coinHandler;
	private float animationSpeed = 1f;
	private bool isPause;
	private bool isFever;
	private bool isDancing;
	private float coinTimer;
	private float coinShowTimer;
	private bool hasTarget;
	private Vector3 target;

	public void Init()
	{
		SetID(EntityManager.Instance.NextID());
		EntityManager.Instance.RegisterEntity(this);

		// A visitor created during a pause or a fever missed the telegrams already sent, so it
		// takes the current state from the dispatcher instead.
		isPause = Retro_MessageDispatcher.Instance.isPause;
		isFever = Retro_MessageDispatcher.Instance.isFever;
		isDancing = false;
		hasTarget = false;
		coinTimer = 0f;
		ShowCoin(false);
		if (lightSprite != null)
			lightSprite.gameObject.SetActive(isFever);
	}

	public void SetLand(Land normal, Land fever)
	{
		normalLand = normal;
		feverLand = fever;
		// Clearing the target makes Walk choose its next point inside the new land.
		hasTarget = false;

		Land land = GetCurrentLand();
		if (land != null)
		{
			Vector3 center = land.center != null ? land.center.position : land.transform.position;
			transform.position = new Vector3(center.x, center.y, transform.position.z);
		}
	}

	public void SetCoinHandler(GetCoinHandler handler)
	{
		coinHandler = handler;
	}

	/// <summary>1 at 120 BPM; scales walking and the coin timer.</summary>
	public void SetAnimationSpeed(float speed)
	{
		animationSpeed = speed;
	}

	public override bool HandleMessage(Retro_Telegram _telegram)
	{
		switch (_telegram.msg)
		{
			case Retro_MessageDispatcher.MSG_MOVE:
				isDancing = false;
				return true;
			case Retro_MessageDispatcher.MSG_DANCE:
				isDancing = true;
				return true;
			case Retro_MessageDispatcher.MSG_PAUSE:
				isPause = true;
				return true;
			case Retro_MessageDispatcher.MSG_RESUME:
				isPause = false;
				return true;
			case Retro_MessageDispatcher.MSG_FEVER_ON:
			case Retro_MessageDispatcher.MSG_FEVER_OFF:
				// One branch serves both fever telegrams. The target is dropped because
				// GetCurrentLand may now return the other land.
				isFever = _telegram.msg == Retro_MessageDispatcher.MSG_FEVER_ON;
				hasTarget = false;
				if (lightSprite != null)
					lightSprite.gameObject.SetActive(isFever);
				return true;
		}
		return false;
	}

	private Land GetCurrentLand()
	{
		if (isFever && isBreakLand_inFeverMode && feverLand != null)
			return feverLand;
		return normalLand;
	}

	void Update()
	{
		// This runs before the pause check, so delayed telegrams are still dispatched while this
		// visitor is paused.
		Retro_MessageDispatcher.Instance.DispatchDelayedMessages();

		if (isPause)
			return;

		float dt = Time.deltaTime * animationSpeed;
		if (!isDancing)
			Walk(dt);

		if (coinCost > 0f && actionTime_Coin > 0f)
		{
			// With actionTime_Coin 100 and speed 1, a coin drops every 100 seconds, or every 50
			// seconds in fever; speed 2 without fever also gives 50.
			coinTimer += dt * (isFever ? 2f : 1f);
			if (coinTimer >= actionTime_Coin)
			{
				// Subtracting keeps the overshoot: a timer at 100.3 restarts at 0.3 rather than 0,
				// so the coin rate does not drift.
				coinTimer -= actionTime_Coin;
				if (coinHandler != null)
					coinHandler(coinCost, visitorIdx);
				ShowCoin(true);
				coinShowTimer = COIN_SHOW_SECONDS;
			}
		}

		if (coinShowTimer > 0f)
		{
			// This is not multiplied by animationSpeed, so the coin shows for 0.5 seconds at any
			// tempo.
			coinShowTimer -= Time.deltaTime;
			if (coinShowTimer <= 0f)
				ShowCoin(false);
		}
	}

	private void Walk(float dt)
	{
		Land land = GetCurrentLand();
		if (land == null)
			return;

		Vector3 pos = transform.position;
		// Distance is measured on x and y only. A new target is chosen when there is none yet or
		// when the visitor is within 1 unit of it.
		if (!hasTarget || Vector3.Distance(new Vector3(pos.x, pos.y, 0f), new Vector3(target.x, target.y, 0f)) < 1f)
		{
			// A random point near the land's centre, inside the land's outline when one of a few tries is.
			Vector3 center = land.center != null ? land.center.position : land.transform.position;
			// There are at most five tries. If none lands inside the outline, the last random
			// point is kept anyway.
			for (int i = 0; i < 5; i++)
			{
				target = new Vector3(center.x + Random.Range(-WANDER_RADIUS, WANDER_RADIUS), center.y + Random.Range(-WANDER_RADIUS, WANDER_RADIUS), pos.z);
				if (land.IsContain(target))
					break;
			}
			hasTarget = true;
		}

		Vector3 delta = new Vector3(target.x - pos.x, target.y - pos.y, 0f);
		float step = WALK_SPEED * dt;
		// The visitor snaps to the target when one step would pass it. Otherwise it moves
		// WALK_SPEED times dt; at speed 1 and 60 frames a second that is 0.5 units.
		if (delta.magnitude <= step)
			transform.position = new Vector3(target.x, target.y, pos.z);
		else
			transform.position = pos + delta.normalized * step;
	}

	private void ShowCoin(bool show)
	{
		if (coinSprite_0 != null)
			coinSprite_0.gameObject.SetActive(show);
		if (coinSprite_1 != null)
			coinSprite_1.gameObject.SetActive(show && isFever);
	}

	void OnDestroy()
	{
		EntityManager.Instance.RemoveEntity(this);
	}
}
