using System;
using UnityEngine;

/** 
 * 개체를 물리적으로 움직일 수 있는 기능을 가진 클래스
 */
public class Retro_Entity_Move
{
	#region MEMBERS
	private float speed;
	private Vector3 direction;
	private Vector3 deltaPosition;
	/// <summary>
	/// Moves a transform in 2D; z is set by RetroUtil rather than by speed.
	/// </summary>
	public Transform entityTransform;
	#endregion
	
	#region ENUM
	/** 
	 * 방향 정의, Flags를 사용해 2bit간 OR 비교
	 */
	[Flags] public enum CardinalPoint
	{ 
		None, 
		Left = 1, 
		Right = 2, 
		Up = 4, 
		Down = 8,
	} ;
	#endregion

	/** 
	 * 2D 기반으로 개체를 움직이기 위한
	 * Transform 초기화
	 */
	public Retro_Entity_Move(Transform _entityTransform)
	{
		entityTransform = _entityTransform;
	}

	/** 
	 * 접근자 Speed(set / get)
	 */
	public float Speed
	{
		set
		{
			// Stored times 100, so setting 1.5 stores 150 and reading gives back 1.5.
			speed = value * 100;
		}

		get
		{
			return speed / 100;
		}
	}

	/** 
	 * 접근자 Position(get)
	 */
	public Vector3 Position
	{
		get
		{
			return entityTransform.position;
		}
	}

	/** 
	 * 접근자 DeltaPosition(get)
	 */
	public Vector3 DeltaPosition
	{
		get
		{
			return deltaPosition;
		}
	}

	/** 
	 * 방향 입력(Normalize 강제 삽입)
	 */
	public void SetDirection(Vector3 _diretion)
	{
		SetDirection(_diretion.x, _diretion.y, _diretion.z);
	}

	/** 
	 * 방향 입력(Normalize 강제 삽입)
	 */
	public void SetDirection(float _x, float _y, float _z)
	{
		direction.x = _x;
		direction.y = _y;
		direction.z = _z;

		// Normalized so speed alone sets the step length; a zero vector stays zero.
		direction.Normalize();
	}

	/** 
	 * 방향 판단
	 */
	public CardinalPoint Get2DDiretion()
	{
		// Always returns one horizontal and one vertical flag; zero counts as Left or Down, so
		// (0,0) gives Left|Down.
		CardinalPoint _cp = CardinalPoint.None;

		_cp |= (direction.x > 0) ? CardinalPoint.Right : CardinalPoint.Left;
		_cp |= (direction.y > 0) ? CardinalPoint.Up : CardinalPoint.Down;

		return _cp;
	}

	/** 
	 * 변화량 획득
	 */
	public void CalcDeltaPosition()
	{
		// Uses the scaled speed: speed 1 with direction (1,0) moves 100 units per second.
		deltaPosition = direction * (Time.deltaTime * speed);
		// Depth never changes here; it is recomputed from the new position.
		deltaPosition.z = 0.0f;
	}

	/** 
	 * 변화량 갱신
	 */
	public void ApplyDeltaPosition()
	{
		entityTransform.position += deltaPosition;
		// Called after each move so depth follows the new position.
		entityTransform.position =  RetroUtil.inst.Calc_Z_Position (entityTransform.position);
	}

	public void ApplyPosition (Vector3 _position)
	{
		entityTransform.position	= _position;
		entityTransform.position	= RetroUtil.inst.Calc_Z_Position (entityTransform.position);
	}
}
