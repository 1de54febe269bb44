/*
 * Holds the game item catalog and the player's item inventory, and runs the item purchase round
 * trip. Catalog entries (GameItemConfig) are added once per item type and carry price tiers and
 * numeric properties, while inventory entries (GameItemInfo) carry owned amounts; both lists are
 * searched linearly by type. A purchase starts in QuestionToBuy, which stores the item, price slot
 * and callback and opens a confirm dialog. Confirming sends the request in BuyProcess, and the
 * purchase completes when the server acknowledgement reaches SendBuyPacketCallBack through the
 * handler registered in OnEnable. The selected flags on catalog entries drive both the gold
 * multiplier and the used-item name list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItemManager : MonoBehaviour
{

	private static GameItemManager _inst;

	/// <summary>
	/// Lazy scene lookup: the first successful FindObjectOfType result is cached, but while no
	/// instance exists every access searches again, logs an error and returns null.
	/// </summary>
	public static GameItemManager inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = FindObjectOfType(typeof(GameItemManager)) as GameItemManager;
				if (_inst != null) return _inst;
				Debug.LogError("dont found GameItemManager");
				return null;
			}
			return _inst;
		}
	}


	/// <summary>
	/// Any type without its own case falls back to the music choice sprite.
	/// </summary>
	public string getItemSpriteName(eGameItemType idx) {
		switch (idx) {
		case eGameItemType.MUSIC_CHOICE :
			return "item_music_choice";
		case eGameItemType.GOLD_BOOSTER :
			return "item_gold_twice_box";
		case eGameItemType.GOLD_LUCKY_BOX :
			return "item_gold_random_box";
		}
		return "item_music_choice";
	}
	


	#region 아이템 인벤토리 세팅

	#region 아이템 인벤토리

	//=============================================================
	//아이템 인벤토리
	//=============================================================
	[System.Serializable]
	public class GameItemInfo : L_GameItemInfo
	{
		public string str_end_at;

		/// <summary>
		/// Copies only index, amount and end time, keeping the end time as its string form.
		/// </summary>
		public void SetData(L_GameItemInfo packet)
		{
			this.item_idx = packet.item_idx;
			this.amount = packet.amount;
			this.str_end_at = packet.end_at.ToString();
		}
	}

	public GameItemInfo gachaCoupon;


	/// <summary>
	/// Catalog, with at most one entry per itemType as enforced by AddItemConfig.
	/// </summary>
	public List<GameItemConfig> gameItemConfigs = new List<GameItemConfig>();
	public List<GameItemInfo> gameItemInfos = new List<GameItemInfo>();

	[System.Serializable]
	public class GameItemConfig
	{
		public eGameItemType itemType;
		public string itemName;
		public List<L_priceTag> costValue;
		public eGameMoneyType costType;
		public int itemProperty_0;
		public int itemProperty_1;

		public bool isSelected;

		public GameItemConfig(eGameItemType __idx, string __itemName, List<L_priceTag> __costValue, eGameMoneyType __costType, int __itemProperty_0, int __itemProperty_1)
		{
			this.itemType = __idx;
			this.itemName = __itemName;
			this.costValue = __costValue;
			this.costType = __costType;
			this.itemProperty_0 = __itemProperty_0;
			this.itemProperty_1 = __itemProperty_1;

			DebugLog();
		} 
		/// <summary>
		/// Shallow copy: costValue is a list reference, so the copy and the source share the same
		/// price tags.
		/// </summary>
		public GameItemConfig(GameItemConfig data)
		{
			this.itemType = data.itemType;
			this.itemName = data.itemName;
			this.costValue = data.costValue;
			this.costType = data.costType;
			this.itemProperty_0 = data.itemProperty_0;
			this.itemProperty_1 = data.itemProperty_1;
		} 

		/// <summary>
		/// Only clears a selection, never sets one: an unselected item returns at once, and a
		/// selected item stays selected only while its owned amount is above zero. It needs an
		/// inventory entry for itemType, because GetItemInfoFromIdx returns null when none is found
		/// and reading amount would then throw.
		/// </summary>
		public void AutoSelect ()
		{
			if (this.isSelected == false)
				return;

			if (GameItemManager.inst.GetItemInfoFromIdx(itemType).amount > 0)
			{
				this.isSelected = true;
			}
			else
			{
				this.isSelected = false;
			}
		}

		private void DebugLog()
		{
			Debug.Log("############# Item Property #############\n" 
					   + "idx: " + this.itemType + "\n"
					   + "itemName: " + this.itemName + "\n" 
			           + "costValue: " + this.costValue + "\n" 
			           + "costType: " + this.costType + "\n" 
			           + "itemProperty_0: " + this.itemProperty_0 
			           + "itemProperty_1: " + this.itemProperty_1); 
		}


    }
	#endregion

	#region 아이템 인벤토리 관리
	//=============================================================
	//================ 아이템 정보 가져오기 ================ 
	//=============================================================
	public GameItemInfo GetItemInfoFromIdx(eGameItemType __idx)
	{
		if(gameItemInfos == null || gameItemInfos.Count <= 0)
		{
			Debug.LogError("아이템 리스트가 존재하지 않습니다.");
			return null;
		}	
		for(int i = 0;i<gameItemInfos.Count;i++)
		{
			if(__idx == gameItemInfos[i].item_idx)
			{
				return gameItemInfos[i];
			}
		}
		Debug.LogError("해당하는 Idx를 갖는 아이템이 리스트내에 존재하지 않습니다.");
		return null;
	}
	/// <summary>
	/// Same search as the enum overload, comparing the integer value of each item index.
	/// </summary>
	public GameItemInfo GetItemInfoFromIdx(int __idx)
	{
		if(gameItemInfos == null || gameItemInfos.Count <= 0)
		{
			Debug.LogError("아이템 리스트가 존재하지 않습니다.");
			return null;
		}	
		for(int i = 0;i<gameItemInfos.Count;i++)
		{
			if(__idx == (int)gameItemInfos[i].item_idx)
			{
				return gameItemInfos[i];
			}
		}
		Debug.LogError("해당하는 Idx를 갖는 아이템이 리스트내에 존재하지 않습니다.");
		return null;
	}

	//=============================================================
	//================ 아이템 정보 추가하기 ================ 
	//=============================================================

	public void AddItemConfig(GameItemConfig __data)
	{
		// A duplicate type is rejected with an error and the entry already in the list is kept.
		if(CheckExistItemConfigFromIdx(__data.itemType))
		{
			Debug.LogError("동일한 Idx를 갖는 아이템이 리스트에 이미 존재합니다. \n IDX : "+__data.itemType);
			return;
		}
		gameItemConfigs.Add(__data);
	}

	//=============================================================
	//================ 아이템 정보 가져오기 ================ 
	//=============================================================
	public GameItemConfig GetItemConfigFromIdx(eGameItemType idx)
	{
		if(gameItemConfigs == null || gameItemConfigs.Count <= 0)
		{
			Debug.LogError("아이템 리스트가 존재하지 않습니다.");
			return null;
		}	
		for(int i = 0;i<gameItemConfigs.Count;i++)
		{
			if(idx == gameItemConfigs[i].itemType)
			{
				return gameItemConfigs[i];
			}
		}
		// A missing type only logs a warning here, unlike the inventory lookups; callers must
		// handle the null.
		Debug.LogWarning("해당하는 Idx를 갖는 아이템이 리스트내에 존재하지 않습니다.\nidx: "+idx);
		return null;
	}

	//=============================================================
	//================ 아이템 정보 존재여부 확인 ================ 
	//=============================================================
	bool CheckExistItemConfigFromIdx(eGameItemType idx)
	{
		// Recreates a missing list so AddItemConfig can add to it straight after.
		if(gameItemConfigs == null){
			gameItemConfigs = new List<GameItemConfig>();
			return false;
		}
		if(gameItemConfigs.Count <= 0) return false;
		for(int i = 0;i<gameItemConfigs.Count;i++)
		{
			if(gameItemConfigs[i].itemType == idx)
			{
				return true;
			}
		}
		return false;
	}

	//================================================== 
	//아이템 Selected 상태 자동세팅
	//================================================== 
	public void SetAutoSelectOfAll ()
	{
		for(int i = 0; i<gameItemConfigs.Count; i++)
		{
			gameItemConfigs[i].AutoSelect();
		}
	}
	//================================================== 
	//아이템 Selected 상태 지정
	//================================================== 
	public void SetUnSelectItemOfAll()
	{
		for(int i = 0; i<gameItemConfigs.Count;i++){ this.gameItemConfigs[i].isSelected = false;}
	}

	/// <summary>
	/// Returns the gold multiplier: 1 when no gold item is selected. A selected booster replaces
	/// the base with itemProperty_0 times 0.1, and a selected lucky box adds a random bonus scaled
	/// the same way. Example: booster property 20 and lucky box range 5 to 15 give 2.0 plus a value
	/// from 0.5 to 1.4.
	/// </summary>
	public float GetGoldBoosterRatio()
	{
		float goldBoosterRatio = 1f;
		float goldLuckyBoxRatio = 0;
		GameItemConfig config = GameItemManager.inst.GetItemConfigFromIdx(eGameItemType.GOLD_BOOSTER);
		if(config != null && config.isSelected == true)
		{
			if(config.itemProperty_0 <= 10)
			{
				goldBoosterRatio = 1f;
			}
			goldBoosterRatio = config.itemProperty_0 * 0.1f;
		}
		
		config = GameItemManager.inst.GetItemConfigFromIdx(eGameItemType.GOLD_LUCKY_BOX);
		if(config != null && config.isSelected == true)
		{
			// With int arguments Random.Range excludes the maximum, so a range of 5 to 15 yields 5
			// through 14.
			goldLuckyBoxRatio = Random.Range(config.itemProperty_0, config.itemProperty_1);
			goldLuckyBoxRatio *= 0.1f;
		}
		
		goldBoosterRatio += goldLuckyBoxRatio;

		return goldBoosterRatio;
	}
	#endregion

	#endregion //아이템 인벤토리 세팅


	#region 게임 아이템 구입창
	/// <summary>
	/// Holds the single pending purchase, set by QuestionToBuy and read by BuyProcess and
	/// SendBuyPacketCallBack; a new question overwrites it.
	/// </summary>
	GameItemConfig _curBuyItemConfig;
	
	int _curBuyItemSlotIdx;

	public delegate void ItemBuyCallBack();
	public ItemBuyCallBack itemBuyCallBack;

	/// <summary>
	/// On failure it shows the shortage popup and hides the busy indicator without changing local
	/// data. On success it replaces the inventory and the ruby, gold and ticket balances with the
	/// server's values and marks the bought item selected. It then calls the stored callback before
	/// hiding the indicator.
	/// </summary>
	void SendBuyPacketCallBack(G2C_RequestPurchaseGameItemAck packet)
	{
		if (packet.result_code != eResultCode.RESULT_SUCCESS) {
			RetroUtil.inst.NotEnoughtPopup(packet.result_code);
			Indicator.inst.Hide();
			return;
		}	
		ReceivedData.inst.myData.SetMyGameItemInventory(packet.inventory);

		ReceivedData.inst.myData.SetReserves(eGameMoneyType.RUBY,packet.result_ruby);
		ReceivedData.inst.myData.SetReserves(eGameMoneyType.GOLD,packet.result_gold);
		ReceivedData.inst.myData.SetReserves(eGameMoneyType.TICKET,packet.result_ticket);

	
		_curBuyItemConfig.isSelected = true;

		if(itemBuyCallBack != null)
		{
			itemBuyCallBack.Invoke();
		}	

		Indicator.inst.Hide();
	}



	/// <summary>
	/// __slotIdx picks a price tier in costValue: that tier's amount is shown as the cost and its
	/// value as the duration. The slot must be a valid index here, since the list is read before
	/// BuyProcess checks its range.
	/// </summary>
	public void QuestionToBuy(eGameItemType __itemType, int __slotIdx, ItemBuyCallBack __itemBuyCallBack)
	{
		itemBuyCallBack = __itemBuyCallBack;
		_curBuyItemSlotIdx = __slotIdx;

		_curBuyItemConfig = GameItemManager.inst.GetItemConfigFromIdx(__itemType);
		string itemName = _curBuyItemConfig.itemName;
		// Spaces become underscores to form the text key for the item's display name.
		itemName = itemName.Replace(" ", "_");
		string curItemName = TextManager.GetText(itemName);
		int costValue = _curBuyItemConfig.costValue[_curBuyItemSlotIdx].amount;
        eGameMoneyType costType = _curBuyItemConfig.costType;
		string costTypeName = RetroUtil.GetGameMoneyName(costType);
		int itemDuration = _curBuyItemConfig.costValue[_curBuyItemSlotIdx].value;

		string questionMessage = TextManager.GetText("txtGameItemBuyQuestion");
		questionMessage = string.Format(questionMessage, curItemName, costValue.ToString(), costTypeName, itemDuration.ToString());

		MainSystemManager.CreateConfirm(questionMessage,BuyProcess);
	}

	/// <summary>
	/// Confirm-button handler: sends a single-entry purchase request for the stored item and slot,
	/// then shows the busy indicator that SendBuyPacketCallBack hides.
	/// </summary>
	void BuyProcess()
	{
		if(_curBuyItemSlotIdx >= _curBuyItemConfig.costValue.Count)
		{
			Debug.LogError("( curConfig.costValue.Count < selected item number. ) == is wrong.");
			return;
		}
		
		L_priceTag curPriceTag = _curBuyItemConfig.costValue[_curBuyItemSlotIdx];
		if(curPriceTag == null)
		{
			Debug.LogError("curPriceTag is null: "+_curBuyItemSlotIdx);
			return;
		}

        L_purchaseGameItem purchaseItem = new L_purchaseGameItem();
        purchaseItem.item_idx = _curBuyItemConfig.itemType;
        purchaseItem.amount = _curBuyItemConfig.costValue[_curBuyItemSlotIdx].amount;

        C2G_RequestPurchaseGameItem packet = new C2G_RequestPurchaseGameItem();
        packet.purchase_list = new List<L_purchaseGameItem>();
        packet.purchase_list.Add(purchaseItem);

        Network.Instance.SendPacket(packet);


		Indicator.inst.View();
	}

	/// <summary>
	/// Uses the same spaces-to-underscores key as QuestionToBuy; a type missing from the catalog
	/// gives a null config and throws here.
	/// </summary>
	public string GetGameItemName(eGameItemType itemType)
	{
		GameItemConfig config = GetItemConfigFromIdx(itemType);
		string index = config.itemName;
		index = index.Replace(" ", "_");
		string key = TextManager.GetText(index);

		return key;
	}

	#endregion

	#region 사용중인 아이템
	
	/// <summary>
	/// Joins the names of selected items with "&amp;", e.g. "A&amp;B", and returns an empty string
	/// when none is selected.
	/// </summary>
	public string GetUsedItemNames( )
	{
		string usedItemNames = string.Empty;
		for (int i = 0; i < GameItemManager.inst.gameItemConfigs.Count; i++)
		{			
			GameItemConfig curConfig = GameItemManager.inst.gameItemConfigs[i];
			
			
			if(curConfig.isSelected)
			{
				if(string.IsNullOrEmpty(usedItemNames))
				{
					usedItemNames = curConfig.itemName;
				}
				else
				{
                    usedItemNames = usedItemNames + "&" + curConfig.itemName;
                }
			}
		}
		
		return usedItemNames;
	}
	#endregion



	#region NetworkHandler
	/// <summary>
	/// The acknowledgement handler exists only while this component is enabled, so acknowledgements
	/// arriving while it is disabled are not handled here.
	/// </summary>
	private void OnEnable()
	{
		NetworkHandler.Instance.Add_G2C_Handler<G2C_RequestPurchaseGameItemAck>(SendBuyPacketCallBack);
	}
	
	private void OnDisable()
	{
		NetworkHandler.Instance.Remove_G2C_Handler<G2C_RequestPurchaseGameItemAck>(SendBuyPacketCallBack);
	}
	
	#endregion
}
