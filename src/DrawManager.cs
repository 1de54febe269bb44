/*
 * Builds game objects for background items, visitors and equipped structures, and keeps every
 * wrapper it makes so they can be destroyed later. Each draw method instantiates the "None"
 * resource as a wrapper, then parents, names and registers it. It then instantiates under the
 * wrapper a sprite prefab named from strPrefabName__ThemeIndex and hands both to
 * DrawProcess.inst.DrawItem, which places the wrapper and sets the sprite. An optional destPos is
 * applied after that call and overrides its position. Item positions come from ReceivedData's slot
 * info for DataManager.inst.themeIdx, and item data from gameConfig.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawManager : MonoBehaviour {
	private static DrawManager _inst;
	/// <summary>
	/// Format pattern for sprite prefab resource names; {0} is a sprite type, so type 2 loads
	/// "BG_Retro_itemSpriteType_2".
	/// </summary>
	public string strPrefabName__ThemeIndex = "BG_Retro_itemSpriteType_{0}";
	/// <summary>
	/// Every wrapper created through addObject, in creation order; removeObject and removeAllObject
	/// destroy them.
	/// </summary>
	private List<GameObject> createdObjects = new List<GameObject> ();
	public static DrawManager inst {
		get {
			// Same lazy scene lookup as DataManager.inst: cached after the first find, null with a
			// logged error when absent.
			if (_inst == null) {
				_inst = FindObjectOfType(typeof(DrawManager)) as DrawManager;
				if (_inst == null) {
					Debug.LogError("dont found DataManager");
					return null;
				}
			} 
			return _inst;
		}
	}

	private void addObject(GameObject obj)
	{
		createdObjects.Add(obj); 
	}
	public void removeObject(GameObject obj)
	{
		// Destroys only the first tracked match; objects not in the list are left alone.
		for (int i = 0; i < createdObjects.Count; i++) {
			if(createdObjects[i] == obj)
			{
				obj = createdObjects[i];
				createdObjects.Remove(createdObjects[i]);
				Destroy(obj);
				break;
			}
		}
	}
	public void removeAllObject()
	{
		// Destroys every tracked wrapper, then empties the list so later removals do not meet
		// destroyed entries.
		for (int i = 0; i < createdObjects.Count; i++) {
			Destroy(createdObjects[i]);
		} 
		createdObjects.Clear(); 
	}

	public GameObject[] DrawInGameItemFixedPosition( Transform createParent,Vector3[] itemPosition, int level ,string spriteName,Vec3 destPos = null)
	{
		// Returns null rather than an empty array when there are no positions.
		if(itemPosition == null || itemPosition.Length<= 0)
		{
			Debug.Log("itemPosition is null or 0");
			return null;
		}

		GameObject[] drawItems = new GameObject[itemPosition.Length];


		for (int i = 0; i < itemPosition.Length; i++) {
			// Each position gets its own item with sprite type 5, zero dimensions and animation 0,
			// so DrawProcess adjusts its z through RetroUtil.
			drawItems[i] = DrawInGameItem(createParent, itemPosition[i], new Vector3(), 5, spriteName ,0 , null); 
		}

		return drawItems;
	}

	public GameObject[] DrawInGameItemForIllusion( Transform createParent, Vector3 itemPosition , Vector3 dimention, 
	                                    int type , string spriteName, int animationType ,Vec3 destPos = null)
	{
		GameObject restrObj =  Instantiate(Resources.Load("None")) as GameObject; 
		// Lays out 15 positions in three rows of five, 44.5 apart across and 41 apart down, each
		// row shifted left and slightly nearer in z. With itemPosition (0,0,0) the rows start at x
		// 0, -29.37 and -14.685, y 0, -41 and -82, z -0.001, -0.002 and -0.003.
		float rowsOffset = 44.5f;
		float columOffset = 41f ;
		
		List<Vector3> bgPos = new List<Vector3> ();
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 0, itemPosition.y, itemPosition.z -0.001f));
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 1, itemPosition.y, itemPosition.z -0.001f));	
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 2, itemPosition.y, itemPosition.z -0.001f));		
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 3, itemPosition.y, itemPosition.z -0.001f));		
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 4, itemPosition.y, itemPosition.z -0.001f));

		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 0 -rowsOffset * .66f , itemPosition.y -columOffset , itemPosition.z -0.002f));
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 1 -rowsOffset * .66f , itemPosition.y -columOffset , itemPosition.z -0.002f));
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 2 -rowsOffset * .66f , itemPosition.y -columOffset , itemPosition.z -0.002f));
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 3 -rowsOffset * .66f , itemPosition.y -columOffset , itemPosition.z -0.002f));
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 4 -rowsOffset * .66f , itemPosition.y -columOffset , itemPosition.z -0.002f));
		
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 0 -rowsOffset * .33f, itemPosition.y -columOffset*2 , itemPosition.z -0.003f));
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 1 -rowsOffset * .33f, itemPosition.y -columOffset*2 , itemPosition.z -0.003f));
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 2 -rowsOffset * .33f, itemPosition.y -columOffset*2 , itemPosition.z -0.003f));
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 3 -rowsOffset * .33f, itemPosition.y -columOffset*2 , itemPosition.z -0.003f));
		bgPos.Add(new Vector3(itemPosition.x + rowsOffset * 4 -rowsOffset * .33f, itemPosition.y -columOffset*2 , itemPosition.z -0.003f));
				
		GameObject[] drawItems = new GameObject[bgPos.Count];
		for (int i = 0; i < bgPos.Count; i++) {

			int animType;
			// Indices 5 to 9 form the middle row, which uses animationType; the first and last
			// rows use animationType+1.
			if(i>= 5 && i <= 9 )
			{
				animType = animationType;
			}
			else
			{
				animType = animationType+1;
			} 
			// Type 3 makes DrawProcess attach an Animation built from the chosen clip.
			drawItems[i] = DrawInGameItem(createParent, bgPos[i], new Vector3(), 3, spriteName ,animType , null); 
		}
		return drawItems;
	}

	public GameObject DrawInGameItem(Transform createParent, Vector3 itemPosition , Vector3 dimention, int type 
	                                 , string spriteName, int animationType ,Vec3 destPos = null)
	{
		GameObject restrObj =  Instantiate(Resources.Load("None")) as GameObject; 
		restrObj.transform.parent = createParent;
		restrObj.name = spriteName+" spriteType: "+type; 
		addObject( restrObj);
		
		
		GameObject spriteObj;
		
		// Types 3 and above share prefab 0; types 0 to 2 use the prefab with their own number,
		// which must carry the tk2d component DrawProcess configures for that type.
		if(type >= 3)
		{
			spriteObj = Resources.Load(string.Format(strPrefabName__ThemeIndex,0))as GameObject;
		}
		else
		{
			spriteObj = Resources.Load(string.Format(strPrefabName__ThemeIndex,type))as GameObject;
		}
		if(spriteObj == null)
		{
			Debug.LogError(string.Format(strPrefabName__ThemeIndex,spriteName) + " is null ");
		}
		GameObject spriteObj4 = Instantiate(spriteObj)as GameObject;
		// The sprite is a child of the wrapper, so positioning the wrapper in DrawProcess moves
		// the sprite too.
		spriteObj4.transform.parent = restrObj.transform;   
		
		DrawProcess.inst.DrawItem(itemPosition,
		                          dimention,
		                          type,
		                          spriteName,
		                          animationType,
		                          restrObj,
		                          spriteObj4
		                          ,false);
		// destPos is applied after DrawProcess has set the wrapper's position, so it takes
		// precedence.
		if(destPos != null)
		{
			restrObj.transform.position = new Vector3(destPos.x,destPos.y,destPos.z);
		}
		return restrObj;
	}		
	
	public GameObject DrawVisitor( Transform createParent ,int visitorIdx, Vec3 destPos = null)
	{
		Debug.Log("VisitorIdx: "+visitorIdx);  
		GameObject restrObj =  Instantiate(Resources.Load("None")) as GameObject; 
		restrObj.transform.parent = createParent;
		restrObj.name = visitorIdx.ToString(); 
		addObject( restrObj);
		
		GameObject spriteObj;
		// Visitor data supplies only the image_asset sprite name; the prefab is always the type 0
		// one.
		VisitorData curVisitorData = ReceivedData.inst.gameConfig.getVisitor( visitorIdx);
		spriteObj = Resources.Load(string.Format(strPrefabName__ThemeIndex,0))as GameObject;  
		if(spriteObj == null)
		{
			Debug.LogError(string.Format(strPrefabName__ThemeIndex,curVisitorData.image_asset) + " is null ");
		}
		GameObject spriteObj4 = Instantiate(spriteObj)as GameObject;
		spriteObj4.transform.parent = restrObj.transform;   
		
		// Passing true makes DrawProcess use the visitor sprite collection; the wrapper sits at
		// the origin unless destPos moves it.
		DrawProcess.inst.DrawItem(new Vector3(),
		                          new Vector3(0,0,0),
		                          0,
		                          curVisitorData.image_asset,
		                          0,
		                          restrObj,
		                          spriteObj4, true);
		if(destPos != null)
		{
			restrObj.transform.position = new Vector3(destPos.x,destPos.y,destPos.z);
		}
		return restrObj;
	}


	public GameObject DrawItem( Transform createParent ,int structIdx, int itemIdx ,Vec3 destPos = null)
	{
		Debug.Log("structIDX: " +structIdx);  
		Debug.Log("itemIDX: " +itemIdx);  
		GameObject restrObj =  Instantiate(Resources.Load("None")) as GameObject; 
		restrObj.transform.parent = createParent;
		restrObj.name = itemIdx.ToString(); 
		addObject( restrObj);
		
		GameObject spriteObj;
		// Struct data gives the slot number, item info gives sprite, transform type and animation,
		// and the slot is looked up among the current theme's slots.
		StructData curStructData = ReceivedData.inst.gameConfig.getItemData(structIdx);
		L_StructInfo  curStructInfo  = ReceivedData.inst.gameConfig.getItemInfo(structIdx ,itemIdx);

		SlotInfos curlotInfo  = ReceivedData.inst.slotPositionInfo_item.getSlotInfos(DataManager.inst.themeIdx);

		SlotInfo curSlotInfo = curlotInfo.getSlot(curStructData.slot_number);
		if(curStructInfo.transform_type >= 3)
		{
			spriteObj = Resources.Load(string.Format(strPrefabName__ThemeIndex,0))as GameObject;
		}
		else
		{
			spriteObj = Resources.Load(string.Format(strPrefabName__ThemeIndex,curStructInfo.transform_type))as GameObject;
		}
		if(spriteObj == null)
		{
			Debug.LogError(string.Format(strPrefabName__ThemeIndex,curStructInfo.image_asset) + " is null ");
		}
		GameObject spriteObj4 = Instantiate(spriteObj)as GameObject;
		spriteObj4.transform.parent = restrObj.transform; 

		// Transform type 5 is drawn at the slot's first multiPositions entry instead of its single
		// position.
		if(curStructInfo.transform_type != 5)
		{
			DrawProcess.inst.DrawItem(curSlotInfo.position,
			                          curSlotInfo.dimention,
			                          curStructInfo.transform_type,
			                          curStructInfo.image_asset,
			                          curStructInfo.animation_type,
			                          restrObj,
			                          spriteObj4 
			                          ,false);
		}
		else
		{
			DrawProcess.inst.DrawItem(curSlotInfo.multiPositions[0],
			                          curSlotInfo.dimention,
			                          curStructInfo.transform_type,
			                          curStructInfo.image_asset,
			                          curStructInfo.animation_type,
			                          restrObj,
			                          spriteObj4 ,false);
		} 
		
		if(destPos != null)
		{
			restrObj.transform.position = new Vector3(destPos.x,destPos.y,destPos.z);
		}
		return restrObj;
	}


	public GameObject DrawItemToSprite( Transform createParent ,int structIdx, int itemIdx ,Vec3 destPos = null,string destLayerName = "")
	{
		// Layer name for the sprite child, "Popup" unless the caller supplies another.
		string testLayerJak = "Popup" ; 

		if(!string.IsNullOrEmpty(destLayerName))
		{
			testLayerJak = destLayerName;
		}

		Debug.Log("structIDX: " +structIdx);  
		Debug.Log("itemIDX: " +itemIdx);  
		GameObject restrObj =  Instantiate(Resources.Load("None")) as GameObject; 
		restrObj.transform.parent = createParent;
		restrObj.name = itemIdx.ToString(); 
		addObject( restrObj);
		
		GameObject spriteObj;
		StructData curStructData = ReceivedData.inst.gameConfig.getItemData(structIdx);
		L_StructInfo  curStructInfo  = ReceivedData.inst.gameConfig.getItemInfo(structIdx ,itemIdx);
		
		SlotInfos curlotInfo  = ReceivedData.inst.slotPositionInfo_item.getSlotInfos(DataManager.inst.themeIdx);
		
		SlotInfo curSlotInfo = curlotInfo.getSlot(curStructData.slot_number);

		spriteObj = Resources.Load(string.Format(strPrefabName__ThemeIndex,0))as GameObject;
		
		if(spriteObj == null)
		{
			Debug.LogError(string.Format(strPrefabName__ThemeIndex,curStructInfo.image_asset) + " is null ");
		}
		GameObject spriteObj4 = Instantiate(spriteObj)as GameObject;
		spriteObj4.transform.parent = restrObj.transform; 
		// Only the sprite child gets this layer; the wrapper keeps the layer it was instantiated
		// with.
		spriteObj4.layer = LayerMask.NameToLayer(testLayerJak);
		if(curStructInfo.transform_type != 5)
		{
			// Type 0 is passed whatever the item's transform type, so the item is drawn as a plain
			// static sprite; transform_type still chooses between position and multiPositions[0].
			DrawProcess.inst.DrawItem(curSlotInfo.position,
			                          curSlotInfo.dimention,
			                          0,
			                          curStructInfo.image_asset,
			                          curStructInfo.animation_type,
			                          restrObj,
			                          spriteObj4 
			                          ,false);
		}
		else
		{
			DrawProcess.inst.DrawItem(curSlotInfo.multiPositions[0],
			                          curSlotInfo.dimention,
			                          0,
			                          curStructInfo.image_asset,
			                          curStructInfo.animation_type,
			                          restrObj,
			                          spriteObj4 ,false);
		} 
		
		if(destPos != null)
		{
			restrObj.transform.position = new Vector3(destPos.x,destPos.y,destPos.z);
		}
		return restrObj;
	}
}
