// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_ShopItemInfo
{
	public string product_id;
	public string market_item_id;
	public string product_name;
	public int exchange_type;
	public float price;
	public string currency_string;
	public eGameMoneyType type;
	public int data;
	public int bonus_data;
	public int event_idx;
}
