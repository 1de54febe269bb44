using UnityEngine;

public class BillingAction : MonoBehaviour
{
	//Receive DATA
	//iOS : transactionReceipt
	//Android : SIGNATURE, DATA	

	private string appstore_transactionReceipt = "none";

	//----- 영수증 결제 정보 수신 부분 -------------------------------
	/*-----------------------------------------------------------------
	 * from Native function
	-----------------------------------------------------------------*/
	public void Receive_Appstore(string msg)
	{
		Debug.LogWarning ("MONO SendAppstore");

		// A receipt equal to the last one sent is ignored, so a repeated native callback does not
		// submit the purchase twice. The stored value starts as "none".
		if (!msg.Equals (appstore_transactionReceipt)) {
									
						appstore_transactionReceipt = msg;

						Debug.Log ("Receive_Appstore msg = " + msg);
						
						C2G_RequestPurchasePayment packet = new C2G_RequestPurchasePayment ();
			
						//결제 영수증이므로 SIGNATURE은 없음
						packet.signature = " ";
						packet.data_field = msg;
			
						//최초 결제이벤트 여부
						packet.isFirstEvent = false;
			//스타팩 결제 이벤트 여부
			packet.isChanceEvent = false;

						BRIVONOR.Singleton<Network>.Instance.SendPacket (packet);
				}

	}

	public void Receive_Google(string msg)
	{
		//이 정보는 일단 수신만 했을 뿐이고, 실제 패킷은 G2C_CheckInAppBillingAck 가 왔을 때 전송함.
	}

	public void Receive_BillingCancel(string msg)
	{
		// Hides the spinner opened by NativeCall_Billing.Buy.
		Debug.LogWarning("MONO Billing Cancel");
		IndicatorInfinite.inst.Hide();
	}
}
