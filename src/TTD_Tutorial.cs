/*
 * Drives a data-driven tutorial. Each TTD_Tutorial_Action is a group of TutorialAction records
 * with an actionIndex and an optional prefab to switch to, and TTD_Tutorial plays groups either in
 * array order through the parameterless PlayOrder or by actionIndex lookup. Playing a group
 * optionally clears the previous pieces, then dispatches each action to a PlayAction_ method that
 * instantiates or activates a finger pointer, screen lock, press-any-key text, guide popup,
 * character or text. PlayFingerPointer, PlayPressAnyKey and PlayGuidePopup rewrite the fields of
 * the groups with actionIndex 11, 12 and 13 before playing them.
 */
using UnityEngine;

[System.Serializable]
public class TTD_Tutorial_Action {
	public enum E_Tutorial_Action_Type {
		None = -1,
		ShowAlert = 0,
		ShowConfirm,
		ShowText,
		PlaySound,
		ScreenLock,
		ShowCharacter,
		GuideGoToGacha,
		FingerGuide,
		PressAnyKey,
		GuidePopup
	}

	/// <summary>
	/// itemPos and itemSize are read differently per type: ShowText uses itemSize as text scale,
	/// FingerGuide as direction, PressAnyKey as next index and clear flag, and GuidePopup takes
	/// itemPos as alignment and dim.
	/// </summary>
	[System.Serializable]
	public class TutorialAction {
		public E_Tutorial_Action_Type eType;
		public string text;
		public Color color;
		public Vector2 itemPos;
		public Vector2 itemSize;
	}
	public int actionIndex = 0;
	public TutorialAction[] actions;
	
	public MainSystemManager.PREFAB_INDEX curPrefab = MainSystemManager.PREFAB_INDEX.None;
}

public class TTD_Tutorial : MonoBehaviour {
	private static TTD_Tutorial _inst;
	/// <summary>
	/// Looked up with FindObjectOfType on first use or after destruction; logs an error and returns
	/// null when no instance exists.
	/// </summary>
	public static TTD_Tutorial inst {
		get {
			if (_inst == null) {
				_inst = FindObjectOfType<TTD_Tutorial>();
				if (_inst != null) {
					return _inst;
				}
				Debug.LogError("dont found TTD_Tutorial. is Destroyed.");
				return null;
			}
			return _inst;
		}
	}

	public TTD_Tutorial_Action[] actionOrder;

	int _orderIndex = 0;

	public tk2dTextMesh text_Original;
	tk2dTextMesh _curText;

	public GameObject characterObject;
	public tk2dTextMesh txtCharacterSay;

	public GameObject guideGoToGachaObject;
	public GameObject guideBoxObejct;

	public ScreenLock screenLock_Original;
	ScreenLock _curScreenLock;

	public FingerPointer fingerPointer_Original;
	FingerPointer _curFingerPointer;

	public PressAnyKey pressAnyKey;
	PressAnyKey.DelegatePressedHandler _pressedHandler;

	public GuidePopup guidePopup;

	void DeActive() {
		Destroy(gameObject);
	}

	/// <summary>
	/// Plays the group at _orderIndex and advances it; once past the last group the tutorial
	/// destroys its own GameObject.
	/// </summary>
	public void PlayOrder(bool isClearAndPlay = true) {
		if (actionOrder != null && actionOrder.Length > _orderIndex) {
			Debug.LogWarning("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@\nTutorial Play, Order Index: "+_orderIndex+"\n@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
			PlayOrder(actionOrder[_orderIndex++], isClearAndPlay);
		} else {
			Debug.LogWarning("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@\nTutorial END\n@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
			DeActive();
		}
	}

	/// <summary>
	/// The prefab change happens even when the group has no actions, and clearing, when requested,
	/// comes before any action so the new pieces are not destroyed.
	/// </summary>
	void PlayOrder(TTD_Tutorial_Action order, bool isClearAndPlay = true) {
		if (order.curPrefab != MainSystemManager.PREFAB_INDEX.None) {
			MainSystemManager.ChangePrefab(order.curPrefab);
		}
		TTD_Tutorial_Action.TutorialAction[] actions = order.actions;
		if (actions == null || actions.Length == 0) {
			return;
		}

		if (isClearAndPlay) {
			ClearAction();
		}
		for (int i = 0; i < actions.Length; i++) {
			TTD_Tutorial_Action.TutorialAction action = actions[i];
			switch (action.eType) {
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.None:
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.ShowAlert:
				PlayAction_ShowAlert(action);
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.ShowConfirm:
				PlayAction_ShowConfirm(action);
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.ShowText:
				PlayAction_ShowText(action);
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.PlaySound:
				PlayAction_PlaySound(action);
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.ScreenLock:
				PlayAction_ScreenLock(action);
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.ShowCharacter:
				PlayAction_ShowCharacter(action);
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.GuideGoToGacha:
				PlayAction_GuideGoToGacha(action);
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.FingerGuide:
				PlayAction_FingerGuide(action);
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.PressAnyKey:
				PlayAction_PressAnyKey(action);
				break;
			case TTD_Tutorial_Action.E_Tutorial_Action_Type.GuidePopup:
				PlayAction_GuidePopup(action);
				break;
			}
		}
	}

	/// <summary>
	/// Plays the first group whose actionIndex matches, searching linearly; with no match it only
	/// logs an error.
	/// </summary>
	public void PlayOrder(int actionIndex, bool isClearAndPlay = true) {
		for (int i = 0; i < actionOrder.Length; i++) {
			if (actionOrder[i].actionIndex == actionIndex) {
				PlayOrder(actionOrder[i], isClearAndPlay);
				return;
			}
		}

		Debug.LogError("actionIndex missmatch: " + actionIndex);
	}

	/// <summary>
	/// Every action of group 11 gets the track position and state vector, and the group plays
	/// without clearing. For track 1 and state 0 the pointer goes to (10, -540) with (1, 0), so
	/// FingerPointer plays its down clip.
	/// </summary>
	public void PlayFingerPointer(int track, int state) {
		for (int i = 0; i < actionOrder.Length; i++) {
			if (actionOrder[i].actionIndex == 11) {
				for (int j = 0; j < actionOrder[i].actions.Length; j++) {
					actionOrder[i].actions[j].itemPos = GetFingerTrack(track);
					actionOrder[i].actions[j].itemSize = GetFinerState(state);
				}
				PlayOrder(actionOrder[i], false);
				break;
			}
		}
	}

	public void DeactiveFingerPointer() {
		if (_curFingerPointer != null) {
			Destroy(_curFingerPointer.gameObject);
		}
	}

	/// <summary>
	/// Group 12 takes txtPos as the text position and pressAction as the next index and clear flag
	/// for PressAnyKey, while isClearAction here decides whether current pieces are cleared first.
	/// _pressedHandler must be stored before PlayOrder, because PlayAction_PressAnyKey reads it.
	/// </summary>
	public void PlayPressAnyKey(Vector2 txtPos, Vector2 pressAction, bool isClearAction = false, PressAnyKey.DelegatePressedHandler pressedHandler = null) {
		for (int i = 0; i < actionOrder.Length; i++) {
			if (actionOrder[i].actionIndex == 12) {
				for (int j = 0; j < actionOrder[i].actions.Length; j++) {
					actionOrder[i].actions[j].itemPos = txtPos;
					actionOrder[i].actions[j].itemSize = pressAction;
				}

				if (pressedHandler != null) {
					_pressedHandler = pressedHandler;
				} else {
					_pressedHandler = null;
				}
				PlayOrder(actionOrder[i], isClearAction);
				break;
			}
		}
	}

	/// <summary>
	/// The int form passes a dim value of 0, so the popup shows without screen dimming.
	/// </summary>
	public void PlayGuidePopup(string txt, int alignment, GuidePopup.GuidePopupTouchHandler touchHandler = null) {
		PlayGuidePopup(txt, new Vector2(alignment, 0f), touchHandler);
	}

	public void PlayGuidePopup(string txt, Vector2 vec2, GuidePopup.GuidePopupTouchHandler touchHandler = null) {
		for (int i = 0; i < actionOrder.Length; i++) {
			if (actionOrder[i].actionIndex == 13) {
				for (int j = 0; j < actionOrder[i].actions.Length; j++) {
					actionOrder[i].actions[j].text = txt;
					actionOrder[i].actions[j].itemPos = vec2;
					actionOrder[i].actions[j].itemSize = default(Vector2);
				}

				// A null touchHandler leaves the popup's current handler in place, since
				// PlayAction_GuidePopup calls Init without one.
				if (touchHandler != null) {
					guidePopup.SetHandler(touchHandler);
				}

				PlayOrder(actionOrder[i], false);
				break;
			}
		}
	}

	/// <summary>
	/// Three lanes along y -540 at x -240, 10 and 260; any other track gives zero.
	/// </summary>
	Vector2 GetFingerTrack(int track) {
		switch (track) {
		case 0:
			return new Vector2(-240f, -540f);
		case 1:
			return new Vector2(10f, -540f);
		case 2:
			return new Vector2(260f, -540f);
		}
		return Vector2.zero;
	}

	/// <summary>
	/// State 0 gives (1, 0) for down, 1 gives (0, 0) for touch and 2 gives (0, 1) for up in
	/// FingerPointer; other values give zero, which also plays touch.
	/// </summary>
	Vector2 GetFinerState(int state) {
		switch (state) {
		case 0:
			return new Vector2(1f, 0f);
		case 1:
			return new Vector2(0f, 0f);
		case 2:
			return new Vector2(0f, 1f);
		}
		return Vector2.zero;
	}

	void PlayAction_ShowAlert(TTD_Tutorial_Action.TutorialAction action) {
	}

	void PlayAction_ShowConfirm(TTD_Tutorial_Action.TutorialAction action) {
	}

	void PlayAction_ShowText(TTD_Tutorial_Action.TutorialAction action) {
		// Each call makes a new copy, and _curText keeps the latest one, which is the one
		// ClearAction destroys.
		_curText = Instantiate(text_Original) as tk2dTextMesh;
		_curText.gameObject.SetActive(true);
		_curText.text = TextManager.GetText(action.text);
		_curText.scale = new Vector3(action.itemSize.x, action.itemSize.y, 1f);
		_curText.color = action.color;
		_curText.transform.position = new Vector3(action.itemPos.x, action.itemPos.y, text_Original.transform.position.z);
	}

	void PlayAction_PlaySound(TTD_Tutorial_Action.TutorialAction action) {
	}

	void PlayAction_ShowCharacter(TTD_Tutorial_Action.TutorialAction action) {
		characterObject.SetActive(true);
		txtCharacterSay.text = TextManager.GetText(action.text);
		txtCharacterSay.color = action.color;
		txtCharacterSay.scale = new Vector3(action.itemSize.x, action.itemSize.y, 1f);
	}

	void PlayAction_GuideGoToGacha(TTD_Tutorial_Action.TutorialAction action) {
		guideGoToGachaObject.SetActive(true);
		guideBoxObejct.transform.position = new Vector3(action.itemPos.x, action.itemPos.y, guideBoxObejct.transform.position.z);
	}

	void PlayAction_ScreenLock(TTD_Tutorial_Action.TutorialAction action) {
		// The copy is parented under the tutorial and activated before InitMask lays out the mask
		// and colliders.
		_curScreenLock = Instantiate(screenLock_Original) as ScreenLock;
		_curScreenLock.gameObject.transform.position = screenLock_Original.gameObject.transform.position;
		_curScreenLock.gameObject.SetActive(true);
		_curScreenLock.gameObject.transform.parent = transform;

		_curScreenLock.InitMask(action);
	}

	void PlayAction_FingerGuide(TTD_Tutorial_Action.TutorialAction action) {
		// Only one finger pointer exists at a time, so the previous one is destroyed first.
		if (_curFingerPointer != null) {
			Destroy(_curFingerPointer.gameObject);
		}
		_curFingerPointer = Instantiate(fingerPointer_Original) as FingerPointer;
		_curFingerPointer.gameObject.SetActive(true);
		_curFingerPointer.gameObject.transform.parent = transform;

		_curFingerPointer.gameObject.transform.position = new Vector3(action.itemPos.x, action.itemPos.y, _curFingerPointer.gameObject.transform.position.z);
		_curFingerPointer.PlayAnim(action.itemSize);
	}

	void PlayAction_PressAnyKey(TTD_Tutorial_Action.TutorialAction action) {
		pressAnyKey.gameObject.SetActive(true);
		// itemSize.x becomes the next actionIndex and a nonzero itemSize.y sets the clear flag.
		pressAnyKey.Init((int)action.itemSize.x, (int)action.itemSize.y, _pressedHandler);
		pressAnyKey.txtPressAnyKey.transform.position = new Vector3(action.itemPos.x, action.itemPos.y, pressAnyKey.txtPressAnyKey.transform.position.z);
	}

	void PlayAction_GuidePopup(TTD_Tutorial_Action.TutorialAction action) {
		guidePopup.gameObject.SetActive(true);
		guidePopup.Init(action.text, action.itemPos);
	}

	/// <summary>
	/// Destroys the screen lock and text copies, and hides and resets the character, gacha guide,
	/// press-any-key and guide popup. The finger pointer is left alone here; DeactiveFingerPointer
	/// removes it.
	/// </summary>
	public void ClearAction() {
		if (_curScreenLock != null) {
			Destroy(_curScreenLock.gameObject);
		}
		if (_curText != null) {
			Destroy(_curText.gameObject);
		}
		if (characterObject.activeInHierarchy) {
			characterObject.SetActive(false);
			txtCharacterSay.text = string.Empty;
		}
		if (guideGoToGachaObject.activeInHierarchy) {
			guideGoToGachaObject.SetActive(false);
			guideBoxObejct.transform.position = new Vector3(0, 0, guideBoxObejct.transform.position.z);
		}
		if (pressAnyKey.gameObject.activeInHierarchy) {
			pressAnyKey.gameObject.SetActive(false);
			pressAnyKey.nextActionIndex = -1;
			pressAnyKey.isPlaying = false;
		}
		if (guidePopup.gameObject.activeInHierarchy) {
			guidePopup.gameObject.SetActive(false);
			guidePopup.Deactive();
		}
	}

	void MoveGacha() {
		Debug.Log("MoveGacha");
		ClearAction();
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GACHA);
	}
}
