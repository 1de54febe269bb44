/*
 * Forwards account, push, UI, purchase and payment requests to NativeManager as commands prefixed
 * with "stove.", through one lazily created shared instance. Nothing is returned or stored: each
 * method makes one Call, with an argument array only when it has parameters. Boolean flags and the
 * LAUNCHUI enum are turned into strings before sending, while character numbers and payment
 * figures are passed as their own numeric types.
 */
using System;
using UnityEngine;

public class NativeCall_Stove
{
    /// <summary>
    /// Created on the first read of Instance and reused after that; the class keeps no other state.
    /// </summary>
    private static NativeCall_Stove _Instance = null; 
    public static NativeCall_Stove Instance
    {
        get 
        {
            if (_Instance == null)
            {
                _Instance = new NativeCall_Stove();
            }
            return _Instance;
        }      
    }

	public void Initialize () {
		NativeManager.Instance.Call ("stove.initialize");
	}
	
	public void GetAutologinStatus () {
		NativeManager.Instance.Call ("stove.getAutologinStatus");
	}
	
	public void Login () {
		NativeManager.Instance.Call ("stove.login");
	}
	
	public void GuestLogin  () {
		NativeManager.Instance.Call ("stove.guestLogin");
	}
	
	public void Logout  () {
		NativeManager.Instance.Call ("stove.logout");
	}
	
	public void GetGameToken () {
		NativeManager.Instance.Call ("stove.getGameToken");
	}
	
	public void getPushInfo () {
		NativeManager.Instance.Call ("stove.getPushInfo");
	}
	
	public void setPushInfo (Boolean isActive) {
		// The flag is sent as the text "true" or "false" rather than as a Boolean, so
		// setPushInfo(false) sends { "false" }.
		string active = "true";
		
		if (!isActive) { 
			active = "false";
		}
		
		NativeManager.Instance.Call ("stove.setPushInfo", new object[] { active });
	}
	
	/// <summary>
	/// Numbering starts at 1 and each later member counts up by one, so LAUNCHUI_VALUE_REGISTER is
	/// 11; launchUI sends this number, so reordering or inserting members changes what is sent.
	/// </summary>
	public enum LAUNCHUI
	{
	    LAUNCHUI_VALUE_EVENT = 1,
	    LAUNCHUI_VALUE_FAQ,
	    LAUNCHUI_VALUE_GAMENEWS,
	    LAUNCHUI_VALUE_SETTING,
	    LAUNCHUI_VALUE_INQUIRY,
	    LAUNCHUI_VALUE_COUPON,
	    LAUNCHUI_VALUE_EXITPOPUP,
	    LAUNCHUI_VALUE_POPUPTNOTICE_AUTO,
	    LAUNCHUI_VALUE_POPUPTNOTICE_MANUAL,
		LAUNCHUI_VALUE_MYHOME,
		LAUNCHUI_VALUE_REGISTER
	}
	
	public void launchUI (LAUNCHUI UIType) {
		// For example, LAUNCHUI_VALUE_COUPON is 6 and goes out as the string "6".
		int UINumber = (int)UIType;
		NativeManager.Instance.Call ("stove.launchUI",new object[] { UINumber.ToString()});
	}

	public void Unregister  () {
		NativeManager.Instance.Call ("stove.unregister");
	}
	
	public void setCharacter (Int64 No) {
		// Unlike the Boolean and enum methods, the number is passed as an Int64 value and is not
		// converted to text.
		NativeManager.Instance.Call ("stove.setCharacter", new object[] { No});
	}
	
	public void quickButton (Boolean isShow){
		string show = "true";
		if (!isShow) { 
			show = "false";
		}
		
		NativeManager.Instance.Call ("stove.quickButton", new object[] { show });
	}
	
	public void itemBuy(string itemID){
		NativeManager.Instance.Call ("stove.itemBuy",new object[] { itemID });
	}
	
	public void getConfig(){
		NativeManager.Instance.Call ("stove.getConfig");
	}
	
	public void getMarketItemList(){
		NativeManager.Instance.Call ("stove.getMarketItemList");
	}
	
	public void setPartyTrackEvent(){
		NativeManager.Instance.Call ("stove.setPartyTrackEvent");
	}
	
	public void sendPayment(string itemName, float itemPrice, string itemPriceCurrency, int itemNum){
		// The price and count keep their float and int types in the array; only the name and
		// currency are strings.
		NativeManager.Instance.Call ("stove.sendPayment",new object[] { itemName, itemPrice, itemPriceCurrency, itemNum });
    }

} // end of NativeCall_Stove class
