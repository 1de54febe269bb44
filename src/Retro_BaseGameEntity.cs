/*
 * Base for entities with an integer ID set by subclasses; by default HandleMessage reports every
 * telegram as unhandled.
 */
using UnityEngine;

public class Retro_BaseGameEntity : MonoBehaviour
{
	#region MEMBERS
	private int id;    
	#endregion

	/** 
	 * 참가자 ID
	 */
	protected void SetID (int _id)
	{
		id= _id;
	}

	/** 
	 * 접근자 ID(get)
	 */
	public int ID
	{
		get
		{
			return id;
		}
	}

	/** 
	 * Telegram 메세지 핸들러
	 */
	public virtual bool HandleMessage (Retro_Telegram _telegram)
	{
		return false;
	}
}
