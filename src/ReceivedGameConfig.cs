/*
 * Holds the game configuration the server sends and answers lookups on it. SetGameConfig copies a
 * G2C_RequestGameConfigAck packet into the fields and refills the theme, shop, package, notice,
 * language and roulette lists. It also pushes item configs into GameItemManager. Music, structure
 * and visitor data get only a version and file name there; their lists are filled separately
 * through SetMusicDataFromXmlData, SetStructDataFromXML and SetVisitorDataFromXmlData. Lookups
 * scan the lists front to back and return the first match or null, and most of them log a miss.
 * Several steps read the DataManager, ReceivedData, EventManager and GameItemManager singletons,
 * so those must already hold their data when the calls run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetWork;

/// <summary>
/// 서버 데이터 저장용
/// </summary>
[System.Serializable]
public class ReceivedGameConfig
{
	/// <summary>
	/// Set from the packet by SetMusicData together with music_version; music_data itself is
	/// replaced only by SetMusicDataFromXmlData.
	/// </summary>
	public string music_file_name = string.Empty;
	public List<MusicData> music_data = new List<MusicData>();

	public string theme_select_asset = string.Empty;
	public List<ThemeData> theme_data = new List<ThemeData>();

	public string struct_file_name = string.Empty;
	/// <summary>
	/// One Struct_Datas per theme index, each collecting the StructData entries whose used_theme
	/// matches; Get_OR_CreateStruct builds the groups.
	/// </summary>
	public List<Struct_Datas> struct_dataSet = new List<Struct_Datas>();

	public string visitor_file_name = string.Empty;
	public string visitor_asset = string.Empty;
	public List<VisitorData> visitor_data = new List<VisitorData>();

	public List<ShopItemInfo> shop_data = new List<ShopItemInfo>();
	/// <summary>
	/// Subset of shop_data holding only entries whose type is RUBY, rebuilt on every SetShopData
	/// call; GetShopDiaData indexes positions in this subset, not in shop_data.
	/// </summary>
	private List<ShopItemInfo> shop_dia = new List<ShopItemInfo>();
	public List<ShopPackageItemInfo> shop_package_data = new List<ShopPackageItemInfo>();

	public List<NotifyInfo> notifyInfos = new List<NotifyInfo>();

	public List<LangData> lang_data = new List<LangData>();

	public int max_oxygen;
	public int recharge_second;
	public short replay_cost;
	public int music_version;
	public int theme_version;
	public int struct_version;
	public int visitor_version;
	public int shop_version;

	/// <summary>
	/// Stays LIVE until SetGameConfig derives it; selectedMode, by contrast, keeps the packet's raw
	/// selected_mode.
	/// </summary>
	public eServerMode serverMode = eServerMode.LIVE;
	public eModeType selectedMode = eModeType.QA;

	public bool isReviewMode;

	public eGameMoneyType gacha_cost_type;
	public int gacha_cost_value;

	public int gameitem_version;

	public int roulette_version;
	public List<RouletteData> roulette_data = new List<RouletteData>();

	public int reward_count_goal;
	/// <summary>
	/// Kept as the string form of the packet's count_end_time, not as a parsed time.
	/// </summary>
	public string strDateTime_count_end_time = string.Empty;

    public string theme_ui = string.Empty;

	public ReceivedGameConfig()
	{
		// don't anything.
	}
	
	/// <summary>
	/// Each Set* call runs once per packet, and each list it fills is cleared first, so a repeated
	/// call replaces data rather than appending. On iPhone, SetShopData and SetShopPackageData
	/// overlay entries from ReceivedData.inst.stove.shopStoveData, so that store list must be
	/// loaded before this runs.
	/// </summary>
	public void SetGameConfig(G2C_RequestGameConfigAck packet)
	{
		
		this.max_oxygen = packet.max_oxygen;
		this.recharge_second = packet.recharge_second;
		this.replay_cost = packet.replay_cost;
		
		SetMusicData(packet);
		SetThemeData(packet);
		SetStructData(packet);
		SetVisitorData(packet);
		SetShopData(packet);
		SetShopPackageData(packet);
		SetNotifyInfos(packet);
		SetLangData(packet);
		SetGachaCost(packet);
		SetGameItemData(packet);
		SetRouletteData(packet);
		SetPlayRewardData(packet);

        theme_ui = packet.theme_ui;

		// Review wins over the selected mode: isReview true, or __useStove false, gives REVIEW
		// whatever selected_mode says; otherwise QA maps to QA and LIVE or any other value to
		// LIVE.
		if (packet.isReview || (! SelectServer.inst.__useStove))
		{
			this.serverMode = eServerMode.REVIEW;
		}
		else
		{
			if (packet.selected_mode == eModeType.QA)
            {
                this.serverMode = eServerMode.QA;
            }
			else if (packet.selected_mode == eModeType.LIVE)
            {
                this.serverMode = eServerMode.LIVE;
            }
			else
            {
				// 기본은 라이브로...
				this.serverMode = eServerMode.LIVE;
            }
		}
        
		this.isReviewMode = packet.isReview;
		this.selectedMode = packet.selected_mode;
	}
	
	/// <summary>
	/// 노래 데이터 구해 옴
	/// </summary>
	/// <param name="idx"> </param>
	public MusicData getMusic(int idx)
	{
		// Matches on music_idx alone, so if two themes reuse the same music_idx the earlier list
		// entry wins; GetMusic below also checks theme_idx.
		for (int i = 0; i < this.music_data.Count; i++)
		{
			if (this.music_data[i].music_idx == idx)
			{
				return this.music_data[i];
			}
		}

		Debug.LogWarning("music is null : " + idx);
		return null;
	}

	public MusicData GetMusic(int themeIndex, int musicIndex)
	{
		for (int i = 0; i < this.music_data.Count; i++)
		{
			if (this.music_data[i].theme_idx == themeIndex && this.music_data[i].music_idx == musicIndex)
			{
				return this.music_data[i];
			}
		}

		Debug.LogWarning("GetMusic() music is null : " + musicIndex);
		return null;
	}

	/// <summary>
	/// Counts music entries tagged with the theme; gives 0 for an unknown theme or before
	/// music_data is filled, e.g. three songs with theme_idx 2 give 3.
	/// </summary>
	public int GetThemeMusicNumber(int themeIndex)
	{
		int res = 0;

		for (int i = 0; i < this.music_data.Count; i++)
		{
			if (this.music_data[i].theme_idx == themeIndex)
			{
				res++;
			}
		}

		return res;
	}
	
	/// <summary>
	/// 로딩한 테마 데이터 구해옴
	/// </summary>
	/// <returns></returns>
	public ThemeData getTheme()
	{
		return getThemeFromIdx(DataManager.inst.themeIdx);
	}
	
	/// <summary>
	/// Returns the list position of the theme, not the theme itself, for use with
	/// getThemeFromAddress; an unknown idx logs an error and yields -1.
	/// </summary>
	public int getThemeAddressFromIdx(int idx)
	{
		for (int i = 0; i < this.theme_data.Count; i++)
		{
			if (this.theme_data[i].theme_idx == idx)
			{
				return i;
			}
		}
		
		Debug.LogError("called idx: " + idx);
		return -1;
	}

	public ThemeData getThemeFromAddress(int __address)
	{
		// The address goes through RetroUtil.CheckInt with the bounds 0 and theme_data.Count
		// before it is used as a list index.
		__address = RetroUtil.CheckInt(0, theme_data.Count, __address);

		return this.theme_data[__address];
	}

	public ThemeData getThemeFromIdx(int idx)
	{
		for (int i = 0; i < this.theme_data.Count; i++)
		{
			if (this.theme_data[i].theme_idx == idx)
			{
				return this.theme_data[i];
			}
		}
		
		Debug.Log("theme is null : " + idx);
		return null;
	}
	
	/// <summary>
	/// 조각 인덱스에 해당하는 손님 구해옴
	/// </summary>
	/// <param name="structGrade_visitorIdx"> </param>
	public VisitorData getVisitors(int structGrade_visitorIdx)
	{
		// Uses the same visitor_idx test as getVisitor, so both return the same entry for the same
		// number and differ only in their log text.
		for (int i = 0; i < this.visitor_data.Count; i++)
		{
			if (this.visitor_data[i].visitor_idx == structGrade_visitorIdx)
			{
				return this.visitor_data[i];
			}
		}
		
		Debug.Log("visitors is null. grade: " + structGrade_visitorIdx);
		return null;
	}

	/// <summary>
	/// 손님 번호에 해당하는 손님 구해옴
	/// </summary>
	/// <param name="visitorIdx"> </param>
	public VisitorData getVisitor(int visitorIdx)
	{
		for (int i = 0; i < this.visitor_data.Count; i++)
		{
			if (this.visitor_data[i].visitor_idx == visitorIdx)
			{
				return this.visitor_data[i];
			}
		}
		
		Debug.Log("visitor is null. visitorIdx: " + visitorIdx);
		return null;
	}

	/// <summary>
	/// 0609로 변경 & 아이템까지 받아옴
	/// </summary>
	public StructData getItemData(int themeIdx, int slotNumber, int itemIdx = -1)
	{
		for (int i = 0; i < struct_dataSet.Count; i++)
		{
			// The nested loops have no braces, so only groups whose themeIdx matches are searched;
			// within them the first slot match is returned when itemIdx is -1.
			if (struct_dataSet[i].themeIdx == themeIdx)
			for (int j = 0; j < this.struct_dataSet[i].structDatas.Count; j++)
			{
				StructData structData = this.struct_dataSet[i].structDatas[j];
				if (structData.slot_number == slotNumber)
				{
					if (itemIdx == -1)
					{
						return structData;
					}
					else for (int k = 0; k < structData.item_info.Count; k++)
					{
						if(structData.item_info[k].item_idx == itemIdx)
						{
							return structData;
						}
					}
				}
			}
		}
		
		Debug.Log("itemData is null\n" + "themeIdx: " + themeIdx + " :: " + "slotNumber: " + slotNumber);
		return null;
	}

	public StructData getItemData(int struct_Idx)
	{
		for (int i = 0; i < struct_dataSet.Count; i++)
		{
			for (int j = 0; j < this.struct_dataSet[i].structDatas.Count; j++)
			{
				if (this.struct_dataSet[i].structDatas[j].struct_idx == struct_Idx)
				{
					return this.struct_dataSet[i].structDatas[j];
				}
			}
		}
		
		Debug.Log("itemData is null\n" + "struct_Idx: " + struct_Idx);
		return null;
	}

	public L_StructInfo getItemInfo(int struct_Idx, int item_Idx)
	{
		// Finds the struct by struct_idx across all themes; a missing struct skips the loop and
		// falls through to the same log and null as a missing item.
		StructData structData = getItemData(struct_Idx);

		if (structData != null)
		for (int i = 0; i < structData.item_info.Count; i++)
		{
			if (structData.item_info[i].item_idx == item_Idx)
			{
				return structData.item_info[i];
			}
		}

		Debug.Log("itemInfo is null\n" + "struct_Idx: " + struct_Idx + " & " + "item_Idx: " + item_Idx);
		return null;
	}
	
	/// <summary>
	/// 노래 데이터 셋팅
	/// </summary>
	public bool SetMusicDataFromXmlData(List<L_MusicData> __list)
    {
		Debug.LogError("SetMusicData");
		// The list is cleared, never replaced, so music_data keeps its identity for holders of the
		// reference.
		if (this.music_data != null)
		{
			this.music_data.Clear();
		}

		bool isCorrectParse = true;

		for (int i = 0; i < __list.Count; i++)
		{
			MusicData musicData = new MusicData();
			musicData.SetData(__list[i]);

			// On platforms other than Android or iPhone, each new entry is compared with those
			// already added, and a repeated image_asset logs it and makes the result false. The
			// entry is still added, so two songs sharing an asset both stay in music_data.
			if (! GlobalVar.isAndroidOrIPhonePlatform)
			{
				for(int j = 0; j < this.music_data.Count; j++)
				{
					if (this.music_data[j].image_asset == musicData.image_asset)
					{
						Debug.LogError("data: " + musicData.image_asset);
						isCorrectParse = false;
					}
				}
			}

			this.music_data.Add(musicData);
		}

		return isCorrectParse;
    }
	
	public void SetMusicData(G2C_RequestGameConfigAck packet)
	{
		this.music_version = packet.music_version;
		this.music_file_name = packet.music_file_name;
	}
	
	/// <summary>
	/// 테마 데이터 셋팅
	/// </summary>
	private void SetThemeData(G2C_RequestGameConfigAck packet)
	{
		this.theme_version = packet.theme_version;
		this.theme_select_asset = packet.theme_sound;
		
		if (this.theme_data != null)
		{
			this.theme_data.Clear();
		}
		
		for (int i = 0; i < packet.theme_data.Count; i++)
		{
			ThemeData data = new ThemeData();
			data.SetData(packet.theme_data[i]);
			this.theme_data.Add(data);
		}
		
        // Set to the theme count, e.g. five themes give 5, after the list is rebuilt.
        DataManager.inst.indexOfLastTheme = this.theme_data.Count;
	}
	
	public bool getThemeOpenState ()
	{
		// Compares the current theme's created_at with the time from myData.getCurrentTime; the
		// theme counts as open from that instant on, equal times included.
		ThemeData curThemeData = ReceivedData.inst.gameConfig.getTheme();
		
		DateTime utc_Open_Time = curThemeData.created_at;
		DateTime curTime = ReceivedData.inst.myData.getCurrentTime();
		
		if (curTime >= utc_Open_Time)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 조각 데이터 셋팅
	/// </summary>
	Struct_Datas Get_OR_CreateStruct(int themeIdx)
	{
		// A new group is created before the search and dropped if a matching themeIdx exists.
		// Otherwise it is appended with that themeIdx, so later calls for the same theme find it,
		// e.g. themes 1, 1, 2 give two groups.
		Struct_Datas struct_Datas = new Struct_Datas();

		for (int i = 0; i < this.struct_dataSet.Count; i++)
		{
			if (themeIdx == this.struct_dataSet[i].themeIdx)
			{
				return this.struct_dataSet[i];
			}
		}

		struct_Datas.themeIdx = themeIdx;
		this.struct_dataSet.Add(struct_Datas);

		return this.struct_dataSet[this.struct_dataSet.Count - 1];
	}

    public bool SetStructDataFromXML(List<L_StructData> __list)
    {
		if (this.struct_dataSet != null)
		{
			this.struct_dataSet.Clear();
		}

		// The old data is cleared before this check, so null or empty input leaves struct_dataSet
		// empty and returns false.
		if (__list == null || __list.Count == 0)
		{
			Debug.LogError("parse error?");
			return false;
		}

		for (int i = 0; i < __list.Count; i++)
		{
			StructData data = new StructData();
			data.SetData(__list[i]);

			// Groups by used_theme, creating the group on first sight; StructData order inside a
			// group follows the input order.
			Struct_Datas struct_Datas = Get_OR_CreateStruct(data.used_theme);
			struct_Datas.addStructData(data);
		}

		// Owned pieces from myData get their themeIdx filled by looking up each struct_idx in the
		// freshly built groups; with no owned pieces this returns true early.
		List<MyStruct> myStructs = ReceivedData.inst.myData.myStructs;

		if (myStructs == null || myStructs.Count == 0)
		{
			Debug.Log("MyStruct Count is 0");
			return true;
		}

		// Every group is scanned without stopping, so if a struct_idx appears under several themes
		// the last match sets themeIdx. An owned piece with no match keeps its previous value.
		for (int i = 0; i < myStructs.Count; i++)
		{
			// 모든 테마 조각 갯수에서
			for (int j = 0; j < this.struct_dataSet.Count; j++)
			{
				// 소지하고 있는 조각을 조합해서 인덱스가 같으면 테마 인덱스를 저장
				for (int k = 0; k < this.struct_dataSet[j].structDatas.Count; k++)
				{
					if (myStructs[i].struct_idx == this.struct_dataSet[j].structDatas[k].struct_idx)
					{
						myStructs[i].themeIdx = this.struct_dataSet[j].structDatas[k].used_theme;
					}
				}
			}
		}
				
		// 소지하고 있는 조각
		for (int i = 0; i < myStructs.Count; i++)
		{
			// 모든 테마 중에서 
			for (int j = 0; j < this.theme_data.Count; j++)
			{
				// 같은 인덱스가 있으면
				if (myStructs[i].themeIdx == this.theme_data[j].theme_idx)
				{
					// 테마 인덱스를 저장
					myStructs[i].themeIdx = this.theme_data[j].theme_idx;
				}
			}
		}

		return true;
    }
	
	private void SetStructData(G2C_RequestGameConfigAck packet)
	{
		this.struct_version = packet.struct_version;
		this.struct_file_name = packet.struct_file_name;
	}
	
	/// <summary>
	/// 손님 데이터 셋팅
	/// </summary>
	public bool SetVisitorDataFromXmlData (List<L_VisitorData> __List)
	{
        // This flag is never changed, so the method returns true; unlike the music loader,
        // duplicates are not checked.
        bool check = true;

		if (this.visitor_data != null)
		{
			this.visitor_data.Clear();
		}
		
        for (int i = 0; i < __List.Count; i++)
        {
		    VisitorData data = new VisitorData();
		    data.SetData(__List[i]);
            this.visitor_data.Add(data);
        }

        return check;
	}
	
	private void SetVisitorData(G2C_RequestGameConfigAck packet)
	{
		this.visitor_version = packet.visitor_version;
		this.visitor_file_name = packet.visitor_file_name;
    }
	
	private void SetShopData(G2C_RequestGameConfigAck packet)
	{
		this.shop_version = packet.shop_version;
		
		if (this.shop_data != null)
		{
			this.shop_data.Clear();
		}
		
		if (this.shop_dia != null)
		{
			this.shop_dia.Clear();
		}
		
		for (int i = 0; i < packet.shop_data.Count; i++)
		{
			ShopItemInfo data = new ShopItemInfo();
			data.SetData(packet.shop_data[i]);
			this.shop_data.Add(data);
		}
		
		// On iPhone, each store entry whose item_id equals a shop product_id is passed to that
		// shop entry's SetData, layering store data over the server data; every matching shop
		// entry is updated, not just the first.
		if (GlobalVar.isIPhonePlatform)
		{
			for (int i = 0; i < ReceivedData.inst.stove.shopStoveData.Count; i++)
			{
				StoveShopData shopData = ReceivedData.inst.stove.shopStoveData[i];
				
				for (int j = 0; j < this.shop_data.Count; j++)
				{
					if (this.shop_data[j].product_id.Equals(shopData.item_id))
					{
						this.shop_data[j].SetData(shopData);
					}
				}
			}
		}
		
		// Runs after the iPhone overlay, so the dia subset reflects the type values after that
		// step, in shop_data order.
		for (int i = 0; i < this.shop_data.Count; i++)
		{			
			// 다이아 갯수 세팅.
			if (this.shop_data[i].type == eGameMoneyType.RUBY)
			{
				this.shop_dia.Add(shop_data[i]);
			}
		}
	}
	
	public ShopItemInfo GetShopData(string product_id)
	{
		for (int i = 0; i < this.shop_data.Count; i++)
		{
			// Returns null on a miss without logging, unlike the heart and gold lookups below.
			if (this.shop_data[i].product_id.Equals(product_id))
			{
				return this.shop_data[i];
			}
		}
		
		return null;
	}
	
    /// <summary>
    /// 캔 & 포션 아이템 구매쪽에 쓰임.
    /// NOTE: 캔 포션 아이템 번호는 고정 ID 테이블이고 스토어 ID에서 씀.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public ShopItemInfo GetShopHeartData(int index)
    {
		for (int i = 0; i < this.shop_data.Count; i++)
		{
			// Builds the product id by plain concatenation, e.g. index 3 looks for "heart03" and
			// index 12 for "heart012".
			if (this.shop_data[i].product_id.Equals("heart0" + index))
			{
				return this.shop_data[i];
			}
		}
		
		Debug.LogError("GetShopHeartData( " + index + " ) == null");
		return null;
	}
	
    /// <summary>
    /// 캔 & 포션 아이템 구매 팝업쪽에 쓰임.
    /// NOTE: 캔 포션 아이템 번호는 고정 ID 테이블이고 스토어 ID에서 씀.
    /// </summary>
    /// <returns></returns>
    public int GetShopHeartTotal()
    {
		int retValue = 0;
		
		for (int i = 0; i < this.shop_data.Count; i++)
		{
			// 손하트 개수 세팅.
			if (this.shop_data[i].product_id.Contains("heart0"))
			{
				retValue += 1;
			}
		}
		
		return retValue;
	}
	
    /// <summary>
    /// 금화 아이템 구매쪽에 쓰임.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public ShopItemInfo GetShopGoldData(int index)
    {
		for (int i = 0; i < this.shop_data.Count; i++)
		{
			// Same scheme as the heart lookup: index 2 looks for "gold02".
			if (this.shop_data[i].product_id.Equals("gold0" + index))
			{
				return this.shop_data[i];
			}
		}
		
		Debug.LogError("GetShopGoldData( " + index + " ) == null");
		return null;
	}
	
    /// <summary>
    /// 금화 아이템 구매 팝업쪽에 쓰임.
    /// </summary>
    /// <returns></returns>
    public int GetShopGoldTotal()
    {
		int retValue = 0;
		
		for (int i = 0; i < this.shop_data.Count; i++)
		{
			// 금화 개수 세팅.
			if (this.shop_data[i].product_id.Contains("gold0"))
			{
				retValue += 1;
			}
		}
		
		return retValue;
	}
	
	public ShopItemInfo GetShopDiaData(int index)
	{
        if (this.shop_dia == null)
        {
            Debug.LogError("shop_dia == null");
			return null;
        }
		
		// The index is a position in shop_dia, e.g. 0 is the first RUBY item in shop_data order.
		return this.shop_dia[index];
	}
	
	public int GetShopDiaTotal()
	{
        if (this.shop_dia == null)
        {
            Debug.LogError("shop_dia == null");
			return 0;
        }
		
		return this.shop_dia.Count;
	}

	private void SetShopPackageData(G2C_RequestGameConfigAck packet)
	{
		if (this.shop_package_data != null)
		{
			this.shop_package_data.Clear();
		}
		
		for (int i = 0; i < packet.shop_package_data.Count; i++)
		{
			ShopPackageItemInfo data = new ShopPackageItemInfo();
			data.SetData(packet.shop_package_data[i]);
			this.shop_package_data.Add(data);
		}

		if (GlobalVar.isIPhonePlatform)
		{
			for (int i = 0; i < ReceivedData.inst.stove.shopStoveData.Count; i++)
			{
				StoveShopData shopData = ReceivedData.inst.stove.shopStoveData[i];
				
				for (int j = 0; j < this.shop_package_data.Count; j++)
				{
					if (this.shop_package_data[j].product_id.Equals(shopData.item_id))
					{
						this.shop_package_data[j].SetData(shopData);
					}
				}
			}
		}
	}
	
	public ShopPackageItemInfo GetShopPackageData(int index)
	{
		if (this.shop_package_data == null)
		{
			Debug.LogError("shop_package_data == null");
			return null;
		}

		// The index is a position in shop_package_data, which follows the packet's
		// shop_package_data order.
		return this.shop_package_data[index];
	}
	
	/// <summary>
	/// productID는 중복되는게 있으면 안됨.
	/// </summary>
	/// <param name="productID"></param>
	/// <returns></returns>
	public ShopPackageItemInfo GetShopPackageData(string productID)
	{
		if (this.shop_package_data == null)
		{
			Debug.LogError("shop_package_data == null");
			return null;
		}
		
		for (int i = 0; i < this.shop_package_data.Count; i++)
		{
			if (this.shop_package_data[i].product_id.Equals(productID))
			{
				return this.shop_package_data[i];
			}
		}

		return null;
	}
	
	public ShopPackageItemInfo GetShopPackageData(EventManager.ePackageIndex packageIndex)
	{
		string productID = string.Empty;
		
		// Maps the package kind to a product id held by EventManager.inst; MAX_PACKAGE and unknown
		// values leave productID as string.Empty before the search.
		switch(packageIndex)
		{
		case EventManager.ePackageIndex.STARTER_PACKAGE:    productID = EventManager.inst.starterPackageProductID;                 break;
		case EventManager.ePackageIndex.SUPERBAND_PACKAGE:  productID = EventManager.inst.superbandPackageProductID;               break;
		case EventManager.ePackageIndex.FIVE_THOUSAND_PACKAGE:       productID = EventManager.inst.fiveThousandPackageProductID;    break;
        case EventManager.ePackageIndex.ELEVEN_THOUSAND_PACKAGE:       productID = EventManager.inst.elevenThousandPackageProductID;    break;
		case EventManager.ePackageIndex.MAX_PACKAGE:                                                                                                                                 break;
		default:                                                            Debug.LogError("selected Type is wrong.");               break;
		}

		for (int i = 0; i < this.shop_package_data.Count; i++)
		{
			if (this.shop_package_data[i].product_id.Equals(productID))
			{
				return this.shop_package_data[i];
			}
		}
		
		Debug.LogError("don't found shop_package_data");
		return null;
	}
    /// <summary>
    /// 공지 셋팅
    /// </summary>
    private void SetNotifyInfos(G2C_RequestGameConfigAck packet)
    {
        if (this.notifyInfos != null)
            this.notifyInfos.Clear();

        for (int i = 0; i < packet.notify_data.Count; i++)
        {
            NotifyInfo notifyInfo = new NotifyInfo();
            notifyInfo.SetData(packet.notify_data[i]);
            this.notifyInfos.Add(notifyInfo);
        }
    }

    /// <summary>
    /// 언어 데이타 셋팅.
    /// </summary>
    /// <param name="packet"></param>
    private void SetLangData(G2C_RequestGameConfigAck packet)
    {
        if (this.lang_data != null)
            this.lang_data.Clear();

        for (int i = 0; i < packet.lang_data.Count; i++)
        {
            LangData data = new LangData();
            data.SetData(packet.lang_data[i]);
            this.lang_data.Add(data);
        }
    }

    /// <summary>
    /// 가챠 비용 value & type
    /// </summary>
    /// <param name="packet"></param>
    private void SetGachaCost(G2C_RequestGameConfigAck packet)
    {
        this.gacha_cost_type = packet.gacha_cost_type;
        this.gacha_cost_value = packet.gacha_cost_value;
    }

    private void SetGameItemData(G2C_RequestGameConfigAck packet)
    {
        this.gameitem_version = packet.gameitem_version;

        // Each call gives GameItemManager a new list, so earlier configs are dropped before the
        // packet's items are added through AddItemConfig.
        GameItemManager.inst.gameItemConfigs = new List<GameItemManager.GameItemConfig>();

        for (int i = 0; i < packet.normal_item_data.Count; i++)
        {
			// Gacha coupons are left out of the item configs; all other normal items are converted
			// with their name, price, price type and two data values.
			if (packet.normal_item_data[i].item_idx == eGameItemType.GACHA_COUPON)
			{
				continue;
			}

            L_GameItemData normal_item = packet.normal_item_data[i];
            GameItemManager.GameItemConfig iConfigData = new GameItemManager.GameItemConfig(packet.normal_item_data[i].item_idx,
                                                                                                        normal_item.name.ToString(),
                                                                                                        normal_item.purchase_value,
                                                                                                        normal_item.purchase_type,
                                                                                                        normal_item.data1,
                                                                                                        normal_item.data2);
            GameItemManager.inst.AddItemConfig(iConfigData);
        }
    }

    private void SetRouletteData(G2C_RequestGameConfigAck packet)
    {
        // The packet spells these fields roulett_version and roulett_data; the list is cleared and
        // refilled in packet order.
        roulette_version = packet.roulett_version;

        if (this.roulette_data != null)
        {
            this.roulette_data.Clear();
        }

        for (int i = 0; i < packet.roulett_data.Count; i++)
        {
            RouletteData data = new RouletteData();
            data.SetData(packet.roulett_data[i]);
            this.roulette_data.Add(data);
        }
    }

    public RouletteData GetRouletteData(int index)
    {
        for (int i = 0; i < this.roulette_data.Count; i++)
        {
            // Matches on roulett_idx, not on list position, and returns null without logging when
            // nothing matches.
            if (this.roulette_data[i].roulett_idx == index)
            {
                return this.roulette_data[i];
            }
        }

        return null;
    }

	private void SetPlayRewardData(G2C_RequestGameConfigAck packet)
	{
		// The goal count and end time are stored as sent; nothing here parses or checks the time
		// string.
		this.strDateTime_count_end_time = packet.count_end_time.ToString();
		this.reward_count_goal = packet.reward_count_goal;
	}
}
