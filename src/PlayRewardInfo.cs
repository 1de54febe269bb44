/*
 * Drives a small pig in the lobby. The pig wanders between two x limits, alternates two status
 * messages every two seconds, and asks the server for a bonus box when touched once enough plays
 * have built up. PlayRewardInfo owns the settings and the Unity coroutines, while
 * PlayRewardInfoPig keeps the position logic and calls back through PlayRewardInfoDelegate.
 * Movement is a loop: Move steps the pig and calls EndMove, which waits a random moment and calls
 * Move again. A successful server reply goes to the PlayRewardProductionDelegate, which opens the
 * reward window and sets its play time.
 */
using BRIVONOR;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayRewardInfo : MonoBehaviour, PlayRewardInfoDelegate
{
	/// <summary>
	/// Must be set before Init gets past its message setup, because Init reads the pig sound from
	/// it; Init replaces it only when given a non-null delegate.
	/// </summary>
	public PlayRewardProductionDelegate _productionDelegate;

	public tk2dButton			btnPig;
	private PlayRewardInfoPig	playRewardInfoPig;

	public tk2dSpriteAnimator	animator;
	public tk2dSprite			pigSprite;
	public Transform			pigTransform;

	public Text					txtPigMessage;

	/// <summary>
	/// World x bounds that keep the pig inside the area; the pig starts at a random x between them.
	/// </summary>
	public float	__MOVE_AREA_RIGHT_LIMIT;
	public float	__MOVE_AREA_LEFT_LIMIT;

	private string	pigMessage_0;
	private string	pigMessage_1;

	/// <summary>
	/// Guards PigMoveProcess so that repeated Init calls do not start a second mover or a second
	/// message loop.
	/// </summary>
	private bool	_isPlaying;
	/// <summary>
	/// Picks which message the next swap shows; it starts false, so the first swap shows
	/// pigMessage_1.
	/// </summary>
	private bool	_isTextSwap;

	//=================================================================================
	public void Init()
	{
		// Passing null keeps the production delegate that is already assigned.
		Init(null);
	}

	public void Init(PlayRewardProductionDelegate del = null)
	{
		if (del != null)
		{
			_productionDelegate = del;
		}

		int tRewardCount = ReceivedData.inst.myData.today_reward_count;
		int tGoalCount = ReceivedData.inst.gameConfig.reward_count_goal;
		// Plays not yet turned into a reward. Example: goal 10, two rewards taken and 25 plays
		// today gives 25 - 2 * 10 = 5, shown as 5 of 10.
		int tLeftCount = ReceivedData.inst.myData.today_play_count - tRewardCount * tGoalCount;
		
		pigMessage_0 = TextManager.GetText("txtPlayReward_PigMessage_0");

		// With more than five rewards taken, the limit message is shown; otherwise the message
		// says a box is ready or how many plays remain. Touched uses the same limit and sends a
		// request only while fewer than six rewards were taken.
		if (tRewardCount <= 5)
		{
			if (tLeftCount >= tGoalCount)
			{
				pigMessage_1 = TextManager.GetText("txtPlayReward_PigMessage_Max");
			}
			else
			{
				pigMessage_1 = TextManager.GetText("txtPlayReward_PigMessage_1");
				pigMessage_1 = string.Format(pigMessage_1, tLeftCount, tGoalCount);
			}
		}
		else
		{
			pigMessage_1 = TextManager.GetText("txtPlayReward_PigMessage_2");
		}

		btnPig.buttonDownSound	= _productionDelegate.GetPigClip();

		// 돼지의 농도
		pigSprite.SetSprite( "pig_ani_" + RetroUtil.CheckInt(0, 5, tRewardCount).ToString() + "1");
		//-----------------
        animator.Play("Move_" + RetroUtil.CheckInt(0, 5, tRewardCount));

		PigMoveProcess();
	}
	//=================================================================================
	private void PigMoveProcess()
	{
		if (_isPlaying == false)
		{
			_isPlaying = true;
			playRewardInfoPig = new PlayRewardInfoPig();

			if (pigTransform != null)
			{
				// Places the pig and starts its Move/EndMove cycle.
				playRewardInfoPig.Init(this, pigTransform);
			}
			else
			{
				Debug.LogError(" pigSprite is null ");
			}

			StartCoroutine(coSwapMessage());
		}
	}
	//=================================================================================
	public float getMoveLimit(bool isRight)
	{
		if (isRight)
		{
			return __MOVE_AREA_RIGHT_LIMIT;
		}
		else
		{
			return __MOVE_AREA_LEFT_LIMIT;
		}
	}

	public void EndMove()
	{
		animator.Play();
		// The coroutine waits and then calls Move, which calls EndMove again, so the walk goes on
		// without Update.
		StartCoroutine(coWaitAndMove());
	}
	//=================================================================================
	private IEnumerator coSwapMessage()
	{
		yield return new WaitForSeconds(2.0f);

		if (_isTextSwap)
		{
			txtPigMessage.text = pigMessage_0;
		}
		else
		{
			txtPigMessage.text = pigMessage_1;
		}
		_isTextSwap = !_isTextSwap;

		// Restarts itself, so the two messages keep alternating every two seconds.
		StartCoroutine(coSwapMessage());
	}
	//=================================================================================
	private IEnumerator coWaitAndMove()
	{
		// A random pause of 0.02 to 0.25 seconds between steps makes the walk uneven.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.25f));
		playRewardInfoPig.Move();
	}
	//=================================================================================
	public void Touched()
	{
		Debug.Log("pig touched");

		// 보상횟수체크
		int tRewardCount = ReceivedData.inst.gameConfig.reward_count_goal;
		int tTodayRewardCount = ReceivedData.inst.myData.today_reward_count;
		int tRewardLeft = ReceivedData.inst.myData.today_play_count - tTodayRewardCount * tRewardCount;
		// Uses the same leftover count as Init; a request goes out only when a full goal of plays
		// is banked and fewer than six rewards were claimed today.
		if (tRewardLeft >= tRewardCount && tTodayRewardCount < 6)
		{
			Indicator.inst.View(null, true);
			// The handler is registered before the packet is sent so the reply has a receiver; the
			// handler removes itself when the reply arrives.
			Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestGetBonusBoxAck>(Receive_G2C_RequestGetBonusBoxAck);
			Singleton<Network>.Instance.SendPacket(new C2G_RequestGetBonusBox());
		}
	}

	private void Receive_G2C_RequestGetBonusBoxAck(G2C_RequestGetBonusBoxAck packet)
	{
			Indicator.inst.Hide();
			Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestGetBonusBoxAck>(Receive_G2C_RequestGetBonusBoxAck);
			
			// On failure the indicator is already hidden and the reward window stays closed.
			if( packet.result_code != eResultCode.SUCCESS )
			{
				Debug.LogError("Receive_G2C_RequestGetBonusBoxAck ERROR\n" 
					           + "ERROR CODE: " + packet.result_code);
				return;
			}

			// The window opens first with the box contents, then its countdown is set from
			// tab_time.
			_productionDelegate.OpenWindow(packet.bonusbox_data);
			// 플레이 시간 세팅하기
			_productionDelegate.SetPlayTime(packet.tab_time);
	}
	//=================================================================================
	public void setPigDirection(bool isRight)
	{
		// FlipX follows _pigDirection in PlayRewardInfoPig, which flips on every turn together
		// with the sign of the speed.
		pigSprite.FlipX = isRight;
	}
	public void setTextPigMessage(String str)
	{
		txtPigMessage.text = str;
	}
	//=================================================================================
	private void DoOnDestroy()
	{
		DeActive();
		playRewardInfoPig.DeActive();
	}
	private void DeActive()
	{
		StopCoroutine(coSwapMessage());
		StopCoroutine(coWaitAndMove());
	}
}


[Serializable]
public class PlayRewardInfoPig
{
	public PlayRewardInfoDelegate _delegate;

	private Transform			_trsPig;
	private bool				_isInitialize	= false;
	private bool				_pigDirection;

	/// <summary>
	/// Signed speed in units per second; Turn negates it, and a positive value moves toward larger
	/// x.
	/// </summary>
	private float				moveSpeed = 200;
	private float				curSpeed;
	private bool				isMoved;

	//=================================================================================
	public void Init(PlayRewardInfoDelegate del, Transform trsPig)
	{
		_delegate = del;
		_trsPig = trsPig;
		_isInitialize = true;

		_trsPig.position = new Vector3(UnityEngine.Random.Range(_delegate.getMoveLimit(false), _delegate.getMoveLimit(true)),
			_trsPig.position.y,
			_trsPig.position.z);

		Move();
	}
	//=================================================================================
	public void DeActive()
	{
		_isInitialize = false;
	}
	//=================================================================================
	public void Move()
	{
		// Each step moves by speed times the smoothed frame time. Example: 200 * 0.016 = 3.2
		// units.
		curSpeed = moveSpeed * Time.smoothDeltaTime;
		if (_trsPig.position.x + curSpeed > _delegate.getMoveLimit(true) ||
			_trsPig.position.x + curSpeed < _delegate.getMoveLimit(false))
		{
			// If even the reversed step would leave the limits, the second pass logs and returns
			// without calling EndMove, and the walking cycle ends.
			if (isMoved)
			{
				Debug.LogError("Why Double called Move");
				return;
			}
			isMoved = true;
			// Reverses direction and retries the step once from the same position.
			Turn();
			Move();
		}
		else
		{
			isMoved = false;
			_trsPig.position = new Vector3(_trsPig.position.x + curSpeed,
				_trsPig.position.y,
				_trsPig.position.z);

			// Hands control back to PlayRewardInfo, which schedules the next Move.
			_delegate.EndMove();
		}
	}
	//=================================================================================
	private void Turn()
	{
		_pigDirection = !_pigDirection;
		moveSpeed = -moveSpeed;
		_delegate.setPigDirection(_pigDirection);
	}
}
