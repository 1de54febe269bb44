// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_package_purchase_info
{
	public string product_id;
	public bool is_already_purchase;
	public DateTime purchased_at;
}
