/*
 * Shows the player's gold, ruby and ticket counts and the heart recharge countdown in the top bar,
 * refreshing them on every FixedUpdate from ReceivedData. Cached values let a label skip
 * rebuilding when its source has not changed. The charge buttons open the charge shop popup on the
 * matching tab. In review server mode an extra object is shown and the ticket button does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MiniJSON;

public class TopArea : MonoBehaviour {

	//Time Remind
	public tk2dSprite	imgRemindTimebg;
	public Text goldText;
	public Text rubyText;
	public Text ticketText;
	public Text remainedTimeText;
	public string strRemindTimeText;

	public GameObject objHideOnInspection;

	////////////////////////////////////////////////////

	private double coinValue = -1;
	/// <summary>
	/// Like coinValue, these caches start at -1, which differs from any non-negative count, so the
	/// first SetValue fills every label.
	/// </summary>
	private int	rubyValue = -1;
	private int ticketValue = -1;
	// Use this for initialization
	void OnEnable () {
		// Rechecked on each enable, so a change of server mode shows up the next time the bar is
		// enabled.
		if(ReceivedData.inst != null && ReceivedData.inst.gameConfig != null && ReceivedData.inst.gameConfig.serverMode == eServerMode.REVIEW)
		{
			objHideOnInspection.SetActive(true);
		}
        else
        {
			objHideOnInspection.SetActive(false);
		}
		
		SetValue();
	}

	void OnDisable () {
	}
	
	void SetValue(){
		if(coinValue != ReceivedData.inst.myData.gold)
		{
			coinValue = ReceivedData.inst.myData.gold;
			if(ReceivedData.inst.isTutorialMode)
			{
				coinValue = 0;
			}
			if(coinValue <= 0)
			{
				goldText.text = "0";
			}
			else
			{
				goldText.text = RetroUtil.inst.numberTransform.GetNumber__ToString(coinValue, 9999999);
			}
		}

		if(rubyValue != ReceivedData.inst.myData.ruby)
		{
			rubyValue = ReceivedData.inst.myData.ruby;
			if(ReceivedData.inst.isTutorialMode)
			{
				// Tutorial mode shows ten rubies fewer, e.g. 15 shows as 5, while 8 gives -2 and
				// is shown as 0.
				rubyValue-=10;
			}
			if(rubyValue <= 0)
			{
				rubyText.text = "0";
			}
			else
			{
				rubyText.text = RetroUtil.inst.numberTransform.GetNumber__ToString(rubyValue, 9999);
			}
		}

		if(ticketValue != ReceivedData.inst.myData.ticket)
		{
			ticketValue = ReceivedData.inst.myData.ticket;
			if(ticketValue <= 0)
			{
				ticketText.text = "0";
			}
			else
			{
				ticketText.text = RetroUtil.inst.numberTransform.GetNumber__ToString(ticketValue, 99);
			}
		}

		// An empty string hides the timer background; the label is set either way.
		strRemindTimeText = HeartSystem.inst.RemindTime();
		if(string.IsNullOrEmpty(strRemindTimeText))
		{
			imgRemindTimebg.gameObject.SetActive(false);
		}
		else
		{
			imgRemindTimebg.gameObject.SetActive(true);		
		}
		remainedTimeText.text = strRemindTimeText;
	}

	void FixedUpdate()
	{
		SetValue();		
	}

	public void OnClickGoldChargeButton()
	{
		Debug.Log("TopArea.OnClickGoldChargeButton");
		GameObject chargeShopPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);

        chargeShopPopup.GetComponent<ChargeShopPopup>().Init(eChargeTabType.GOLD_TAB);
	}

	public void OnClickRubyChargeButton()
	{
		Debug.Log("TopArea.OnClickRubyChargeButton");
		GameObject chargeShopPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);

		chargeShopPopup.GetComponent<ChargeShopPopup>().Init(eChargeTabType.DIAMOND_TAB);
	}
	public void OnClickTicketChargeButton()
	{
		Debug.Log("TopArea.OnClickTicketChargeButton");
		// In review mode the ticket tab of the shop is never opened.
		if(ReceivedData.inst != null && ReceivedData.inst.gameConfig != null && ReceivedData.inst.gameConfig.serverMode == eServerMode.REVIEW) 
		{
			return;
		}

		GameObject chargeShopPopup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);
		
		chargeShopPopup.GetComponent<ChargeShopPopup>().Init(eChargeTabType.HEART_TAB);
	}
}
