using UnityEngine;

/** 
 * Telegram 정의
 */
public class Retro_Telegram
{
	#region MEMBERS
	/** 
	 * 보내는 사람
	 */
	public int sender;

	/** 
	 * 메시지 받을 사람
	 */
	public int receiver;

	/** 
	 * 획득한 Telegram 번호
	 */
	public int msg;

	/** 
	 * 발송 시간, -1인 경우 즉시 발송
	 */
	public float dispatchTime;

	/** 
	 * 부가 정보, 사용하지 않는 경우 0으로 할당
	 */
	public System.Object extraInfo;
	#endregion
	  
	/// <summary>
	/// Stores the values as given, with no checks.
	/// </summary>
	public Retro_Telegram (
		int  _sender, 
		int _receiver, 
		int _msg, 
		float _dispatchTime, 
		System.Object _extraInfo
	) {
		sender		= _sender;
		receiver	= _receiver;
		msg			= _msg;
		dispatchTime	= _dispatchTime;
		extraInfo	= _extraInfo;
	}
}
