// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_GameItemInfo
{
	public eGameItemType item_idx;
	public int amount;
	public DateTime end_at;
}
