/*
 * Blinks a press-any-key text and, when pressed, runs an optional handler and then either plays
 * the tutorial group with nextActionIndex or, with no index, clears the current actions if
 * isClearAction is set.
 */
using UnityEngine;

public class PressAnyKey : MonoBehaviour {
	public tk2dTextMesh txtPressAnyKey;
	public bool isClearAction = false;
	public int nextActionIndex = -1;
	public DelegatePressedHandler _delegatePressedHandler;

	public bool isPlaying = false;
	public delegate void DelegatePressedHandler();

	/// <summary>
	/// A clearAction of 0 means false and any other value true; the handler is always reset so one
	/// from an earlier Init never fires.
	/// </summary>
	public void Init(int idx, int clearAction, DelegatePressedHandler delegatePressedHandler = null) {
		nextActionIndex = idx;
		isClearAction = clearAction == 0 ? false : true;
		isPlaying = true;

		_delegatePressedHandler = null;
		if (delegatePressedHandler != null) {
			_delegatePressedHandler = delegatePressedHandler;
		}
	}

	void Press() {
		Debug.Log("clicked press any key\nnextActionIndex: "+nextActionIndex+" isClearAction: "+isClearAction);
		if (_delegatePressedHandler != null) {
			Debug.Log("play Handler");
			_delegatePressedHandler();
		}
		if (nextActionIndex >= 0) {
			Debug.Log("PlayOrder["+nextActionIndex+"]["+isClearAction+"]");
			TTD_Tutorial.inst.PlayOrder(nextActionIndex, isClearAction);
		} else {
			Debug.LogWarning("None NextIndex\nnextActionIndex: "+nextActionIndex);
			if (isClearAction) {
				TTD_Tutorial.inst.ClearAction();
			}
		}
	}

	float _count = 0;
	bool _isShow = false;
	void Update() {
		if (isPlaying == false) {
			return;
		}
		
		// Every 200 ms the text scale toggles between 0 and 2, which hides and shows it.
		_count += Time.deltaTime * 1000f;
		if (_count > 200) {
			if (_isShow) {
				txtPressAnyKey.scale = new Vector3(0f, 0f, 1f);
			} else {
				txtPressAnyKey.scale = new Vector3(2f, 2f, 1f);
			}

			_count = 0;
			_isShow = !_isShow;
		}
	}
}
