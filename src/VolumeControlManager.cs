/*
 * Owns the settings sliders. On Start it asks GameInfo to load saved data and, in the callback,
 * initialises each slider, sets its value from GameInfo and moves its handle to match.
 * ControllerGuageLock blocks or allows input on all of them at once, and disabling the popup saves
 * GameInfo.
 */
using UnityEngine;




public class VolumeControlManager : MonoBehaviour 
{
	public enum E_ControllerType
	{
		/// <summary>
		/// Unassigned sliders keep NONE, which reads as 0 below and writes nothing in
		/// SetResultText.
		/// </summary>
		NONE = -1,

		BGM = 0,
		EFFECT,
		SYNC,
		SPEED
	};

	public VolumeController[] volumeControlers;

	void Start()
	{
		GameInfo.AutoLoad (SetVolumeFromSavedData);
	}

	private float GetProgressValueFromType(E_ControllerType __type)
	{
		float output = 0.0f;
		switch (__type)
		{
		case E_ControllerType.BGM:
			output = GameInfo.Instance.volume_common;
			break;
		case E_ControllerType.EFFECT:
			output = GameInfo.Instance.volume_coin;
			break;
		case E_ControllerType.SYNC:
			output = GameInfo.Instance.syncMS;
			break;
		case E_ControllerType.SPEED:
			output = GameInfo.Instance.speed;
			// Speed is stored as bar value plus one, so stored 1.5 becomes 0.5 on the bar, the
			// reverse of SetResultText's SPEED case.
			output -= 1;
			break;
		}

		return output;
	}

	// 최초 GameInfo에서 불러온 데이터 기반으로 컨트롤러가 이동되어야 함.
	private void SetVolumeFromSavedData()
	{
		// Init must run first because it computes the centre and width that setCurrentPosX needs.
		VolumeControllerInit ();

			for (int i = 0; i < volumeControlers.Length; i++) {
				// setProgressValue also runs SetResultText, which writes the value back into
				// GameInfo and, for BGM and effect, into AudioSystem.
				volumeControlers [i].setProgressValue (GetProgressValueFromType (volumeControlers [i].eControllerType));
			}

			SetStartingPositionVolumeHandler ();
	}

	private void VolumeControllerInit()
	{
		for (int i = 0; i < volumeControlers.Length; i++) {
			volumeControlers [i].Init ();
		}
	}

	private void SetStartingPositionVolumeHandler()
	{
		for (int i = 0; i < volumeControlers.Length; i++) {
			volumeControlers [i].setCurrentPosX ();
		}
	}

	public void ControllerGuageLock(bool isLock)
	{
		for (int i = 0; i < volumeControlers.Length; i++) {
			volumeControlers [i].GuageLock (isLock);
		}
	}


	// OnDestroy에서 했을 때 부자연스러움.
	void OnDisable()	// popup 닫을때
	{
		SaveGameInfo();	// 사운드 볼륨 조정 시 팝업 닫을 때 저장해줌.
	}


	// 최종 볼륨값 저장
	private void SaveGameInfo()
	{
		GameInfo.Save (null);
	}
}
