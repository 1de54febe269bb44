// The game's inventory item (UserInventory): item id, selection and three numeric properties.
using System;

[Serializable]
public class InventoryItem
{
	public int itemID;
	public bool isSelected;
	public int property_0;
	public int property_1;
	public int property_2;
}
