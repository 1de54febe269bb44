using UnityEngine;

/** 
 * State Machine 정의
 */
public class Retro_StateMachine<entity_type>
{
	#region MEMBERS
	private entity_type			gameEntity;

	private Retro_BaseState<entity_type>	currentState;
	private Retro_BaseState<entity_type>	prevState;
	private Retro_BaseState<entity_type>	globalState;
	#endregion

	/** 
	 * 상태 실행 주체
	 */
	public Retro_StateMachine(entity_type _gameEntity)
	{
		gameEntity = _gameEntity;
	}

	/** 
	 * 접근자 현재 State(set)
	 */
	public Retro_BaseState<entity_type> CurrenState
	{
		set
		{
			currentState = value;
		}
	}

	/** 
	 * 접근자 이전 State(set)
	 */
	public Retro_BaseState<entity_type> PrevState
	{
		set
		{
			prevState = value;
		}
	}

	/** 
	 * 접근자 전역 State(set)
	 */
	public Retro_BaseState<entity_type> GlobalState
	{
		set
		{
			globalState	= value;
		}
	}
	  
	/** 
	 * Entity 내부에서 매 Frame을 호출하므로 Tick() 실행
	 */
	public void Tick()
	{
		// The global state runs before the current state on every tick.
		if (globalState != null)
		{
			globalState.Execute(gameEntity);
		}

		if (currentState != null)
		{
			currentState.Execute(gameEntity);
		}
	}

	/** 
	 * 상태 변경
	 */
	public void ChangeState(Retro_BaseState<entity_type> _state, bool isGlobal = false)
	{
		// 이전 상태 = 현재 상태;
		prevState = currentState;

		// prevState is overwritten even for a global change, so a later revert can go back to the
		// state that was current then.
		if (isGlobal)
		{
			if (globalState != null)
			{
				globalState.Exit(gameEntity);
			}

			globalState = _state;
			// _state must not be null, because Enter is called on it right away.
			globalState.Enter(gameEntity);
		}
		else
		{
			if (currentState != null)
			{
				currentState.Exit(gameEntity);
			}

			currentState = _state;
			currentState.Enter(gameEntity);
		}
	}

	/** 
	 * 이전 상태로 되돌림
	 * ex) 공격 상태 이후 일반 상태로 되돌림
	 */
	public void RevertToPreviousState() 
	{
		// Throws if no earlier change stored a previous state.
		ChangeState(prevState ,false);
	}

	/** 
	 * Telegram 처리
	 */
	public bool HandleMessage(entity_type _entity, Retro_Telegram _telegram)
	{
		// If a current state exists, its answer is final; the global state only sees messages when
		// there is no current state.
		if (currentState != null)
		{
			return currentState.OnMessage(_entity, _telegram);
		}

		if (globalState != null)
		{
			return globalState.OnMessage(_entity, _telegram);
		}

		return false;
	}
}
