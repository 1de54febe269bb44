/*
 * Holds the player's selected theme and per-visitor play tallies in a scene singleton. It answers
 * theme and income questions by reading ReceivedData.inst's gameConfig, myData and slot position
 * info. The theme is stored as a theme_idx value: SetThemeIdxFromAddress turns a list position
 * into that value, and themeAddress and themeName map it back through theme_data. Visitor tallies
 * are created by addPlayedVisitorData, bumped by gainPlayedVisitorData and converted to gold by
 * getPlayedVisitorResult. GoldPerSeconds adds up the gold per second of equipped items in the
 * current theme's slots and returns it as a two-decimal string.
 */
using UnityEngine;
using System.Collections.Generic;



[System.Serializable]
public class DataManager : MonoBehaviour {
	private static DataManager _inst;
	/// <summary>
	/// Holds a theme_idx value from theme_data, not a list position; it starts at 1 until one of
	/// the setters runs.
	/// </summary>
	private int _themeIdx = 1;
	public int themeIdx {
		get { return _themeIdx;}
	}
	/// <summary>
	/// Stores the value as given, with no check that theme_data contains it.
	/// </summary>
	public void SetThemeIdxFromIdx(int __idx)
	{ 
		_themeIdx = __idx;
	}

	public void SetThemeIdxFromAddress(int __address)
	{
		// The address goes through RetroUtil.CheckInt with bounds 0 and Count-1, then is used as a
		// list position; the theme_idx found there becomes the current theme.
		__address = RetroUtil.CheckInt(0, ReceivedData.inst.gameConfig.theme_data.Count-1,__address);
		this._themeIdx = ReceivedData.inst.gameConfig.theme_data[__address].theme_idx;
	}

	public int indexOfLastTheme = 1;

	/// <summary>
	/// Last address returned by ThemeAddress, kept so the lookup is logged only when it changes.
	/// </summary>
	private int testDebug_ThemeAddress ;
	public int themeAddress
	{
		get{ 
			return ThemeAddress();
		}
	}
	private int ThemeAddress()
	{
		// Maps the stored theme_idx back to its position through gameConfig, logging the result
		// whenever it differs from the previous call's.
		int idx = ReceivedData.inst.gameConfig.getThemeAddressFromIdx(this.themeIdx );
		if(this.testDebug_ThemeAddress != idx)
		{
			this.testDebug_ThemeAddress = idx;
			Debug.Log( this.testDebug_ThemeAddress  );
		}
		return idx;
	}

	public string themeName
	{
		get{
			return getThemeName();
		} 
	}

	/// <summary>
	/// Linear search for the first theme_data entry whose theme_idx equals the current one; returns
	/// an empty string when none matches.
	/// </summary>
	public string getThemeName()
	{
		for (int i = 0; i < ReceivedData.inst.gameConfig.theme_data.Count; i++) 
		{
			if(ReceivedData.inst.gameConfig.theme_data[i].theme_idx == this.themeIdx  )
			{
				return ReceivedData.inst.gameConfig.theme_data[i].name;  
			} 
		}
		return string.Empty;
	}
	/// <summary>
	/// Same search as the parameterless overload, but for a theme_idx the caller supplies.
	/// </summary>
	public string getThemeName(int __themeIdx)
	{
		for (int i = 0; i < ReceivedData.inst.gameConfig.theme_data.Count; i++) 
		{
			if(ReceivedData.inst.gameConfig.theme_data[i].theme_idx == __themeIdx  )
			{
				return ReceivedData.inst.gameConfig.theme_data[i].name;  
			} 
		}
		return string.Empty;
	}
	public static DataManager inst {
		get {
			// Finds the scene's DataManager on first use and caches it; with none present it logs
			// an error and returns null, and the search runs again on the next access.
			if (_inst == null) {
				_inst = FindObjectOfType(typeof(DataManager)) as DataManager;
				if (_inst == null) {
					Debug.LogError("dont found DataManager");
					return null;
				}
			} 
			return _inst;
		}
	}
	[System.Serializable]
	public class PlayedVisitorData{
		public int visitor_idx ; 
		public int visitor_count = 0; 
		public int visitor_gainedCount = 0; 

		public PlayedVisitorData(int __idx , int __count , int __gainedCount)
		{
			visitor_idx = __idx;
			visitor_count = __count;
			visitor_gainedCount = __gainedCount;
		}
	}
	public List<PlayedVisitorData> playedVisitordatas = new List<PlayedVisitorData>();
	/// <summary>
	/// Returns the first entry whose visitor_idx matches, or null.
	/// </summary>
	public PlayedVisitorData getPlayedVisitorDatas (int __idx)
	{	 
		PlayedVisitorData tempData = null;
		for (int i = 0; i < playedVisitordatas.Count; i++) {
			if(playedVisitordatas[i].visitor_idx ==  __idx)
			{
				tempData = playedVisitordatas[i] ;
				break;
			}
		}
		return tempData;
	}
	public void addPlayedVisitorData (int __idx)
	{	 
		// A first sighting creates an entry with count 1 and gained 0; later sightings only
		// increment visitor_count, so there is one entry per visitor_idx.
		if(playedVisitordatas.Count == 0)
		{
			playedVisitordatas.Add( new PlayedVisitorData(__idx , 1 , 0));
		}
		else
		{
			PlayedVisitorData tempData = getPlayedVisitorDatas(__idx);
			if(tempData == null)
			{
				playedVisitordatas.Add( new PlayedVisitorData(__idx , 1 , 0));
			}
			else
			{
				tempData.visitor_count++;
			}
		}
	}
	public void gainPlayedVisitorData(int __idx)
	{
		// With no tallies at all this returns silently; with tallies but none for this visitor it
		// logs an error; gains are counted only for visitors already added.
		if(playedVisitordatas.Count == 0)
		{
			return;
		} 
		PlayedVisitorData tempData = getPlayedVisitorDatas(__idx);
		if(tempData == null)
		{
			Debug.LogError("WTF!?");
			return;
		} 
		else
		{
			tempData.visitor_gainedCount ++;
		}
	}
	public List<PlayedVisitorData> getPlayedVisitorResult()
	{
		// arrData is the same list object, so the scaling below rewrites the stored entries.
		List<PlayedVisitorData> arrData = playedVisitordatas;
		for (int i = 0; i < arrData.Count; i++) {
			// Gained count times the visitor's gold_value, truncated to int: 3 gains at gold_value
			// 5 store 15.
			arrData[i].visitor_gainedCount =  (int)((float)arrData[i].visitor_gainedCount*  ReceivedData.inst.gameConfig.getVisitor(arrData[i].visitor_idx).gold_value );
			Debug.Log("[ idx: "+arrData[i].visitor_idx+" ]\n" +
				"[ count: "+arrData[i].visitor_count+" ]" +
				"[ gained: "+arrData[i].visitor_gainedCount+" ]");	
		}
		return arrData;
	}

	public string GoldPerSeconds()
	{
		List<float> totalGoldPerSecond = new List<float>();

		List<MyStruct> items = ReceivedData.inst.myData.myStructs ;
		List<Struct_Datas> structDataSets = ReceivedData.inst.gameConfig.struct_dataSet;
		SlotPositionInfo slotInfo = ReceivedData.inst.slotPositionInfo_item ;
		MyTheme curTheme = ReceivedData.inst.myData.getTheme();
		Struct_Datas curStruct = null;

		List<SlotInfo> curPoss = null;

		// No break, so the slot list of the last matching theme entry is used.
		for(int i = 0 ; i < slotInfo._slotInfos.Count; i++)
		{
			if(slotInfo._slotInfos[i].themeIdx == DataManager.inst.themeIdx )
			{
				curPoss = slotInfo._slotInfos[i].slots;
			}
		}

		// Each early exit returns "0": the theme is missing from the player's data, the theme has
		// no slots, or the player owns no items.
		if(curTheme == null)
		{
			Debug.LogError("No Have this Theme IDX:"+ DataManager.inst.themeIdx);  
			return "0";
		}

		if(curPoss == null || curPoss.Count < 1)
		{
			Debug.Log("curPoss is null or 0");
			return "0" ;
		}
		if(items == null || items.Count == 0)
		{
			Debug.LogError(" Item Count : 0");
			return "0";
		}

		Debug.LogWarning(" Item Count : "+items.Count);




		// The first struct dataset for the current theme supplies the mapping from slot numbers to
		// structs.
		for(int j = 0 ; j < structDataSets.Count ;j++)
		{
			if(structDataSets[j].themeIdx == DataManager.inst.themeIdx)
			{ 

				curStruct =  structDataSets[j];  
				break;
			}
		}
		// Pairs every slot with every struct entry on that slot number; an entry counts only if
		// the player owns its item and both its need_slot and its own slot pass
		// getEquipmentStateCheck.
		for(int k = 0 ;k< curPoss.Count ; k++)
		{
			for(int l = 0 ;l < curStruct.structDatas.Count ; l++)
			{
				StructData curStructData = curStruct.structDatas[l];

				if(curPoss[k].slotIdx != curStructData.slot_number)
				{
					continue;
				}


				MyStruct myStruct = ReceivedData.inst.myData.getMyEquipmentItem(curStructData.struct_idx);


				if(null == myStruct)
				{
					continue;
				}


				if(false== ReceivedData.inst.myData.getEquipmentStateCheck(curStructData.need_slot))
				{
					Debug.LogWarning("curStructData.struct_idx: "+curStructData.struct_idx
					                 +"\ncurStructData.need_slot: "+curStructData.need_slot);
					continue;
				}

				if(false== ReceivedData.inst.myData.getEquipmentStateCheck(curStructData.slot_number))
				{
					continue;
				}


				L_StructInfo curInfo = ReceivedData.inst.gameConfig.getItemInfo(curStructData.struct_idx, myStruct.item_idx);
				if(curInfo == null)
				{ 
					Debug.LogError(string.Format("Critical Error\ncurStructData.struct_idx: {0} |||| myStruct.item_idx: {1}"
					                             , curStructData.struct_idx , myStruct.item_idx ));
					continue;
				}
				// The item's grade selects a visitor whose gold_value divided by gold_delay is the
				// rate: 10 over 4 gives 2.5.
				VisitorData curVisitor = ReceivedData.inst.gameConfig.getVisitor(curInfo.grade);
				float goldPerSecond = (float)curVisitor.gold_value / (float)curVisitor.gold_delay;
				totalGoldPerSecond.Add(goldPerSecond);
			}
		} 
		// Rates are summed and formatted with two decimals, so two items at 2.5 return "5.00".
		float totalResult =0;
		for(int m = 0 ;m <totalGoldPerSecond.Count; m++)
		{
			totalResult += totalGoldPerSecond[m];

		} 
		Debug.LogError(totalResult.ToString("F2"));
		return totalResult.ToString("F2");
	} 
}
