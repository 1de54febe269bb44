/*
 * Shared helpers for a Unity game: a lazily created singleton holds a shared string builder and a
 * number formatter that caches its last input, static helpers format countdown text, clamp values
 * and pad numbers, and instance methods map purchase result codes and money types to popups,
 * sprite names and display names. The "not enough" flow stores a tab and cancel handler in fields,
 * opens a confirm popup, and reads those fields back when the player confirms and the charge shop
 * opens. SlotInfos keeps a list of slots looked up by slot index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

[Serializable]
public class SlotInfos
{
    public int themeIdx;

	public List<SlotInfo> slots = new List<SlotInfo>();

	public SlotInfos()
	{
	}

	/// <summary>
	/// Linear search that returns the first slot whose slotIdx matches, or null after logging when
	/// none does; the slot count is logged on every call.
	/// </summary>
	public SlotInfo getSlot(int slotID)
	{		
		Debug.Log(slots.Count);
		for (int i = 0; i < slots.Count; i++) {
			if (slots[i].slotIdx == slotID) {
				return slots[i];
			}
		}

		Debug.Log("slotInfo is null. slotNumber: " + slotID);
		return null;
	}
}

public class RetroUtil
{
    private static RetroUtil _Instance;
    /// <summary>
    /// Created on first access and reused after that, so every caller shares the same builder,
    /// formatter and popup state.
    /// </summary>
    public static RetroUtil inst { get { if (_Instance == null) { _Instance = new RetroUtil(); } return RetroUtil._Instance; } }

    private float _resultPositionZ;
    private Vector3 _vec3 = Vector3.zero;

	public TTD_StringBuilder djStringBuilder = new TTD_StringBuilder();
	public NumberTransform numberTransform = new NumberTransform();

	/// <summary>
	/// Saved by the public NotEnoughtPopup and read later by OpenChargeShopPopup, so the handler
	/// passed to the latest call is the one the shop receives.
	/// </summary>
	private ChargeShopPopup.delegateOnCloseButton _cancelHandler;
	private eChargeTabType curTabType = eChargeTabType.GOLD_TAB;

	#region Ngui(Unity ugui) Common Function

	/// <summary>
	/// Shows at most two non-empty units. From 365 whole days on, only the year text is returned.
	/// Days and hours are always filled when positive, while minutes and seconds are added only
	/// while fewer than two parts exist. For 1 day 3 hours 20 minutes the result is day plus hour.
	/// For 2 hours 5 minutes 9 seconds it is hour plus minute. A target at or before the current
	/// time gives an empty string.
	/// </summary>
	public static string GetRemindTimeFromYYDDHHMMSS( System.DateTime dtCurTime, System.DateTime dtTargetTime )
	{
		string ret;

		System.DateTime currentTime = dtCurTime;
		System.DateTime targetTime = dtTargetTime;
		System.TimeSpan diffTime = targetTime - currentTime;

		string remindTime_Year = TextManager.GetText("txtMail_RemindTime_Year");
		string remindTime_Day = TextManager.GetText("txtMail_RemindTime_Day");
		string remindTime_Hour = TextManager.GetText("txtMail_RemindTime_Hour");
		string remindTime_Minute = TextManager.GetText("txtMail_RemindTime_Minute");
		string remindTime_Second = TextManager.GetText("txtMail_RemindTime_Second");

		int loopCnt = 0;

		// The day total is cast to int before dividing, so 400.9 days gives 400 / 365 = 1 year.
		loopCnt = (int)diffTime.TotalDays / 365;
		if( loopCnt > 0 )
		{
			remindTime_Year = string.Format( remindTime_Year, loopCnt );
			ret = remindTime_Year;
			return ret;
		}
		remindTime_Year = string.Empty;

		int fIndex = 0;

		loopCnt = (int)diffTime.TotalDays;
		if( loopCnt > 0 )
		{
			fIndex++;
			remindTime_Day = string.Format( remindTime_Day, loopCnt );
		}
		else
		{
			remindTime_Day = string.Empty;
		}
		
		loopCnt = diffTime.Hours;
		if( loopCnt > 0 )
		{
			fIndex++;
			remindTime_Hour = string.Format( remindTime_Hour, loopCnt );
		}
		else
		{
			remindTime_Hour = string.Empty;
		}
		
		loopCnt = diffTime.Minutes;
		if( fIndex < 2 && loopCnt > 0 )
		{
			fIndex++;
			remindTime_Minute = string.Format( remindTime_Minute, loopCnt );
		}
		else
		{
			remindTime_Minute = string.Empty;
		}

		loopCnt = diffTime.Seconds;
		if( fIndex < 2 && loopCnt > 0 )
		{
			fIndex++;
			remindTime_Second = string.Format( remindTime_Second, loopCnt );
		}
		else
		{
			remindTime_Second = string.Empty;
		}

		ret = remindTime_Day + remindTime_Hour + remindTime_Minute + remindTime_Second;
		return ret;

	}

	public static int CheckInt(int low, int high, int value) {
		if (value < low) {
			return low;
		}
		else if (value > high) {
			return high;
		}
		else return value;
	}

    public static float CheckFloat(float low, float high, float value) {
        if (value < low) {
            return low;
        }
        else if (value > high) {
            return high;
        }
        return value;
    }

    /// <summary>
    /// Pads single digits and caps large values: 7 gives "07", and 150 with the default cap of 99
    /// gives "99".
    /// </summary>
    public static string GetTimeNumberToString(int num, int maxIndex = -1) {
        if(maxIndex < 0) {
            maxIndex = 99;
        }

        string resultStr = string.Empty;

        if (num < 10) {
            resultStr = "0" + num;
        }
        else if (num > maxIndex) {
            resultStr = maxIndex.ToString();
        } else {
            resultStr = num.ToString();
        }
        return resultStr;
    }

    /// <summary>
    /// Maps height to depth so a larger y gives a larger z: y = 500 gives 500 × 0.0001 + 10 =
    /// 10.05.
    /// </summary>
    public float Calc_Z_Position(float __posY)
    {
        _resultPositionZ = 0f;

        _resultPositionZ = (__posY * 0.0001f) + 10f;

        return _resultPositionZ;
    }

    /// <summary>
    /// Keeps x and y and replaces z with the depth from the float overload.
    /// </summary>
    public Vector3 Calc_Z_Position(Vector3 __vec3)
    {
        _vec3 = Vector3.zero;
        _vec3.Set(__vec3.x, __vec3.y, Calc_Z_Position(__vec3.y));
        return _vec3;
    }
	#endregion // Unity ugui End

	/// <summary>
	/// Returns true only for SUCCESS. For ruby or gold shortages it records the shop tab and cancel
	/// handler, then shows a confirm popup whose OK button opens the charge shop on that tab. A
	/// ticket shortage loads the lack-of-key popup instead. ALREADY_REGISTED and any unlisted code
	/// do nothing more and return false.
	/// </summary>
	public bool NotEnoughtPopup(eResultCode result_code, ChargeShopPopup.delegateOnCloseButton cancelHandler = null, ConfirmPopup.delegateOnOkButton cancelHandler2 = null)
	{
		_cancelHandler = cancelHandler;
		string NotEnoughtText;

		switch(result_code)
		{
			case eResultCode.N_ENOUGH_RUBY:
				curTabType = eChargeTabType.DIAMOND_TAB;
				NotEnoughtText = TextManager.GetText("txtNotEnoughRuby");
				NotEnoughtPopup(NotEnoughtText, OpenChargeShopPopup, cancelHandler2);
				break;
			case eResultCode.N_ENOUGH_GOLD:
				curTabType = eChargeTabType.GOLD_TAB;
				NotEnoughtText = TextManager.GetText("txtNotEnoughGold");
				NotEnoughtPopup(NotEnoughtText, OpenChargeShopPopup, cancelHandler2);
				break;
			case eResultCode.N_ENOUGH_TICKET:
				GameObject keyPopup = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.LACK_OF_KEY_POPUP );				
				break;
			case eResultCode.ALREADY_REGISTED:
				break;
			case eResultCode.SUCCESS:
				return true;
		}
		return false;
	}
	
	private void OpenChargeShopPopup() //골드 부족할때 뜨는 팝업
	{
		GameObject chargeShopPopup = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP );						
		// Uses curTabType and _cancelHandler as set by the most recent public NotEnoughtPopup
		// call.
		chargeShopPopup.GetComponent<ChargeShopPopup>().Init(curTabType, _cancelHandler);
	}
	
	private void NotEnoughtPopup(string text, ConfirmPopup.delegateOnOkButton delegateOnOkButton, ConfirmPopup.delegateOnOkButton cancelHandler = null)
	{
		MainSystemManager.Instance.PlayEffect_Back();
		// Removing any existing confirm popup before loading a new one keeps a single one on
		// screen.
		MainSystemManager.RemovePrefab( MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP );
		GameObject confirmBuyPopup = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.CONFIRMPOPUP );
		
		string sendStr = TextManager.GetText("txtCommonYes");
		string cancelStr = TextManager.GetText("txtCommonNo");

		Vector3 strScale = new Vector3(1.2f, 1.2f, 1f);

		if (delegateOnOkButton != null) {
			confirmBuyPopup.GetComponent<ConfirmPopup>().Init(string.Empty, text, sendStr, cancelStr, delegateOnOkButton, cancelHandler);
		} else {
			confirmBuyPopup.GetComponent<ConfirmPopup>().Init(string.Empty, text, sendStr, cancelStr, null, cancelHandler);
		}

		confirmBuyPopup.GetComponent<ConfirmPopup>().SetCommentScale( strScale );
	}

	/// <summary>
	/// Any type without its own icon, including NONE, IAP, THEME, PACKAGE and unlisted values,
	/// falls back to "Top_gold".
	/// </summary>
	public string GetSpriteNameFromPurchaseType(eGameMoneyType costType)
	{
		switch (costType)
		{
			case eGameMoneyType.NONE:
				return "Top_gold";
			case eGameMoneyType.RUBY:
				return "Top_ruby";
			case eGameMoneyType.GOLD:
				return "Top_gold";
			case eGameMoneyType.TICKET:
				return "Top_heart";
			case eGameMoneyType.IAP:
				return "Top_gold";
			case eGameMoneyType.THEME:
				return "Top_gold";
			case eGameMoneyType.PACKAGE:
				return "Top_gold";
			case eGameMoneyType.GACHA_COUPON:
				return "gacha_coin_icon";
        }

		return "Top_gold";
	}

	public static string GetGameMoneyName(eGameMoneyType type)
	{
        switch (type)
        {
            case eGameMoneyType.NONE:
                return string.Empty;
            case eGameMoneyType.RUBY:
                return TextManager.GetText("txtCommonRuby");
            case eGameMoneyType.GOLD:
                return TextManager.GetText("txtCommonGold");
            case eGameMoneyType.TICKET:
                return TextManager.GetText("txtCommonKey");
            case eGameMoneyType.IAP:
                return string.Empty;
            case eGameMoneyType.THEME:
                return string.Empty;
            case eGameMoneyType.PACKAGE:
                return TextManager.GetText("txtCommonPackage");
            case eGameMoneyType.GACHA_COUPON:
                return TextManager.GetText("txtCommonGachaCoupon");
        }

		return string.Empty;
	}

	/// <summary>
	/// KRW and any unknown currency go through the shared number formatter, so they are rounded to
	/// whole numbers and large sums become M or B text. USD appends the raw float instead, for
	/// example 4.99 gives "$4.99".
	/// </summary>
	public static string GetCurrencyAndAmount(string currency, float amount)
	{
		string str = string.Empty;

		if (currency.Equals("KRW"))
		{
			str = "₩" + RetroUtil.inst.numberTransform.GetNumber__ToString((double)amount);
		}
		else if(currency.Equals("USD"))
		{
			str = "$" + amount;
		}
		else
		{
			str = "$" + RetroUtil.inst.numberTransform.GetNumber__ToString((double)amount);
		}
		
		return str;
	}

	/// <summary>
	/// Wraps one StringBuilder that the singleton shares between callers; SbClear empties it by
	/// removing its full length.
	/// </summary>
	public class TTD_StringBuilder
	{
		StringBuilder sb = new StringBuilder();

		public void SbAppend(System.Object __obj)
		{
			sb.Append(__obj);
		}

		public void SbClear()
		{
			sb.Remove(0, sb.Length);
		}

		public string SbGet()
		{
			return sb.ToString();
		}
	}


	/// <summary>
	/// Formats numbers through the singleton's shared builder. prevNum remembers the last number
	/// formatted, and a repeated number returns the builder's current text without rebuilding it,
	/// so any other use of that builder between calls changes what the repeat returns.
	/// </summary>
	public class NumberTransform
	{
        const string strM = "M";
        const string strB = "B";

        /// <summary>
        /// 9,999,999 as a float; values above it use the M form.
        /// </summary>
        float United_M = 1e7f - 1f;
        float United_B = 1e8f;

        double prevNum = -759; // 방어코드

        public string GetNumber__ToString(double __num)
        {
            // The cache is shared with the int overload, so an int and a double of equal value
            // return the same stored text.
            if (prevNum == __num) {
                return inst.djStringBuilder.SbGet();
            }

            double tNum = __num;

            inst.djStringBuilder.SbClear();

            // Above 1e8 the value is shown in billions, e.g. 250,000,000 gives "0.25B". Above
            // 9,999,999 it is shown in millions, e.g. 12,345,678 gives "12.35M".
            if (tNum > United_B) {
                tNum *= 1e-9; // === *= (1f / United);
                inst.djStringBuilder.SbAppend(tNum.ToString("0.00"));
                inst.djStringBuilder.SbAppend(strB);
            }
            else if (tNum > United_M) {
                tNum *= 9.999999974752427e-07; // === *= (1f / United);
                inst.djStringBuilder.SbAppend(tNum.ToString("###.00"));
                inst.djStringBuilder.SbAppend(strM);
            }
            else {
                // Below the M threshold the value is rounded to a whole number and grouped with
                // commas, for example 1234.5 gives "1,235".
                inst.djStringBuilder.SbAppend(tNum.ToString("###,###"));
            }

            prevNum = __num; // 방어코드

            return inst.djStringBuilder.SbGet();
        }

		/// <summary>
		/// Groups digits with commas, for example 1234567 gives "1,234,567". Zero returns "0"
		/// directly without touching the builder or the cache.
		/// </summary>
		public string GetCommaNumber__ToString(int __num) 
		{
			if (prevNum == __num) {
				return inst.djStringBuilder.SbGet();
			}

			if (__num == 0) {
				return "0";
			}

			int tNum = __num;
			
			inst.djStringBuilder.SbClear();
			
			inst.djStringBuilder.SbAppend(tNum.ToString("###,###,###"));
			
			prevNum = __num; // 방어코드
			
			return inst.djStringBuilder.SbGet();
		}

        /// <summary>
        /// Values above the cap show the cap with a plus sign: 1500 with a cap of 999 gives "+999".
        /// </summary>
        public string GetNumber__ToString(double __num, double __maxNum)
        {
            if (__num > __maxNum)
            {
                return "+" + GetNumber__ToString(__maxNum);
            }
            else
                return GetNumber__ToString(__num);
        }

        /// <summary>
        /// Throws on non-numeric text. Large values are shown in millions or billions, as by the
        /// number overload.
        /// </summary>
        public string GetNumber__ToString(string __num)
        {
            // Setting prevNum to NaN clears the cache for the number overloads, because NaN never
            // equals any number. Values up to 9,999,999 are written without comma grouping, so
            // "5000" stays "5000".
            int tnum = Convert.ToInt32(__num);

            inst.djStringBuilder.SbClear();
            prevNum = double.NaN;
            inst.djStringBuilder.SbAppend(tnum.ToString());

            if (tnum > United_B)    //9,999,999 이상은 M, B 표기
            {
                inst.djStringBuilder.SbClear();
                inst.djStringBuilder.SbAppend((tnum * 1e-9).ToString("0.00"));
                inst.djStringBuilder.SbAppend(strB);
            }
            else if (tnum > United_M)
            {
                inst.djStringBuilder.SbClear();
                inst.djStringBuilder.SbAppend((tnum * 9.999999974752427e-07).ToString("###.00"));
                inst.djStringBuilder.SbAppend(strM);
            }

            return inst.djStringBuilder.SbGet();
        }

	}

}
