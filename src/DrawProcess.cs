/*
 * Applies sprite names, sizes and positions to already instantiated tk2d sprite objects, from a
 * plain class created lazily on first access to inst that keeps no other state. The integer type
 * chooses which tk2d component is configured and whether an animation or a z adjustment is added.
 */
using UnityEngine;

public class DrawProcess  {
	private static DrawProcess _inst;
	
	
	public static DrawProcess inst
	{
		get 
		{
			if(_inst == null)
			{
				_inst = new DrawProcess();
			}
			return _inst;
		}
	}

	/// <summary>
	/// Background variant: positions obj itself and takes sprites from the first BG_ITEM
	/// collection; a spriteType outside 0 to 2 only moves the object.
	/// </summary>
	public void DrawBG(string spriteName,   
	                   Vector3 position,
	                   Vector3 dimention,
	                   int spriteType,
	                   GameObject obj)
	{
		obj.transform.position = position;
		
		if(spriteType == 0)
		{
			obj.GetComponent<tk2dSprite>().SetSprite(AssetLoadManager.inst.loaderAtlas.collectionData_BG_ITEM[0], spriteName);
		}
		else if(spriteType == 1)
		{
			tk2dTiledSprite item =obj.GetComponent<tk2dTiledSprite>();
			item.dimensions =  new Vector2(dimention.x, dimention.y);
			item.SetSprite(AssetLoadManager.inst.loaderAtlas.collectionData_BG_ITEM[0], spriteName);
			
		}
		else if (spriteType == 2)
		{
			tk2dSlicedSprite item = obj.GetComponent<tk2dSlicedSprite>();
			item.dimensions =  new Vector2(dimention.x, dimention.y);
			item.SetSprite(AssetLoadManager.inst.loaderAtlas.collectionData_BG_ITEM[0], spriteName );
		}
	}

	/// <summary>
	/// Positions itemParent before configuring obj; a type outside 0 to 5 leaves the sprite
	/// unchanged apart from its name.
	/// </summary>
	public void DrawItem(Vector3 position,
	                     Vector3 dimention, 
	                     int type, 
	                     string spriteName, 
	                     int animationType,
	                     GameObject itemParent, 
	                     GameObject obj,bool isVisitor = false)
	{
		tk2dSpriteCollectionData collectionData ; 
		// Visitors read from the visitor collection, everything else from the second BG_ITEM
		// collection.
		if(isVisitor)
		{
			collectionData = AssetLoadManager.inst.loaderVisitor.collectionData_Visitors;   
		}
		else
		{
			collectionData = AssetLoadManager.inst.loaderAtlas.collectionData_BG_ITEM[1];   
		} 
		itemParent.transform.position =new Vector3(position.x,position.y,position.z); 
		
		obj.name = "name: "+spriteName+ " spriteType: "+type;
		
		if(type == 0)
		{
			obj.GetComponent<tk2dSprite>().SetSprite(collectionData, spriteName);
		}
		else if(type == 1)
		{
			tk2dTiledSprite item =obj.GetComponent<tk2dTiledSprite>();
			item.dimensions =  new Vector2(dimention.x, dimention.y);
			
			item.SetSprite(collectionData, spriteName);
		}
		else if (type ==2)
		{
			tk2dSlicedSprite item = obj.GetComponent<tk2dSlicedSprite>();
			item.dimensions =  new Vector2(dimention.x, dimention.x);
			item.SetSprite(collectionData, spriteName);
		} 
		else if (type ==3)
		{
			
			obj.GetComponent<tk2dSprite>().SetSprite(collectionData, spriteName);
			// The clip named by animationType's number is added as "InGameAnim" and made the
			// default before the Animation is registered with DispacherAnimation.
			obj.AddComponent<Animation>(); 
			Animation sAnim =obj.GetComponent<Animation>();
			sAnim.AddClip(AssetLoadManager.inst.loaderAnimation.animManager.GetClip(animationType.ToString()),"InGameAnim");
			sAnim.clip = sAnim.GetClip("InGameAnim");
			
			DispacherAnimation.inst.AddAlwaysAndFeverBoost(sAnim);
		}	
		else if (type ==4)
		{
			obj.GetComponent<tk2dSprite>().SetSprite(collectionData, spriteName);
		}
		else if (type ==5)
		{
			obj.GetComponent<tk2dSprite>().SetSprite(collectionData, spriteName);
			// Runs after the position is set above, so Calc_Z_Position starts from the slot
			// position just assigned.
			itemParent.transform.position =
				RetroUtil.inst.Calc_Z_Position(itemParent.transform.position);
		}
	}
}
