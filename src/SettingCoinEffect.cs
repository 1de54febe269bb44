/*
 * Lets the player step through coin sound sets in the settings screen. InitClips splits the loaded
 * coin clips into sets of five and stores the callbacks. Next or Prev then changes the shared
 * GlobalVar.curCoinEffect, updates the label and plays the chosen set clip by clip. startCallBack
 * fires when a preview begins, and endedCallBack fires when a playback chain ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SettingCoinEffect : MonoBehaviour {
	public Text txtCoinEffectNumber;
	[System.Serializable]
	public class Clips{
		/// <summary>
		/// This is the index of the clip to play next within this set.
		/// </summary>
		public int curStep;
		public List<AudioClip> clips;
	}
	public List<Clips> coinEffects = new List<Clips>();

	public delegate void CallBack();

	public CallBack startCallBack;
	public CallBack endedCallBack;

	//----------------------------------------
	public void setTextCoinEffect(){
		// The label shows the selection 1-based.
		txtCoinEffectNumber.text = TextManager.GetText("txtSetting_COIN_EFFECT") + " " + RetroUtil.GetTimeNumberToString(GlobalVar.curCoinEffect+1, 99);
	}
	//----------------------------------------
	public void InitClips(CallBack __startCallBack, CallBack __endedCallBack){
		startCallBack = __startCallBack;
		endedCallBack = __endedCallBack;

		setTextCoinEffect();

		// Make Clips			
		int indexDiv = 0;
		AudioClip[] audioClips = AssetLoadManager.inst.loaderAudioClip.clipManager.coinClips;
		// Integer division drops any remainder. For example, 12 clips give two sets, clips 0 to 4
		// and 5 to 9, and clips 10 and 11 are not used.
		for(int i=0;i<audioClips.Length / 5;i++){
			Clips clips = new Clips();
			clips.clips = new List<AudioClip>();
			clips.curStep = 0;
			for(int j=0;j<5;j++){
				clips.clips.Add(audioClips[j + 5 * indexDiv]);
			}
			indexDiv++;
			coinEffects.Add(clips);
		}
	}

	void OnClickedNext(){
		Debug.Log("next");
		if(startCallBack != null){
			startCallBack();
		}

		// 다음꺼 재생
		coinEffects[GlobalVar.curCoinEffect].curStep = 0;
		GlobalVar.curCoinEffect++;
		// Past the last set, the selection wraps to 0.
		if(GlobalVar.curCoinEffect > coinEffects.Count-1){
			GlobalVar.curCoinEffect = 0;
		}
		setTextCoinEffect();
		StopCoroutine(coStartEffect(GlobalVar.curCoinEffect));
		StartCoroutine(coStartEffect(GlobalVar.curCoinEffect));
	}

	void OnClickedPrev(){
		Debug.Log("prev");
		if(startCallBack != null){
			startCallBack();
		}

		// 이전꺼 재생
		coinEffects[GlobalVar.curCoinEffect].curStep = 0;
		GlobalVar.curCoinEffect--;
		// Below 0, the selection wraps to the last set.
		if(GlobalVar.curCoinEffect < 0){
			GlobalVar.curCoinEffect = coinEffects.Count-1;
		}
		setTextCoinEffect();
		StopCoroutine(coStartEffect(GlobalVar.curCoinEffect));
		StartCoroutine(coStartEffect(GlobalVar.curCoinEffect));
	}
	

	/// <summary>
	/// Plays one clip, waits for its length, then starts itself again for the next step. The chain
	/// ends and calls endedCallBack after the last clip, or when the selection no longer equals
	/// curIdx. curIdx is only used for that comparison, and indexing reads the global selection.
	/// </summary>
	IEnumerator coStartEffect(int curIdx){
		bool isLast = false;
		AudioClip curClip = coinEffects[GlobalVar.curCoinEffect].clips[coinEffects[GlobalVar.curCoinEffect].curStep];
		// On the last clip curStep is rewound before playing, so the set starts over from its
		// first clip the next time.
		if(coinEffects[GlobalVar.curCoinEffect].curStep >= coinEffects[GlobalVar.curCoinEffect].clips.Count-1){
			isLast = true;
			coinEffects[GlobalVar.curCoinEffect].curStep = 0;
		}
		AudioSystem.inst.PlayEffect_Ex_PlayOneShot(2, curClip);

		yield return new WaitForSeconds(curClip.length);
		if(!isLast && curIdx == GlobalVar.curCoinEffect){
			coinEffects[GlobalVar.curCoinEffect].curStep++;
			StartCoroutine(coStartEffect(GlobalVar.curCoinEffect));
		}else{
			// 차례가 다되서 종료
			if(endedCallBack != null){
				endedCallBack();
			}
			yield return 0;
		}
	}
}
