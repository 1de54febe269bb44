/*
 * Highlights one tutorial item: InitMask moves and resizes a tk2dUIMask over it, then four box
 * colliders are laid over the parts of the screen outside the mask. Screen coordinates are centred
 * on the origin and taken from the tk2d camera's native resolution. Top and bottom boxes span the
 * full width, while left and right boxes span only the mask's height beside it.
 */
using UnityEngine;

public class ScreenLock : MonoBehaviour {
	public enum CurAlignment {
		NONE = -1,
		BOTTOM,
		LEFT,
		RIGHT,
		TOP
	}

	public tk2dUIMask mask;
	public BoxColliderSet box = new BoxColliderSet();

	CurScreen _scr;
	CurMask _mask;

	[System.Serializable]
	public class BoxColliderSet {
		public BoxCollider b;
		public BoxCollider l;
		public BoxCollider r;
		public BoxCollider t;
	}

	/// <summary>
	/// Mask position and size must be set before BoxSetting, since CurMask reads them live from the
	/// mask.
	/// </summary>
	public void InitMask(TTD_Tutorial_Action.TutorialAction action) {
		// 디멘드
		mask.transform.position = new Vector3(action.itemPos.x, action.itemPos.y, mask.transform.position.z);
		mask.size = action.itemSize;
		mask.Build();

		// 박스 콜라이더
		BoxSetting();
	}

	void InitBox() {
		// 스크린 영역 정하기
		_scr = new CurScreen();
		_scr.w = tk2dCamera.Instance.nativeResolutionWidth;
		_scr.h = tk2dCamera.Instance.nativeResolutionHeight;
		// 마스크 영역 정하기
		_mask = new CurMask();
		_mask.mask = mask;
	}

	void BoxSetting() {
		InitBox();
		SetBox(CurAlignment.BOTTOM);
		SetBox(CurAlignment.LEFT);
		SetBox(CurAlignment.RIGHT);
		SetBox(CurAlignment.TOP);
	}

	/// <summary>
	/// Each box is centred halfway between a screen edge and the matching mask edge, sized to the
	/// gap, and keeps its own z. For a 720x1280 screen and a 200x100 mask at the origin, the bottom
	/// box sits at y -345.5 with height 591, and the left box at x -230.5 with width 261 and height
	/// 100.
	/// </summary>
	void SetBox(CurAlignment align) {
		Vector3 _mPos = Vector3.zero;
		Vector3 _mSize = Vector3.zero;
		BoxCollider _mBox = null;

		switch (align) {
		case CurAlignment.BOTTOM:
			_mBox = box.b;
			_mPos = _mBox.transform.position;
			_mPos.y = Mathf.Lerp(_scr.getBottom, _mask.getBottom, 0.5f);
			_mSize.x = _scr.w;
			_mSize.y = Mathf.Abs(_scr.getBottom - _mask.getBottom);
			_mSize.z = _mBox.size.z;
			break;
		case CurAlignment.LEFT:
			_mBox = box.l;
			_mPos = _mBox.transform.position;
			_mPos.x = Mathf.Lerp(_scr.getLeft, _mask.getLeft, 0.5f);
			_mPos.y = _mask.posY;
			_mSize.x = Mathf.Abs(_scr.getLeft - _mask.getLeft);
			_mSize.y = _mask.sizeY;
			_mSize.z = _mBox.size.z;
			break;
		case CurAlignment.RIGHT:
			_mBox = box.r;
			_mPos = _mBox.transform.position;
			_mPos.x = Mathf.Lerp(_scr.getRight, _mask.getRight, 0.5f);
			_mPos.y = _mask.posY;
			_mSize.x = Mathf.Abs(_scr.getRight - _mask.getRight);
			_mSize.y = _mask.sizeY;
			_mSize.z = _mBox.size.z;
			break;
		case CurAlignment.TOP:
			_mBox = box.t;
			_mPos = _mBox.transform.position;
			_mPos.y = Mathf.Lerp(_scr.getTop, _mask.getTop, 0.5f);
			_mSize.x = _scr.w;
			_mSize.y = Mathf.Abs(_scr.getTop - _mask.getTop);
			_mSize.z = _mBox.size.z;
			break;
		}
		_mBox.transform.position = _mPos;
		_mBox.size = _mSize;
	}

	public class CurScreen {
		public float w;
		public float h;

		/// <summary>
		/// Places each screen edge one unit beyond the half width or half height.
		/// </summary>
		float addBonus = 1f;
		public float w_half {
			get {
				return w / 2;
			}
		}
		public float h_half {
			get {
				return h / 2;
			}
		}
		public float getTop {
			get {
				return h_half + addBonus;
			}
		}
		public float getBottom {
			get {
				return -(h_half + addBonus);
			}
		}
		public float getLeft {
			get {
				return -(w_half + addBonus);
			}
		}
		public float getRight {
			get {
				return w_half + addBonus;
			}
		}
	}

	/// <summary>
	/// Reads position and size from the mask on each access rather than keeping a copy.
	/// </summary>
	public class CurMask {
		public tk2dUIMask mask;

		public float posX {
			get {
				return mask.transform.position.x;
			}
		}
		public float posY {
			get {
				return mask.transform.position.y;
			}
		}
		public float sizeX {
			get {
				return mask.size.x;
			}
		}
		public float sizeY {
			get {
				return mask.size.y;
			}
		}
		public float sizeX_half {
			get {
				return mask.size.x / 2;
			}
		}
		public float sizeY_half {
			get {
				return mask.size.y / 2;
			}
		}
		public float getTop {
			get {
				return posY + sizeY_half;
			}
		}
		public float getBottom {
			get {
				return posY - sizeY_half;
			}
		}
		public float getLeft {
			get {
				return posX - sizeX_half;
			}
		}
		public float getRight {
			get {
				return posX + sizeX_half;
			}
		}
	}
}
