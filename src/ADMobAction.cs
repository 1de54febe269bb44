using UnityEngine;

public class ADMobAction : MonoBehaviour 
{
	//----- Native에서 타이밍 보고용 CallBack --------------------

	//광고가 시작될 때 Indicator 를 꺼주도록
	public void startAdmob(string msg)
	{
		Debug.Log("ADMobAction.startAdmob() called");
		Indicator.inst.Hide();
	}

	//광고 시청 성공
	public void watchSuccess()
	{
		Debug.Log("ADMobAction.watchSuccess() called");

		//광고가 끝나면 배경음악 다시 켜줌
		AudioSystem.inst.ResumeBGM();
		//1.  광고배너 팝업 지워 (1단계에서 시청 샐공시 배너팝업이 사라지도록 수정)
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.AD_BANNER_POPUP);
		
		//2.  C2G_RequestAdSelect 패킷 보냄
		C2G_RequestAdSelect packet = new C2G_RequestAdSelect();
		// The finished ad is reported to the server before the reward popup opens.
		BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
		
		//3.  보상 팝업 표시
		MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.GOLD_GACHA_BANNER_POPUP);
		
	}
	
	//광고 시청 실패
	public void watchFail()
	{
		// No packet is sent on failure, so nothing is reported to the server.
		Debug.Log("ADMobAction.watchFail() called");

		//광고 시청 실패하면 칩차지 팝업 다시 살릴 수 있도록
		Indicator.inst.Hide();
		//광고 시청 실패하면 배너팝업 다시 살릴 수 있도록
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.AD_BANNER_POPUP);
	}
}
