/*
 * Polls mouse button 0 on each Tick, converts the pointer to world space with Camera.main, and
 * forwards press, drag, tap and lock events to a TouchAndDragInterface. It starts paused, so the
 * owner must call Init, then set thePause to false, then call Tick every frame. A press counts
 * only inside the touch area and drags are reported wherever the pointer is. A tap needs both the
 * press and the release inside the area and, if a limit is set, within that distance of each
 * other.
 */
using UnityEngine;

public class TouchAndDrag
{
	public interface TouchAndDragInterface
	{
		void OnMouseDown();
		void OnMouseUp();
		void OnMouseTouch();
		void OnMouseMove();
		void OnScrollLock(bool __setState);
	}

	TouchAndDragInterface _interface;
	
	Rect _touchArea;
	
	int _limitedValue = -1;
	
	/// <summary>
	/// True until the owner unpauses, so a fresh instance ignores all input.
	/// </summary>
	bool _isPause = true;

	Vector3 touchPos_Down;
	Vector3 touchPos_Move;
	Vector3 touchPos_Up;

	public void Init(TouchAndDragInterface __interface, BoxCollider touchArea)
	{
		_interface = __interface;
		// The rect is twice the collider bounds around its center, e.g. center (0,0) and size
		// (4,2) give x from -4 to 4 and y from -2 to 2.
		_touchArea = new Rect(
			touchArea.center.x - touchArea.bounds.size.x,
			touchArea.center.y - touchArea.bounds.size.y,
			touchArea.bounds.size.x * 2,
			touchArea.bounds.size.y * 2
			);
		
	}
	public void Init(TouchAndDragInterface __interface, Rect touchArea)
	{
		_interface = __interface;
		_touchArea = touchArea;
	}
	public void Init(TouchAndDragInterface __interface, int left, int top, int width, int height)
	{
		_interface = __interface;
		_touchArea = new Rect(left, top, width, height);
	}
	public void Init(TouchAndDragInterface __interface, Vector3 center, int width, int height)
	{
		_interface = __interface;
		_touchArea = new Rect(center.x - width * 0.5f, center.y - height * 0.5f, width, height);
	}
	public void Init(TouchAndDragInterface __interface, Vector2 center, int width, int height)
	{
		_interface = __interface;
		_touchArea = new Rect(center.x - width * 0.5f, center.y - height * 0.5f, width, height);
	}

	/// <summary>
	/// A negative value, which is the default, turns off the distance check on taps.
	/// </summary>
	public void SetLimitMoveValue(int __limitedValue)
	{
		_limitedValue = __limitedValue;
	}


	private void OnMouseDown()
	{
		if (_interface == null)
		{
			return;
		}
		
		_interface.OnMouseDown();
	}
	private void OnMouseUp()
	{
		if (_interface == null)
		{
			return;
		}
		
		_interface.OnMouseUp();
	}
	private void OnMouseTouch()
	{
		if (_interface == null)
		{
			return;
		}
		
		_interface.OnMouseTouch();
	}
	private void OnMouseMove()
	{
		if (_interface == null)
		{
			return;
		}
		
		_interface.OnMouseMove();
	}
	

	public bool thePause
	{
		get {
			return _isPause;
		}
		set {
			// Calls the interface before storing the flag, so Init must run first or the setter
			// throws on a null interface.
			_interface.OnScrollLock(value);
			_isPause = value;
		}
	}

	public void Tick()
	{
		if (_isPause)
		{
			return;
		}

		//  드래그 기능
		if (Input.GetMouseButtonDown(0))
		{
			touchPos_Down = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			if (IsContain(touchPos_Down, _touchArea))
			{
				OnMouseDown();
			}
		}
		else if (Input.GetMouseButton(0))
		{
			touchPos_Move = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			OnMouseMove();
		}


		//  다운된후 업됬을경우
		if (Input.GetMouseButtonUp(0))
		{
			touchPos_Up = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			// touchPos_Down holds the last press seen while unpaused, so a press made during a
			// pause is compared against an older position.
			if (IsContain(touchPos_Down, _touchArea)
			    && IsContain(touchPos_Up, _touchArea)
			    && IsDoNotLimit(touchPos_Down, touchPos_Up, _limitedValue) )
			{
				OnMouseTouch();
			}
		}
	}
	
	
	private bool IsContain(Vector3 touchPos, Rect __touchEnabledArea)
	{
		if (GetCollision_Touch(touchPos, __touchEnabledArea)) return true;
		
		return false;
	}
	
	private bool GetCollision_Touch(Vector3 touchPos, Rect area)
	{
		// Edges count as inside; the checks are the same as xMin to xMax and yMin to yMax
		// inclusive.
		if (touchPos.x >= area.center.x - area.size.x * 0.5f)
			if (touchPos.x <= area.center.x + area.size.x * 0.5f)
				if (touchPos.y >= area.center.y - area.size.y * 0.5f)
					if (touchPos.y <= area.center.y + area.size.y * 0.5f) return true;
					
		return false;
	}

	private bool IsDoNotLimit(Vector3 posA, Vector3 posB, int limitValue)
	{
		if (limitValue < 0)
			return true;

		// Each axis is checked on its own, e.g. limit 10 with a press at (0,0) and a release at
		// (8,-12) fails on y.
		if (posA.x + limitValue >= posB.x && posA.x - limitValue <= posB.x
			&& posA.y + limitValue >= posB.y && posA.y - limitValue <= posB.y)
			return true;
			
		return false;
	}

	/// <summary>
	/// The class is not a MonoBehaviour, so this draws only when an owner calls it from its own
	/// gizmo callback; the outline sits at z 1.
	/// </summary>
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(new Vector3(_touchArea.xMin, _touchArea.yMin, 1), new Vector3(_touchArea.xMax, _touchArea.yMin, 1));
		Gizmos.DrawLine(new Vector3(_touchArea.xMax, _touchArea.yMin, 1), new Vector3(_touchArea.xMax, _touchArea.yMax, 1));
		Gizmos.DrawLine(new Vector3(_touchArea.xMax, _touchArea.yMax, 1), new Vector3(_touchArea.xMin, _touchArea.yMax, 1));
		Gizmos.DrawLine(new Vector3(_touchArea.xMin, _touchArea.yMax, 1), new Vector3(_touchArea.xMin, _touchArea.yMin, 1));
	}
}
