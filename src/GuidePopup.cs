/*
 * Types a localized guide message into a UI text one character at a time while a talking character
 * sprite and a sound alternate. Init sets the text, alignment and dimming and starts Update, which
 * waits a random delay per character and calls getCurString to extend the shown text. The first
 * tap shows the whole text and a later tap runs the touch handler. Deactive resets this state and
 * hides the popup.
 */
using UnityEngine;
using System.Text;

public class GuidePopup : MonoBehaviour {
	public AudioClip adClip_txtRead;
	public UnityEngine.UI.Text txtBody;
	public string txtTemp = string.Empty;
	public string txtCur = string.Empty;

	private StringBuilder sb = new StringBuilder();
	private tk2dSpriteAnimationClip clip;
	public tk2dSprite sprite;

	public GameObject objScreenDim;
	public GuidePopupTouchHandler _guidePopupTouchHandler;

	public int curLength = 0;
	public int maxLength = 0;

	bool _isFullTextShow = false;
	int _clipCount = 0;
	bool _isSay = false;

	bool _isPlaying = false;
	bool _haveHandler = false;
	bool _playedHandler = false;

	public delegate void GuidePopupTouchHandler();

	public void SetHandler(GuidePopupTouchHandler handler) {
		_guidePopupTouchHandler = handler;
	}

	/// <summary>
	/// Appends the character at curIdx to txtCur and returns the result; Update only passes indices
	/// below maxLength. Meeting '&amp;' or '&lt;' ends typing and returns the whole text instead.
	/// </summary>
	public string getCurString(int curIdx) {
		if (curIdx < 0 || curIdx > maxLength) {
			Debug.LogWarning("curIdx is wrong.\nidx : " + curIdx);
			return txtTemp;
		}

		char cur = sb[curIdx];
		if (cur == '&' || cur == '<') {
			FullTextShow();
			return txtTemp;
		}

		txtCur += cur;
		return txtCur;
	}

	/// <summary>
	/// vec2.x picks the alignment, 0 left, 1 center and 2 right, and other values keep the current
	/// one; a vec2.y of 0 hides the dim overlay and any other value shows it. A null handler keeps
	/// the one set by SetHandler.
	/// </summary>
	public void Init(string str, Vector2 vec2, GuidePopupTouchHandler guidePopupTouchHandler = null) {
		if (guidePopupTouchHandler != null) {
			_guidePopupTouchHandler = guidePopupTouchHandler;
		}

		int alignment = (int)vec2.x;
		int screenDim = (int)vec2.y;
		switch (alignment) {
		case 0:
			txtBody.alignment = TextAnchor.MiddleLeft;
			txtBody.transform.position = new Vector3(-36f, txtBody.transform.position.y, txtBody.transform.position.z);
			break;
		case 1:
			txtBody.alignment = TextAnchor.MiddleCenter;
			txtBody.transform.position = new Vector3(0f, txtBody.transform.position.y, txtBody.transform.position.z);
			break;
		case 2:
			txtBody.alignment = TextAnchor.MiddleRight;
			txtBody.transform.position = new Vector3(36f, txtBody.transform.position.y, txtBody.transform.position.z);
			break;
		}
		if (screenDim == 0) {
			objScreenDim.gameObject.SetActive(false);
		} else {
			objScreenDim.gameObject.SetActive(true);
		}

		sb.Remove(0, sb.Length);
		txtTemp = TextManager.GetText(str);
		sb.Append(txtTemp);
		txtCur = string.Empty;
		maxLength = txtTemp.Length;
		curLength = 0;
		_isFullTextShow = false;
		_playedHandler = false;
		txtBody.text = string.Empty;
		_isPlaying = true;
		_fdelayTime = CreateDelay();
	}

	void FullTextShow() {
		_isFullTextShow = true;
		txtBody.text = txtTemp;
		curLength = maxLength;

		AudioSystem.inst.PlayEffect_Ex_PlayOneShot(0, adClip_txtRead);
	}

	public void Deactive() {
		txtBody.text = string.Empty;
		_guidePopupTouchHandler = null;
		sb.Remove(0, sb.Length);
		txtTemp = string.Empty;
		txtCur = string.Empty;
		_isPlaying = false;
		curLength = 0;
		maxLength = 0;
		_haveHandler = false;
		_playedHandler = false;
		_isFullTextShow = false;

		gameObject.SetActive(false);
	}

	private float _fdelayTime;
	private float _fcurrentTime;

	/// <summary>
	/// _isSay flips on each call, so the sprite and sound change only on every other character, and
	/// _clipCount cycles through 1, 2, 0.
	/// </summary>
	float CreateDelay() {
		// 음성을 들려줌
		_isSay = !_isSay;
		if (_isSay) {
			// 캐릭터가 말하는 앱을 설정
			if (++_clipCount > 2) {
				_clipCount = 0;
			}
			sprite.SetSprite("tutorial_character_0" + _clipCount);

			AudioSystem.inst.PlayEffect_Ex_PlayOneShot(0, adClip_txtRead);
		}

		// 다음 플레이까지의 시간을 리턴함
		return Random.Range(1f, 5f);
	}
	void Update() {
		if (_isPlaying == false) {
			return;
		}
		// Time is counted in hundredths, so a delay of 3 from Random.Range(1, 5) waits about 0.03
		// seconds at timeScale 1.
		_fcurrentTime += 100f * Time.deltaTime * Time.timeScale;
		if (_fcurrentTime >= _fdelayTime) {
			// 딜레이 갱신
			_fcurrentTime = 0;
			_fdelayTime = CreateDelay();

			if (curLength < maxLength) {
				txtBody.text = getCurString(curLength++);
			} else {
				// Typing has finished, so the idle sprite returns and the text counts as fully
				// shown, which sends the next tap to the handler.
				sprite.SetSprite("tutorial_character_00");
				_isPlaying = false;
				_isFullTextShow = true;
			}
		}
	}

	void OnClickedBox() {
		if (_isFullTextShow == false) {
			FullTextShow();
		} else if (_guidePopupTouchHandler != null && _playedHandler == false) {
			_playedHandler = true;
			_guidePopupTouchHandler();
		} else {
			Debug.Log("_haveHandler: " + _haveHandler);
			Debug.Log("_playedHandler: " + _playedHandler);
		}
	}
}
