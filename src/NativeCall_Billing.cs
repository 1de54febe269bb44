/*
 * Forwards billing commands to the native layer as string-named calls through NativeManager.Call.
 * Buy first shows the blocking IndicatorInfinite spinner. BillingAction.Receive_BillingCancel
 * hides that spinner when the native side reports a cancel.
 */
using UnityEngine;

public class NativeCall_Billing
{
	private static NativeCall_Billing _Instance = null;
	
	public NativeCall_Billing()
	{
	}
	
	public static NativeCall_Billing Instance
	{
		get 
		{
			// Created lazily with new on first access; no scene object is needed.
			if(_Instance == null)
				_Instance = new NativeCall_Billing();
			
			return _Instance;
		}
	}

	//초기화
	public void initialization ()
	{
		NativeManager.Instance.Call ("billing.initialization");
	}

	public void Buy (string productID, string price)
	{
		//페이스북용 스피너는 IndicatorInFinite  이걸 사용한다.
		IndicatorInfinite.inst.View(null, true);

		NativeManager.Instance.Call ("billing.Buy", productID, price);
	}

	//서버로부터 결과 받아서 완료된 거래를 처리함
	public void checkPurchase ()
	{
		NativeManager.Instance.Call ("billing.checkPurchase");
	}

	public void clearPurchase ()
	{
		NativeManager.Instance.Call ("billing.clearPurchase");
	}
	
}
