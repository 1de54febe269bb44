/*
 * Stores owned items as a three-level tree: themes hold groups, and groups hold items. Each level
 * is matched by ID through a linear search in which the first match wins. The lookup methods walk
 * the tree and return null as soon as a level is missing, empty or unmatched. AddItem walks the
 * same path but creates any missing list or node, so it works on an empty inventory. Selection is
 * exclusive within a group. getVisiterCount totals items in the theme picked by
 * DataManager.inst.themeIdx.
 */
using System.Collections.Generic;
using System;
[Serializable]
public class UserInventory
{
	public List<InventoryOfTheme> inventoryOfThemes;

	public UserInventory()
	{
		
	}

	#region get method
	/// <summary>
	/// Sums property_0 × property_1 over the current theme's items. Example: items (2,3, type 1)
	/// and (4,1, type 2) give 6 for type 1 and 10 for -1.
	/// </summary>
	public int getVisiterCount(int __type)
	{
		InventoryOfTheme tIOT = getTheme (DataManager.inst.themeIdx);
		int tSum = 0;

		// A missing theme or group list counts as zero rather than failing.
		if (tIOT == null || tIOT.groups == null) 
		{
			return 0;
		}
		for (int i = 0; i < tIOT.groups.Count; i++) 
		{
			for (int j = 0; j < tIOT.groups[i].items.Count; j++) 
			{
				// -1 acts as a wildcard that counts every type.
				if (tIOT.groups[i].items [j].property_2 == __type || __type == -1) 
				{
					tSum += tIOT.groups[i].items[j].property_0 * tIOT.groups[i].items[j].property_1;
				}
			}
		}

		return tSum;
	}
	/// <summary>
	/// Gets the theme.
	/// </summary>
	/// <returns>The theme.</returns>
	/// <param name="themeID">Theme ID.</param>
	public InventoryOfTheme getTheme(int themeID)
	{
		// A null or empty list gives null, the same result as no match, so callers must
		// null-check.
		if (inventoryOfThemes == null || inventoryOfThemes.Count < 1) 
		{
			return null;
		}

		InventoryOfTheme tIOT = null;
		for(int i=0; i<inventoryOfThemes.Count; i++)
		{
			if (inventoryOfThemes [i].ThemeID == themeID) 
			{
				tIOT = inventoryOfThemes [i];
				break;
			}
		}

		if (tIOT == null) 
		{
			return null;
		}
			
		return  tIOT;
	}

	/// <summary>
	/// Gets the group.
	/// </summary>
	/// <returns>The group.</returns>
	/// <param name="themeID">Theme ID.</param>
	/// <param name="groupID">Group ID.</param>
	public InventoryGroup getGroup(int themeID, int groupID)
	{
		// Same theme walk as getTheme, then a second search by groupID; any missing level yields
		// null.
		if (inventoryOfThemes == null || inventoryOfThemes.Count < 1) 
		{
			return null;
		}

		InventoryOfTheme tIOT = null;
		for(int i=0; i<inventoryOfThemes.Count; i++)
		{
			if (inventoryOfThemes [i].ThemeID == themeID) 
			{
				tIOT = inventoryOfThemes [i];
				break;
			}
		}

		if (tIOT == null) 
		{
			return null;
		}

		if (tIOT.groups == null || tIOT.groups.Count < 1) 
		{
			return null;
		}

		InventoryGroup tIG  = null;
		for (int i = 0; i < tIOT.groups.Count; i++) 
		{
			if (tIOT.groups [i].groupID == groupID) 
			{
				tIG = tIOT.groups [i];
				break;
			}
		}

		if (tIG == null) 
		{
			return null;
		}

		return tIG;
	}

	/// <summary>
	/// Gets the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="themeID">Theme ID.</param>
	/// <param name="groupID">Group ID.</param>
	/// <param name="itemID">Item ID.</param>
	public InventoryItem getItem(int themeID, int groupID, int itemID)
	{
		// Extends getGroup's walk to the item level; duplicate IDs resolve to the first entry in
		// list order.
		if (inventoryOfThemes == null || inventoryOfThemes.Count < 1) 
		{
			return null;
		}

		InventoryOfTheme tIOT = null;
		for(int i=0; i<inventoryOfThemes.Count; i++)
		{
			if (inventoryOfThemes [i].ThemeID == themeID) 
			{
				tIOT = inventoryOfThemes [i];
				break;
			}
		}

		if (tIOT == null) 
		{
			return null;
		}

		if (tIOT.groups == null || tIOT.groups.Count < 1) 
		{
			return null;
		}

		InventoryGroup tIG  = null;
		for (int i = 0; i < tIOT.groups.Count; i++) 
		{
			if (tIOT.groups [i].groupID == groupID) 
			{
				tIG = tIOT.groups [i];
				break;
			}
		}

		if (tIG == null) 
		{
			return null;
		}

		if (tIG.items == null || tIG.items.Count < 1) 
		{
			return null;
		}

		InventoryItem tII = null;
		for (int i = 0; i < tIG.items.Count; i++) 
		{
			if (tIG.items [i].itemID == itemID) 
			{
				tII = tIG.items [i];
				break;
			}
		}

		if (tII == null) 
		{
			return null;
		}
			
		return tII;
	}
		
	#endregion get method

	#region set method
	/// <param name="themeID">Theme ID.</param>
	/// <param name="groupID">Group ID.</param>
	/// <param name="itemID">Item ID.</param>
	public InventoryItem AddItem(int themeID, int groupID, int itemID)
	{
		// Get-or-create at every level: an existing item comes back unchanged, and only absent
		// nodes are built and appended.
		if(inventoryOfThemes == null)
			inventoryOfThemes = new List<InventoryOfTheme>();

		InventoryOfTheme tIOT = null;
		for(int i=0; i<inventoryOfThemes.Count; i++)
		{
			if (inventoryOfThemes [i].ThemeID == themeID) 
			{
				tIOT = inventoryOfThemes [i];
				break;
			}
		}

		if (tIOT == null) 
		{
			tIOT = new InventoryOfTheme ();
			tIOT.ThemeID = themeID;
			inventoryOfThemes.Add (tIOT);
		}

		if(tIOT.groups == null)
			tIOT.groups = new List<InventoryGroup>();

		InventoryGroup tIG  = null;
		for (int i = 0; i < tIOT.groups.Count; i++) 
		{
			if (tIOT.groups [i].groupID == groupID) 
			{
				tIG = tIOT.groups[i];
				break;
			}
		}

		if (tIG == null) 
		{
			tIG = new InventoryGroup ();
			tIG.groupID = groupID;
			tIOT.groups.Add (tIG);
		}

		if(tIG.items == null)
			tIG.items = new List<InventoryItem>();


		InventoryItem tII = null;
		for (int i = 0; i < tIG.items.Count; i++) 
		{
			if (tIG.items [i].itemID == itemID) 
			{
				tII = tIG.items[i];
				break;
			}
		}

		if (tII == null) 
		{
			// New items start at property_0 = 0 and property_1 = 1, so they add 0 × 1 = 0 to
			// getVisiterCount until property_0 is raised.
			tII = new InventoryItem();
			tII.itemID = itemID;
			tII.property_0 = 0;
			tII.property_1 = 1;
			tII.property_2 = 1;
			tIG.items.Add (tII);
		}

		return tII;
	}

	/// <param name="themeID">Theme ID.</param>
	/// <param name="groupID">Group ID.</param>
	/// <param name="itemID">Item ID.</param>
	public void SelectItem(int themeID, int groupID, int itemID)
	{
		// The group must already exist; getGroup returns null otherwise and this call throws
		// NullReferenceException.
		getGroup (themeID,groupID).SelectItem (itemID);
	}		
	#endregion 
}

[Serializable]
public class InventoryOfTheme
{
	public int ThemeID;
	public List<InventoryGroup> groups;

	public InventoryOfTheme()
	{
	}
}

[Serializable]
public class InventoryGroup
{
	public int groupID;
	public List<InventoryItem> items;

	public InventoryGroup()
	{
	}

	/// <summary>
	/// Select the item.
	/// </summary>
	/// <param name="itemID">Item ID.</param>
	public void SelectItem(int itemID)
	{
		// A group without an item list is left untouched.
		if (items == null) 
		{
			return;
		}

		// Every item is rewritten, so only the matching ID stays selected. An ID with no match
		// clears the whole group, and duplicate IDs are all selected.
		for (int i = 0; i < items.Count; i++) 
		{
			if (items [i].itemID == itemID) 
			{
				items [i].isSelected = true;
			} 
			else 
			{
				items [i].isSelected = false;
			}
		}
	}
}
