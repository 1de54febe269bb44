/*
 * Fills a shop item either from a server packet or from store data.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopItemInfo : L_ShopItemInfo
{
  public ShopItemInfo ()
  {
  }

  public void SetData (L_ShopItemInfo packet)
  {
    product_id = packet.product_id;
	  market_item_id = packet.market_item_id;
    product_name = packet.product_name;
    exchange_type = packet.exchange_type;
    price = packet.price;
    currency_string = packet.currency_string;
    type = packet.type;
    data = packet.data;
    bonus_data = packet.bonus_data;
    event_idx = packet.event_idx;
  }

  /// <summary>
  /// The store overload leaves exchange_type, type, bonus_data and event_idx unchanged, casts price
  /// to float and truncates amount to an int in data.
  /// </summary>
  public void SetData(StoveShopData stoveData)
  {
    product_id = stoveData.item_id;
    market_item_id = stoveData.market_item_id;
    product_name = stoveData.name;
    price = (float)stoveData.price;
    currency_string = stoveData.currency;
    data = (int)stoveData.amount;
  }
}
