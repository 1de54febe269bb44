using UnityEngine;

/// <summary>
/// One state of a state machine; every hook does nothing unless overridden.
/// </summary>
public class Retro_BaseState<entity_type>
{
	/** 
	 * 입력(상태로 전환할 때 1번 호출)
	 */
	public virtual void Enter (entity_type _entity)
	{
	}
	  
	/** 
	 * 실행(Entity의 BaseState Tick()에서 반복적으로 호출)
	 */
	public virtual void Execute (entity_type _entity)
	{
	}
	   
	/** 
	 * 종료(상태를 다른 상태로 전환할 때 1번 호출)
	 */
	public virtual void  Exit (entity_type _entity)
	{
	}

	/** 
	 * Telegram 메세지 핸들러
	 */
	public virtual bool OnMessage (entity_type _entity, Retro_Telegram _telegram)
	{
		// Returning false lets the machine treat the message as unhandled.
		return false;
	}
}
