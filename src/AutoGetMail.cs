/*
 * Asks the server for mail data whenever Tick is called, records that time as the last fetch and
 * shows the loading indicator.
 */
using UnityEngine;
using System;

public class AutoGetMail : MonoBehaviour
{
	#region variables
	private DateTime dtNowTime;
	#endregion

	#region implements
	public void Tick()
	{
		dtNowTime = ReceivedData.inst.myData.getCurrentTime();
		GlobalVar.dtPrevGetMailTime = dtNowTime;
		GetMailSend ();
	}
	#endregion

	#region methods
	private void GetMailSend()
	{
		BRIVONOR.Singleton<Network>.Instance.SendPacket(new C2G_RequestGetMailData());
		Indicator.inst.View(null, true);
	}
	#endregion
}
