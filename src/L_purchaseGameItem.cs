// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_purchaseGameItem
{
	public eGameItemType item_idx;
	public int amount;
}
