// Data record of the server packets, written from its callers.
using System;
using System.Collections.Generic;

[Serializable]
public class L_GameItemData
{
	public eGameItemType item_idx;
	public string name;
	public eGameMoneyType purchase_type;
	public List<L_priceTag> purchase_value;
	public int data1;
	public int data2;
}
