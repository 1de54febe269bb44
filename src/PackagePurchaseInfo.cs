/*
 * Copies product id, purchase flag and purchase time from another instance.
 */
using System;

[Serializable]
public class PackagePurchaseInfo : L_package_purchase_info
{
	public void SetData(L_package_purchase_info info)
	{
		product_id = info.product_id;
		is_already_purchase = info.is_already_purchase;
		purchased_at = info.purchased_at;
	}
}
