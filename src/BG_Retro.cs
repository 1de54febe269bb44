/*
 * Builds the in-game background for the current theme and keeps track of the decoration items
 * placed on it. Start reads the theme, creates the background prefabs from the slot positions,
 * then makes a BgRetroItem for each owned struct that passes the equipment checks. An item is
 * drawn as one GameObject or as several. SetActiveBySelectedItem moves the chosen item to z -1 and
 * puts the previous one back; prevItemIdx and the saved z values are the state shared between
 * calls. getItem finds items by struct_idx. The animation methods forward play, fever, pause,
 * resume and deactivate to the firework manager and DispacherAnimation.
 */
using UnityEngine;
using System.Collections.Generic;

public class BG_Retro : MonoBehaviour
{
	/// <summary>
	/// One placed item, drawn either as a single obj or, when useMultiObj is set, as the objs
	/// array. getItem uses myStruct.struct_idx as the key.
	/// </summary>
	public class BgRetroItem
	{
		public MyStruct myStruct;

		public bool useMultiObj = false;
		public GameObject obj = null;
		public GameObject[] objs = null;

		public bool isBuy = false;
		public bool isEquipment = false;

		/// <summary>
		/// Activates whichever of obj and objs is set; null or empty fields are skipped.
		/// </summary>
		private void OnShow()
		{
			if ( obj != null )
			{
				obj.gameObject.SetActive(true);
			}

			if ( objs != null && objs.Length > 0 )
			{
				for ( int i = 0 ; i < objs.Length ; ++i )
				{
					objs[i].gameObject.SetActive(true);
				}
			}
		}
		private void OnHide()
		{
			if ( obj != null )
			{
				obj.gameObject.SetActive(false);
			}
			
			if ( objs != null && objs.Length > 0 )
			{
				for ( int i = 0 ; i < objs.Length ; ++i )
				{
					objs[i].gameObject.SetActive(false);
				}
			}
		}


		/// <summary>
		/// Shows the item, then picks an alpha from whether it is equipped.
		/// </summary>
		public void OnSelect()
		{
			OnShow();
			if ( isEquipment )	SetAlpha__100per();
			else 				SetAlpha__50per();
		}
		/// <summary>
		/// An equipped item stays visible after deselection and an unequipped one is hidden again,
		/// so selecting an unowned item works only as a preview.
		/// </summary>
		public void OnDeselect()
		{
			SetAlpha__100per();
			if ( !isEquipment )		OnHide();
		}

		/// <summary>
		/// Picks the single or array overload by useMultiObj.
		/// </summary>
		private void SetAlpha__50per()
		{
			if ( !useMultiObj )
			{
				SetObjectAlpha(obj, 1f);
			}
			else
			{
				SetObjectAlpha(objs, 1f);
			}
		}
		private void SetAlpha__100per()
		{
			if ( !useMultiObj )
			{
				SetObjectAlpha(obj, 1f);
			}
			else
			{
				SetObjectAlpha(objs, 1f);
			}
		}
		/// <summary>
		/// Tints the first sprite type it finds, checked in order plain, tiled, sliced, and resets
		/// RGB to white. It works on the item's obj field.
		/// </summary>
		private void SetObjectAlpha(GameObject __obj, float __destAlpha)
		{
			if ( this.obj != null )
			{
				tk2dSprite sprite = obj.GetComponentInChildren<tk2dSprite>();
				tk2dTiledSprite tiledSprite = obj.GetComponentInChildren<tk2dTiledSprite>();
				tk2dSlicedSprite slicedSprite = obj.GetComponentInChildren<tk2dSlicedSprite>();
				
				if ( sprite != null )				sprite.color = new Color(1, 1, 1, __destAlpha);
				else if ( tiledSprite != null )		tiledSprite.color = new Color(1, 1, 1, __destAlpha);
				else if ( slicedSprite != null )	slicedSprite.color = new Color(1, 1, 1, __destAlpha);
			}
		}

		/// <summary>
		/// Applies the same first-match tint to each object; a null or empty array does nothing.
		/// </summary>
		private void SetObjectAlpha(GameObject[] __objs, float __destAlpha)
		{
			if ( __objs != null && __objs.Length > 0 )
			{
				for ( int i = 0 ; i < __objs.Length ; ++i )
				{
					tk2dSprite sprite = __objs[i].GetComponentInChildren<tk2dSprite>();
					tk2dTiledSprite tiledSprite = __objs[i].GetComponentInChildren<tk2dTiledSprite>();
					tk2dSlicedSprite slicedSprite = __objs[i].GetComponentInChildren<tk2dSlicedSprite>();
					
					if ( sprite != null )			sprite.color = new Color(1, 1, 1, __destAlpha);
					else if ( tiledSprite != null )	tiledSprite.color = new Color(1, 1, 1, __destAlpha);
					else if ( slicedSprite != null )slicedSprite.color = new Color(1, 1, 1, __destAlpha);
				}
			}
		}
	}

	public tk2dSprite imgBG;

	/// <summary>
	/// Filled by CreateOfAllItems; nothing in this class removes entries.
	/// </summary>
	List<BgRetroItem> bgRetroItems = new List<BgRetroItem>();
	int _themeID = 0;

	/// <summary>
	/// {0} becomes the slot's itemType, so itemType 3 loads "BG_Retro_itemSpriteType_3" from
	/// Resources.
	/// </summary>
	public string strPrefabName__ThemeIndex = "BG_Retro_itemSpriteType_{0}";

	/// <summary>
	/// -1 before any selection; getItem(-1) finds an item only if one has struct_idx -1.
	/// </summary>
	int prevItemIdx = -1;
	/// <summary>
	/// Original z of the selected single-object item, restored when another item is selected.
	/// </summary>
	float prevItemPosZ = 0;
	/// <summary>
	/// Original z per object of the selected multi-object item, in the same order as its objs.
	/// </summary>
	float[] prevItemPosZs;

	public FireworkManager fireworkManager;

	/// <summary>
	/// Backgrounds are created before items, then animation starts; tutorial handling runs last, so
	/// the items already exist.
	/// </summary>
	void Start()
	{
		this._themeID = DataManager.inst.themeAddress;
		CreateBGs();
		CreateOfAllItems();
		OnPlayAnim();

		TutorialMode();
	}

	private void TutorialMode()
	{
		// Outside tutorial mode nothing changes.
		if ( ReceivedData.inst.isTutorialMode == false )	return;

		BgRetroItem myItem = this.getItem(8);
		// Deselecting struct 8 hides it unless it is equipped.
		if ( myItem != null )	this.getItem(8).OnDeselect();
	}

	/// <summary>
	/// Hides every object of every item, whatever its equipped state, unlike OnDeselect.
	/// </summary>
	public void DeActiveItems() {
		List<BgRetroItem> bgRetroItems = this.bgRetroItems;

		for ( int i = 0 ; i < bgRetroItems.Count ; ++i )
		{
			if ( bgRetroItems[i].obj != null )	bgRetroItems[i].obj.gameObject.SetActive(false);

			if ( bgRetroItems[i].objs != null )
			{
				for ( int k = 0 ; k < bgRetroItems[i].objs.Length ; ++k )
				{
					bgRetroItems[i].objs[k].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Restores the previous item first, then raises the new one. For example, selecting 12 after 7
	/// puts 7's objects back to their saved z and calls its OnDeselect, then saves 12's z values,
	/// moves 12 to z -1 and calls its OnSelect.
	/// </summary>
	public void SetActiveBySelectedItem(int idx)
	{
		#region MyItem
		BgRetroItem myItem = this.getItem(prevItemIdx);
		if ( myItem != null )
		{
			if ( myItem.useMultiObj )
			{
				for ( int i = 0 ; i < myItem.objs.Length ; ++i )
				{
					// Reads the saved z by object index; the array was sized for this same item
					// when it was selected.
					myItem.objs[i].transform.position = new Vector3(myItem.objs[i].transform.position.x, myItem.objs[i].transform.position.y, this.prevItemPosZs[i]);
				}
			}
			else
			{
				myItem.obj.transform.position = new Vector3(myItem.obj.transform.position.x, myItem.obj.transform.position.y, prevItemPosZ);
				prevItemPosZ = 0;
			}

			myItem.OnDeselect();
		}
		#endregion

		#region CurItem
		BgRetroItem curItem = this.getItem(idx);
		if ( curItem != null )
		{
			// This equals idx, since getItem matched on struct_idx.
			prevItemIdx = curItem.myStruct.struct_idx;
			if ( curItem.useMultiObj )
			{
				// Resizing keeps the old values up to the new length; every slot is overwritten in
				// the loop below.
				if ( this.prevItemPosZs == null )	this.prevItemPosZs = new float[curItem.objs.Length];
				else								System.Array.Resize<float>(ref this.prevItemPosZs, curItem.objs.Length);

				for ( int i = 0 ; i < curItem.objs.Length ; ++i )
				{
					this.prevItemPosZs[i] = curItem.objs[i].transform.position.z;
					// The old z is saved above, so the next selection can put the object back.
					curItem.objs[i].transform.position = new Vector3(curItem.objs[i].transform.position.x, curItem.objs[i].transform.position.y, -1);
				}
			}
			else
			{
				prevItemPosZ = curItem.obj.transform.position.z;
				curItem.obj.transform.position = new Vector3(curItem.obj.transform.position.x, curItem.obj.transform.position.y, -1);
			}

			curItem.OnSelect();
		}
		#endregion
	}

	/// <summary>
	/// Only sets the flag; nothing is redrawn or shown.
	/// </summary>
	public void SetBuyItem(int idx)
	{
		BgRetroItem curItem = this.getItem(idx);

		if ( curItem == null )
		{
			Debug.LogError("curItem idx: " + idx + " is null.");
			return;
		}
		curItem.isBuy = true;
	}

	/// <summary>
	/// Changes what the next OnSelect and OnDeselect do with this item's visibility.
	/// </summary>
	public void SetMountItem(int idx, bool isMount=true)
	{
		BgRetroItem curItem = this.getItem(idx);

		if ( curItem == null )
		{
			Debug.LogError("curItem idx: " + idx + " is null.");
			return;
		}
		curItem.isEquipment = isMount;
	}

	/// <summary>
	/// Linear search that returns the first item with this struct_idx, or null.
	/// </summary>
	BgRetroItem getItem(int structIdx)
	{
		List<BgRetroItem> items = this.bgRetroItems;

		for ( int i = 0 ; i < items.Count ; ++i )
		{
			if ( items[i].myStruct.struct_idx == structIdx )	return items[i];
		}

		return null;
	}

	void CreateBGs()
	{
		Debug.LogWarning("<< InGame BG Create >>");

		SlotPositionInfo slotPossInfo = ReceivedData.inst.slotPositionInfo_bg;
		List<SlotInfo> curPoss = null;
		// The loop does not break, so if several entries share the theme, the last one's slots are
		// used.
		for ( int i = 0 ; i < slotPossInfo._slotInfos.Count ; ++i )
		{
			if ( slotPossInfo._slotInfos[i].themeIdx == DataManager.inst.themeIdx )
			{
				curPoss = slotPossInfo._slotInfos[i].slots;
			}
		}
		
		if ( curPoss == null )	Debug.LogError("curPoss is Null. is critical error");

		// Fireworks are set up only when themeIdx is 2.
		if ( DataManager.inst.themeIdx == 2 ) {
			fireworkManager.OnInitialize();
		}
		
		for ( int i = 0 ; i < curPoss.Count ; ++i )
		{
			// One prefab per slot, parented under this object; DrawBG gets the loop index as the
			// name.
			GameObject asset = Resources.Load( string.Format(strPrefabName__ThemeIndex, curPoss[i].itemType) ) as GameObject;
			GameObject t = Object.Instantiate(asset) as GameObject;
			t.transform.parent = this.transform;

			DrawProcess.inst.DrawBG(i.ToString(), curPoss[i].position, curPoss[i].dimention, curPoss[i].itemType, t);
		}
	}

	/// <summary>
	/// Creates items for every slot and every struct datum with the same slot_number. A pair is
	/// skipped unless the player has it as equipment, its need_slot and its own slot pass the
	/// equipment state check, and item info exists for it.
	/// </summary>
	void CreateOfAllItems()
	{
		Debug.LogWarning("<< InGame Struct Create : With Inventory >>");

		List<MyStruct> myStructs = ReceivedData.inst.myData.myStructs;
		List<Struct_Datas> struct_dataSet = ReceivedData.inst.gameConfig.struct_dataSet;

		SlotPositionInfo slotPossInfo = ReceivedData.inst.slotPositionInfo_item;
		
		Struct_Datas curStructDatas = null;
		List<SlotInfo> curPoss = null;
		
		// Last matching entry wins here, while the struct data search below stops at the first
		// match.
		for ( int i = 0 ; i < slotPossInfo._slotInfos.Count ; ++i )
		{
			if ( slotPossInfo._slotInfos[i].themeIdx == DataManager.inst.themeIdx )
			{
				curPoss = slotPossInfo._slotInfos[i].slots;
			}
		}
		
		if ( curPoss == null || curPoss.Count < 1 )
		{
			Debug.Log("curPoss is null or 0");
			return;
		}

		// A null list stops here; an empty list passes and is only logged.
		if ( myStructs == null )
		{
			Debug.LogError(" Item Count : 0");
			return;
		}

		Debug.LogWarning(" Item Count : " + myStructs.Count);
		
		for ( int i = 0 ; i < struct_dataSet.Count ; ++i )
		{
			if ( struct_dataSet[i].themeIdx == DataManager.inst.themeIdx )
			{
				curStructDatas = struct_dataSet[i];
				break;
			}
		}
		
		// One slot can get several items: if two struct data entries share slot 4 and both pass
		// the checks, both are drawn there.
		for ( int curInGameSlotProssesion = 0 ; curInGameSlotProssesion < curPoss.Count ; ++curInGameSlotProssesion )
		{
			for ( int i = 0 ; i < curStructDatas.structDatas.Count ; ++i )
			{
				StructData curStructData = curStructDatas.structDatas[i];
				
				if ( curPoss[curInGameSlotProssesion].slotIdx == curStructData.slot_number )
				{
					MyStruct myStruct = ReceivedData.inst.myData.getMyEquipmentItem(curStructData.struct_idx);

					if ( myStruct == null ) {
						continue;
					}
					
					// need_slot names another slot whose equipment state must pass the check
					// first.
					if ( !ReceivedData.inst.myData.getEquipmentStateCheck(curStructData.need_slot) )
					{
						Debug.LogWarning("curStructData.struct_idx: " + curStructData.struct_idx + 
							"\ncurStructData.need_slot: " + curStructData.need_slot);
						continue;
					}

					if ( !ReceivedData.inst.myData.getEquipmentStateCheck(curStructData.slot_number) )	continue;
					
					L_StructInfo info = ReceivedData.inst.gameConfig.getItemInfo(curStructData.struct_idx, myStruct.item_idx);
					
					if ( info == null )
					{
						Debug.LogError( string.Format("Critical Error\ncurStructData.struct_idx: {0} |||| myStruct.item_idx: {1}", curStructData.struct_idx, myStruct.item_idx ) );
						continue;
					}

					SlotInfo curSlot = curPoss[curInGameSlotProssesion];

					BgRetroItem tr = new BgRetroItem();

					if ( myStruct != null )
					{
						tr.isBuy = true;
						// Owned items count as equipped only if ExistItem finds this struct in
						// this slot.
						tr.isEquipment = ReceivedData.inst.myData.ExistItem( curStructData.slot_number, curStructData.struct_idx );
					}
					else
					{
						myStruct = new MyStruct();
						myStruct.themeIdx = DataManager.inst.themeIdx;
						myStruct.level = 1;
						myStruct.struct_idx = curStructData.struct_idx;
						tr.isBuy = false;
						tr.isEquipment = false;
					}
					tr.myStruct = myStruct;

					// Type 5 draws at the slot's fixed multiPositions using the item level; type 6
					// draws several objects from one position and size; every other type draws one
					// object.
					if ( info.transform_type == 5 )
					{
						tr.useMultiObj = true;
						tr.objs = DrawManager.inst.DrawInGameItemFixedPosition(this.transform, curSlot.multiPositions, myStruct.level, info.image_asset, null);
						for ( int k = 0 ; k < tr.objs.Length ; ++k )
						{
							// Adds the struct index and object index to each name so objects can
							// be told apart in the scene.
							tr.objs[k].name += " idx : " + curStructData.struct_idx + " " + k;
						}
					}
					else if ( info.transform_type == 6 )
					{
						tr.useMultiObj = true;
						tr.objs = DrawManager.inst.DrawInGameItemForIllusion(this.transform, curSlot.position, curSlot.dimention, info.transform_type, info.image_asset, info.animation_type, null);
						for ( int k = 0 ; k < tr.objs.Length ; ++k )
						{
							tr.objs[k].name += " idx : " + curStructData.struct_idx + " " + k;
						}
					}
					else
					{
						tr.useMultiObj = false;
						tr.obj = DrawManager.inst.DrawInGameItem(this.transform, curSlot.position, curSlot.dimention, info.transform_type, info.image_asset, info.animation_type, null);
						tr.obj.name += " idx : " + curStructData.struct_idx;
					}
					this.bgRetroItems.Add(tr);
				}
			}
		}
	}

	/// <summary>
	/// Uses the same filters as CreateOfAllItems, so only owned items are drawn. It also logs each
	/// item's info, takes the last matching struct data set, and has no type 6 branch, so type 6
	/// items use the single-object draw.
	/// </summary>
	void CreateOfAllItems_TutorialOnly()
	{
		Debug.LogWarning("<< InGame Struct Create : With EveryItem. Tutorial Only. >>");
		
		List<MyStruct> myStructs = ReceivedData.inst.myData.myStructs;
		List<Struct_Datas> struct_dataSet = ReceivedData.inst.gameConfig.struct_dataSet;
		
		SlotPositionInfo slotPossInfo = ReceivedData.inst.slotPositionInfo_item;
		
		Struct_Datas curStructDatas = null;
		List<SlotInfo> curPoss = null;
		
		for ( int i = 0 ; i < slotPossInfo._slotInfos.Count ; ++i )
		{
			if ( slotPossInfo._slotInfos[i].themeIdx == DataManager.inst.themeIdx )
			{
				curPoss = slotPossInfo._slotInfos[i].slots;
			}
		}
		
		if ( curPoss == null || curPoss.Count < 1 )
		{
			Debug.Log("curPoss is null or 0");
			return;
		}
		
		if ( myStructs == null )
		{
			Debug.LogError(" Item Count : 0");
			return;
		}
		
		Debug.LogWarning(" Item Count : " + myStructs.Count);
		
		for ( int i = 0 ; i < struct_dataSet.Count ; ++i )
		{
			if ( struct_dataSet[i].themeIdx == DataManager.inst.themeIdx )
			{
				curStructDatas = struct_dataSet[i];
			}
		}

		#region EveryItem
		for ( int curInGameSlotProssesion = 0 ; curInGameSlotProssesion < curPoss.Count ; ++curInGameSlotProssesion )
		{
			for ( int i = 0 ; i < curStructDatas.structDatas.Count ; ++i )
			{
				StructData curStructData = curStructDatas.structDatas[i];
				
				if ( curPoss[curInGameSlotProssesion].slotIdx == curStructData.slot_number )
				{
					MyStruct myStruct = ReceivedData.inst.myData.getMyEquipmentItem(curStructData.struct_idx);
					
					if ( myStruct == null ) {
						continue;
					}
					
					if ( !ReceivedData.inst.myData.getEquipmentStateCheck(curStructData.need_slot) )
					{
						Debug.LogWarning("curStructData.struct_idx: " + curStructData.struct_idx + 
						                 "\ncurStructData.need_slot: " + curStructData.need_slot);
						continue;
					}
					
					if ( !ReceivedData.inst.myData.getEquipmentStateCheck(curStructData.slot_number) )	continue;
					
					L_StructInfo info = ReceivedData.inst.gameConfig.getItemInfo(curStructData.struct_idx, myStruct.item_idx);
					
					if ( info == null )
					{
						Debug.LogError( string.Format("Critical Error\ncurStructData.struct_idx: {0} |||| myStruct.item_idx: {1}", curStructData.struct_idx, myStruct.item_idx ) );
						continue;
					}
					
					Debug.LogWarning(   "info.item_idx: " + info.item_idx + 
					                 	"\ninfo.transform_type: " + info.transform_type + 
					                 	"\ninfo.animation_type: " + info.animation_type + 
					                 	"\ninfo.grade: " + info.grade + 
					                 	"\ninfo.image_asset: " + info.image_asset +
					                 	"\ninfo.name: " + info.name +
					                 	"\ninfo.visitor_count: " + info.visitor_count + "\n");
					
					SlotInfo curSlot = curPoss[curInGameSlotProssesion];
					
					BgRetroItem tr = new BgRetroItem();
					
					if ( myStruct != null )
					{
						tr.isBuy = true;
						tr.isEquipment = ReceivedData.inst.myData.ExistItem( curStructData.slot_number, curStructData.struct_idx );
					}
					else
					{
						myStruct = new MyStruct();
						myStruct.themeIdx = DataManager.inst.themeIdx;
						myStruct.level = 1;
						myStruct.struct_idx = curStructData.struct_idx;
						tr.isBuy = false;
						tr.isEquipment = false;
					}
					tr.myStruct = myStruct;
					
					if ( info.transform_type == 5 )
					{
						tr.useMultiObj = true;
						tr.objs = DrawManager.inst.DrawInGameItemFixedPosition(this.transform, curSlot.multiPositions, myStruct.level, info.image_asset, null);
						for ( int k = 0 ; k < tr.objs.Length ; ++k )
						{
							tr.objs[k].name += " idx : " + curStructData.struct_idx + " " + k;
						}
					}
					else
					{
						tr.useMultiObj = false;
						tr.obj = DrawManager.inst.DrawInGameItem(this.transform, curSlot.position, curSlot.dimention, info.transform_type, info.image_asset, info.animation_type, null);
						tr.obj.name += " idx : " + curStructData.struct_idx;
					}
					this.bgRetroItems.Add(tr);
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Starts the game animation through DispacherAnimation.
	/// </summary>
	public void OnPlayAnim()
	{
		DispacherAnimation.inst.DoPlayGame();
	}
	
	/// <summary>
	/// Fever and the other animation calls drive the fireworks and the DispacherAnimation state
	/// together.
	/// </summary>
	public void OnFeverOnAnim()
	{
		fireworkManager.OnPlay();

		DispacherAnimation.inst.DoOnFever();
	}
	public void OnFeverOffAnim()
	{
		fireworkManager.OnStop();

		DispacherAnimation.inst.DoOffFever();
	}
	
	public void OnPauseAnim()
	{
		fireworkManager.OnPause();

		DispacherAnimation.inst.DoPause();
	}
	
	public void OnResumeAnim()
	{   
		fireworkManager.OnResume();

		DispacherAnimation.inst.DoResume();
	}
	
	/// <summary>
	/// Also hides all placed items after stopping the animations.
	/// </summary>
	public void OnDeactiveAnim()
	{
		fireworkManager.OnDeactive();
		DispacherAnimation.inst.DoDeactive();
		DeActiveItems();
	}
}
