// Data record of the server packets, written from its callers.
using System;
using System.Collections.Generic;

[Serializable]
public class L_ShopPackageItemInfo
{
	public int package_idx;
	public string market_item_id;
	public string product_id;
	public string product_name;
	public int exchange_type;
	public float price;
	public string currency_string;
	public int event_idx;
	public ePurchaseLimitType purchase_limit;
	public eGameMoneyType type;
	public List<L_PackageData> package_data;
}
