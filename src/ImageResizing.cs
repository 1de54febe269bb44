using UnityEngine;

/// <summary>
/// Shared singleton; Init sets the bound and each CalculateSize keeps its inputs in fields, so
/// calls must not interleave.
/// </summary>
public class ImageResizing {
	private static ImageResizing _inst;
	private float _maxW = 0f, _maxH = 0f;
	private float _curW = 0f, _curH = 0f;
	private float _resultW = 0f, _resultH = 0f;
	
	public static ImageResizing inst {
		get {
			if (_inst == null) { 
				_inst = new ImageResizing();
			}
			return _inst;
		}
	}
	
	private void Helper() {
		Init(30f, 30f);
		CalculateSize(60f, 50f);
	}

	#region 이미지 리사이징
	/// <summary> 이미지 리사이징 초기화, 최대 사이즈를 넣어준다. </summary>
	/// <param name='maxW'> Max width. </param>
	/// <param name='maxH'> Max height. </param>
	public void Init(float maxW, float maxH) {
		SetMax(maxW, maxH);
	}

	/// <summary> 이미지 최적 크기계산 후 사이즈 return. </summary>
	/// <param name='vec3'> 원본 이미지 사이즈. 내부에서 Vector3.x = width, Vector3.y = height로 체킹중 </param>
	public Vector3 CalculateSize(Vector3 vec3) {
		return CalculateSize(vec3.x, vec3.y);
	}
	
	/// <summary> 이미지 최적 크기계산 후 사이즈 return. </summary>
	/// <param name='curW'> width. </param>
	/// <param name='curH'> height. </param>
	public Vector3 CalculateSize(float curW, float curH) {
		// Returns a uniform scale, not a size, e.g. bound 30x30 and image 60x50 gives 0.5 on x and
		// y.
		SetCur(curW, curH);
		CalcDirection();
		return ReSizing();
	}

	#region setter, getter
	/// <summary> Max 사이즈 Setter. </summary>
	/// <param name='w'> width. </param>
	/// <param name='h'> height. </param>
	private void SetMax(float w, float h) {
		_maxW = w;
		_maxH = h;
	}
	
	/// <summary> 현재 사이즈 Setter. 이미지의 사이즈를 받는다. </summary>
	/// <param name='w'> width. </param>
	/// <param name='h'> height. </param>
	private void SetCur(float w, float h) {
		_curW = w;
		_curH = h;
	}
	#endregion

	#region private
	/// <summary> 최종적으로 컨텐츠 할당. </summary>
	private void CalcDirection() {
		// A zero width or height divides by zero and yields infinity.
		_resultW = _maxW / _curW;
		_resultH = _maxH / _curH;
	}
	
	/// <summary> 실제로 리사이징을 위한 함수. 들어온 값중 큰 쪽을 기준으로 리사이징을 한다. </summary>
	private Vector3 ReSizing() {
		// The ratio from the longer side is used so that side fits the bound exactly; the other
		// side may still exceed its own bound if the bounds differ.
		if (_curW >= _curH) {
			return new Vector3(_resultW, _resultW, 1f);
		} else {
			return new Vector3(_resultH, _resultH, 1f);
		}
	}
	#endregion
	
	#endregion
	
	#region 앵커 위치값 조정
	/// <summary> 이미지 오브젝트의 하단 포커스 조절 </summary>
	/// <param name='refObject'> image. </param>
	public void SetObjectAnchor(ref GameObject refObject) {
		tk2dSprite sprite = refObject.GetComponentInChildren<tk2dSprite>();
		if (sprite != null) {
			Bounds bnd = sprite.GetUntrimmedBounds();
			Vector3 vec3 = bnd.size;
			
			// Moves the object up only when the sprite's bottom edge is below the pivot.
			if (vec3.y / 2f > bnd.center.y) {
				refObject.transform.position = new Vector3(refObject.transform.position.x, refObject.transform.position.y + bnd.center.y + (bnd.size.y * 0.5f), refObject.transform.position.z);
			}
		}
	}
	
	public void SetObjectAnchor(ref tk2dSprite refSprite) {
		if (refSprite != null) {
			Bounds bnd = refSprite.GetUntrimmedBounds();
			Vector3 vec3 = bnd.size;
			
			if (vec3.y / 2f > bnd.center.y) {
				// Uses a quarter of the height here, against half in the GameObject version, so
				// the two overloads place sprites differently.
				refSprite.transform.position = new Vector3(refSprite.transform.position.x, refSprite.transform.position.y + bnd.center.y + (bnd.size.y * 0.25f), refSprite.transform.position.z);
			}
		}
	}
	#endregion
}
