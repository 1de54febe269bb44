/*
 * Mirrors shop package packets, wrapping each raw package entry in a PackageData so the contents
 * are also available as package_data_list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PackageData : L_PackageData
{
  public PackageData ()
  {
  }
  
  public void SetData (L_PackageData packet)
  {
    type = packet.type;
    data = packet.data;
  }
}

[Serializable]
public class ShopPackageItemInfo : L_ShopPackageItemInfo
{
  public List<PackageData> package_data_list = new List<PackageData> ();


  public ShopPackageItemInfo ()
  {
  }
  
  public void SetData (L_ShopPackageItemInfo packet)
  {
    package_idx = packet.package_idx;
	market_item_id = packet.market_item_id;
    product_id = packet.product_id;
    product_name = packet.product_name;
    exchange_type = packet.exchange_type;
    price = packet.price;
    currency_string = packet.currency_string;
    event_idx = packet.event_idx;
    purchase_limit = packet.purchase_limit;
    type = packet.type;
    package_data = packet.package_data;

    // The list is appended to, not cleared, so each SetData call adds one wrapper per entry in
    // package_data.
    for (int i = 0; i < package_data.Count; i++) {
      PackageData data = new PackageData();
      data.SetData(package_data[i]);
      package_data_list.Add(data);
    }
  }

  /// <summary>
  /// Only the store fields are set; package_idx, purchase_limit, the package contents and the other
  /// packet fields keep their values.
  /// </summary>
  public void SetData(StoveShopData stoveData)
  {
    market_item_id = stoveData.market_item_id;
    product_id = stoveData.item_id;
    product_name = stoveData.name;
    price = (float)stoveData.price;
    currency_string = stoveData.currency;
  }
}
