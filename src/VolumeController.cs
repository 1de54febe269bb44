/*
 * Drives one horizontal slider. Init reads the slider's bounds from its box collider. Each Update,
 * a mouse press inside those bounds, widened by _EmptyArea on both sides, selects the slider.
 * While the button is held, the pointer's x is mapped to a 0–1 value that moves the handle, sets
 * the bar and is applied to GameInfo or audio. Releasing plays a click sound and deselects the
 * slider, and a lock set by the manager stops all input.
 */
using UnityEngine;
using UnityEngine.UI;



public class VolumeController : MonoBehaviour 
{
	public VolumeControlManager.E_ControllerType eControllerType = VolumeControlManager.E_ControllerType.NONE;
	public BoxCollider boxCollider;
	public tk2dUIProgressBar progressBar;
	public Text txtProgressValue;
	public tk2dSprite progressHandle;

	public string valueX = string.Empty;

	/// <summary>
	/// Public, but Init overwrites these three whenever a box collider is assigned.
	/// </summary>
	public Vector3 _center;
	public float _width_full;
	public float _height_full;

	private float _width_half 	{ get { return _width_full * 0.5f; } }
	private float _height_half	{ get { return _height_full * 0.5f; } }

	/// <summary>
	/// Extra world-space margin on each side of the slider in which touches and drags still count.
	/// </summary>
	private float _EmptyArea 	= 100f;

	/// <summary>
	/// Last unrounded ratio; starts at -1 so the first drag always gets through.
	/// </summary>
	private float _prevValue 	= -1f;
	private bool isCurrentSelected 	= false;
	private bool isGuageLock 		= false;	// hide, show 시 애니메이션이 겹치지만 않게 해줌.

	private Vector3 worldPosition;

	/// <summary>
	/// 게이지 Pivot이 왼쪽 또는 가운데로 인해 중심 값을 계산해서 넘겨줌.
	/// </summary>
	public void Init()
	{
		if (boxCollider != null) {
			// World centre is the collider's transform position plus its local centre offset; the
			// size is read unscaled.
			_center 		= boxCollider.transform.position + boxCollider.center;
			_width_full 	= boxCollider.size.x;
			_height_full 	= boxCollider.size.y;	// 해당 스크립트의 Scale은 (1,1,1)로 고정해야 한다.
		}
		// The text object's name is kept as the TextManager key for the format string used in
		// SetResultText.
		valueX = txtProgressValue.gameObject.name;
	}

	public void setProgressValue(float destValue)	// 볼륨값으로 프로그레스바 이동시키기
	{
		progressBar.Value = destValue;
		SetResultText (destValue);	// 텍스트 변경시키고 GameInfo에 적용시킴
	}

	public float getProgressValue()
	{
		return progressBar.Value;
	}

	public void GuageLock(bool isLock)
	{
		isGuageLock = isLock;
	}


	private void Update()
	{
		// 팝업이 닫혀있는 상태
		if (isGuageLock)	return;

		if(Input.GetMouseButtonDown(0) && !isCurrentSelected)	// 처음 클릭했을때
		{
			worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if(GetCollision_Touch(new Vector3(worldPosition.x, worldPosition.y, worldPosition.z)))
			{
				isCurrentSelected = true;
			}
		}

		// Because of the else, release is handled only on a frame where the button is no longer
		// held.
		if(Input.GetMouseButton(0) && isCurrentSelected)	// select이후 움직이고 있을때
		{
			worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if(GetCollision_Move(new Vector3(worldPosition.x, worldPosition.y, worldPosition.z)))
			{
				CalcProgressValue(worldPosition.x);
			}
		}
		else if(Input.GetMouseButtonUp(0) && isCurrentSelected)	// select이후 손을 땠을때
		{
			AudioSystem.inst.PlayEffect_Common ();
			isCurrentSelected = false;
		}
	}
	
	private bool GetCollision_Touch(Vector3 vec3)
	{
		// x is widened by the margin and y is limited to the collider height, e.g. centre x 0 and
		// width 400 accept x from -300 to 300.
		if( vec3.x >= _center.x - _width_half - _EmptyArea &&
		   	vec3.x <= _center.x + _width_half + _EmptyArea &&
		   	vec3.y >= _center.y - _height_half &&
		   	vec3.y <= _center.y + _height_half )	
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only x is checked, so moving the finger off the bar vertically does not stop the drag.
	/// </summary>
	private bool GetCollision_Move(Vector3 vec3)	// 손으로 핸들 잡고 있을때 이동시키는 strip
	{
		if( vec3.x >= _center.x - _width_half - _EmptyArea &&
		   	vec3.x <= _center.x + _width_half + _EmptyArea )
		{
			return true;
		}
		return false;
	}
	
	private void CalcProgressValue(float posX)
	{
		// pivot : CENTER
		float output = (posX - _center.x + _width_half) / _width_full;
		
		// With centre 0 and width 400, posX 100 gives (100+200)/400 = 0.75 and posX -250 gives
		// -0.125, later clamped to 0.
		if (_prevValue == output)
			return;
		_prevValue = output;
		
		// 값 보정
		if(output < 0.01f)		output = 0f;
		else if(output > 1f)	output = 1f;
		else					output = (float) System.Math.Round(output, 2);
		
		// The handle stays within the bar's ends even though the accepted touch area reaches 100
		// units further.
		if(posX > _center.x + _width_half)		posX = _center.x + _width_half;
		else if(posX < _center.x - _width_half)	posX = _center.x - _width_half;
		
		SetProgressHandlePosition(posX);
		progressBar.Value = output;
		SetResultText(output);
	}

	public void setCurrentPosX()	// 현재 progressBar.Value의 값을 시점 이동
	{
		// This is centered on _center.x, matching the positions used while dragging.
		float posX = _center.x + progressBar.Value * _width_full - _width_half;
		// Inverse of CalcProgressValue, e.g. value 0.75, centre 0 and width 400 put the handle at
		// 0 + 300 - 200 = 100.
		SetProgressHandlePosition (posX);
	}








	// 텍스트 변경시키고 GameInfo에 적용시킴
	private void SetResultText(float destValue)	// progressBar.Value - 0 ~ 1 사이의 값
	{
		// Stays empty for NONE, so the label shows an empty value.
		string value = string.Empty;
		GameInfo gInfo = GameInfo.Instance;
		switch (eControllerType)
		{
		case VolumeControlManager.E_ControllerType.NONE:
			break;
			
		case VolumeControlManager.E_ControllerType.BGM:
			// Reads the bar instead of destValue; both callers set the bar first, so these are the
			// same value.
			AudioSystem.inst.SetVolume_COMMON(getProgressValue());
			gInfo.volume_common = getProgressValue();
			// Shown as a percentage, e.g. 0.5 becomes "50".
			destValue *= 100f;
			value = destValue.ToString ("F0");
			break;
			
		case VolumeControlManager.E_ControllerType.EFFECT:
			AudioSystem.inst.SetVolume_COIN(getProgressValue());
			gInfo.volume_coin = getProgressValue();
			destValue *= 100f;
			value = destValue.ToString ("F0");
			break;
			
		case VolumeControlManager.E_ControllerType.SYNC:
			GameInfo.Instance.syncMS = destValue;
			// The raw 0–1 value is stored and shown as -200 to 200, e.g. 0.25 shows "-100".
			destValue = destValue * 400f - 200f;
			value = destValue.ToString ("F0");
			break;
			
		case VolumeControlManager.E_ControllerType.SPEED:
			// Rounded to one decimal, then shifted by one before storing, e.g. 0.46 becomes 0.5,
			// stored and shown as "1.5".
			destValue = (float)System.Math.Round(destValue, 1);
			destValue ++;
			GameInfo.Instance.speed = destValue;
			value = destValue.ToString ("F1");
			break;
			
		default:
			break;
		}
		txtProgressValue.text = string.Format(TextManager.GetText(valueX), value);
	}


	private void SetProgressHandlePosition(float posX)
	{
		Vector3 beforePos = progressHandle.gameObject.transform.position;
		// Only the world x changes; the handle keeps its y and z.
		progressHandle.gameObject.transform.position = new Vector3 (posX, beforePos.y, beforePos.z);
	}
}
