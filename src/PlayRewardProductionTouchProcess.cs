using System;
using UnityEngine;

[Serializable]
public class PlayRewardProductionTouchProcess
{
	private PlayRewardProductionDelegate _delegatePlayReward;

	private Rect				_touchEnabledArea;
	private float				_widthHalf;
	private float				_heightHalf;

	private bool				_isInitialize	= false;
	private bool				_isPause		= false;

	// 현재 터치 포지션 - 재사용을 위해 전역변수로 가지고 있는 것임
	private Vector3				worldPosition;

	//=================================================================================
	public void Init(PlayRewardProductionDelegate del, BoxCollider boxTouchArea)
	{
		Debug.Log("PlayRewardProductionTouchProcess.Init()");
		
		_delegatePlayReward = del;
		_touchEnabledArea = new Rect(boxTouchArea.transform.position.x - boxTouchArea.bounds.size.x * 0.5f, 
									boxTouchArea.transform.position.y + boxTouchArea.bounds.size.y * 0.5f, 
									boxTouchArea.bounds.size.x * 0.5f, 
									boxTouchArea.bounds.size.y * 0.5f);
		_widthHalf = boxTouchArea.bounds.size.x * 0.5f;
		_heightHalf = boxTouchArea.bounds.size.y * 0.5f;

		_isInitialize = true;
	}
	//=================================================================================
	public void Deactive()
	{
		_delegatePlayReward = null;
		_isInitialize = false;
		_isPause = false;
		_widthHalf = 0;
		_heightHalf = 0;
	}
	//=================================================================================
	public void OnTouchLock()
	{
		_isPause = true;
	}

	public void OnTouchUnLock()
	{
		_isPause = false;
	}
	
	//=================================================================================
	public void Tick()
	{
		if (_isInitialize == false)
		{
			return;
		}

		if (_isPause)
		{
			return;
		}
	}

	//=================================================================================
	private void OldTouchCheckProcess()
	{
#if !UNITY_EDITOR
    // input.get(0) = 현재 터치 중인 터치들중에서 0번 인덱스
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			// 터치 가능 영역
			worldPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			if ( GetCollision_Touch( worldPosition, _touchEnabledArea))
			{
				_delegatePlayReward.Touched();
			}
			else
			{
				Debug.Log("out of area");
				return;
			}
		}
#else
		if (Input.GetMouseButtonDown(0))
		{
			if (IsContain())
			{
				_delegatePlayReward.Touched();
			}
			else
			{
				Debug.Log("out of area");
				return;
			}
		}
#endif
	}

	//=================================================================================
	private bool IsContain()
	{
		worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (GetCollision_Touch(worldPosition, _touchEnabledArea))
		{
			return true;
		}

		return false;
	}

	//=================================================================================
	private bool GetCollision_Touch(Vector3 touchPos, Rect area)
	{
		if (touchPos.x >= area.x - _widthHalf
			&& touchPos.x <= area.x + _widthHalf
			&& touchPos.y >= area.y - _heightHalf
			&& touchPos.y <= area.y + _heightHalf)
		{
			return true;
		}

		return false;
	}
}
