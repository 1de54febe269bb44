// Stand-in for the game's servers: the shop's answers (themes, shop items for rubies or gold, game items), computed from the account and the price data.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	public partial class GameLogic
	{
		/// <summary>A key purchase while the keys are full (the heart tab shows the code in txtChargeShopFailedToBuy).</summary>
		public const int KeysFull = 10301;

		partial void RegisterShop()
		{
			handlers[typeof(C2G_RequestPurchaseTheme)]		= (a, p) => PurchaseTheme(a, (C2G_RequestPurchaseTheme)p);
			handlers[typeof(C2G_RequestPurchaseItem)]		= (a, p) => PurchaseItem(a, (C2G_RequestPurchaseItem)p);
			handlers[typeof(C2G_RequestPurchaseGameItem)]	= (a, p) => PurchaseGameItem(a, (C2G_RequestPurchaseGameItem)p);
		}

		/// <summary>A theme for its purchase_type and purchase_value, once its open date (created_at) has come.</summary>
		G2C_RequestPurchaseThemeAck PurchaseTheme(Account account, C2G_RequestPurchaseTheme packet)
		{
			G2C_RequestPurchaseThemeAck ack = new G2C_RequestPurchaseThemeAck();
			L_ThemeData theme = data.Theme(packet.theme_idx);
			if (theme == null || theme.created_at > Now)
			{
				ack.result_code = eResultCode.INVALID_ERROR;
			}
			else if (account.themes.Exists(t => t.theme_idx == theme.theme_idx))
			{
				ack.result_code = eResultCode.ALREADY_REGISTED;
			}
			else
			{
				ack.result_code = Pay(account, theme.purchase_type, theme.purchase_value);
				if (ack.result_code == eResultCode.SUCCESS)
				{
					AddTheme(account, theme.theme_idx);
				}
			}
			ack.result_gold	= account.gold;
			ack.result_ruby	= account.ruby;
			return ack;
		}

		/// <summary>
		/// A shop item bought with game money (exchange_type 1): its price in the money its currency_string names, for
		/// data + bonus_data gold or keys, or the theme its data names. Real-money items go through the store (Stove).
		/// </summary>
		G2C_RequestPurchaseItemAck PurchaseItem(Account account, C2G_RequestPurchaseItem packet)
		{
			DateTime now = Now;
			Recharge(account, now);
			G2C_RequestPurchaseItemAck ack = new G2C_RequestPurchaseItemAck();
			L_ShopItemInfo item = data.shop.items.Find(i => i.product_id == packet.item_id);
			eGameMoneyType currency;
			int code;
			if (item == null || item.exchange_type != 1 || !Enum.TryParse(item.currency_string, out currency))
			{
				code = (int)eResultCode.INVALID_ERROR;
			}
			else if (item.type == eGameMoneyType.TICKET && account.ticket >= data.settings.max_oxygen)
			{
				code = KeysFull;
			}
			else if (item.type == eGameMoneyType.THEME && account.themes.Exists(t => t.theme_idx == item.data))
			{
				code = (int)eResultCode.ALREADY_REGISTED;
			}
			else if (item.type != eGameMoneyType.GOLD && item.type != eGameMoneyType.TICKET && item.type != eGameMoneyType.THEME)
			{
				code = (int)eResultCode.INVALID_ERROR;
			}
			else
			{
				code = (int)Pay(account, currency, (int)item.price);
			}
			if (code == 0)
			{
				int amount = item.data + item.bonus_data;
				switch (item.type)
				{
					case eGameMoneyType.GOLD:
						account.AddGold(amount);
						break;
					case eGameMoneyType.TICKET:
						account.ticket += amount;
						// Full keys stop the recharge clock; it starts again from the next use.
						if (account.ticket >= data.settings.max_oxygen)
						{
							account.ticket_at = now;
						}
						break;
					case eGameMoneyType.THEME:
						AddTheme(account, item.data);
						break;
				}
			}
			ack.result_code			= code;
			ack.result_message		= code == 0 ? "OK" : code == KeysFull ? "keys full" : ((eResultCode)code).ToString();
			ack.result_ruby			= account.ruby;
			ack.result_gold			= account.gold;
			ack.result_total_gold	= account.total_gold;
			ack.result_ticket		= account.ticket;
			ack.ticket_at			= account.ticket_at;
			return ack;
		}

		/// <summary>Game items by price tag: each entry's amount must be one of the item's tags; all are paid or none.</summary>
		G2C_RequestPurchaseGameItemAck PurchaseGameItem(Account account, C2G_RequestPurchaseGameItem packet)
		{
			Recharge(account, Now);
			G2C_RequestPurchaseGameItemAck ack = new G2C_RequestPurchaseGameItemAck();
			Dictionary<eGameMoneyType, int> costs = new Dictionary<eGameMoneyType, int>();
			ack.result_code = eResultCode.SUCCESS;
			List<L_purchaseGameItem> list = packet.purchase_list ?? new List<L_purchaseGameItem>();
			foreach (L_purchaseGameItem entry in list)
			{
				L_GameItemData config = data.items.Find(i => i.item_idx == entry.item_idx);
				L_priceTag tag = config == null ? null : config.purchase_value.Find(t => t.amount == entry.amount);
				if (tag == null)
				{
					ack.result_code = eResultCode.INVALID_ERROR;
					break;
				}
				int sum;
				costs.TryGetValue(config.purchase_type, out sum);
				costs[config.purchase_type] = sum + tag.value;
			}
			if (list.Count == 0)
			{
				ack.result_code = eResultCode.INVALID_ERROR;
			}
			foreach (KeyValuePair<eGameMoneyType, int> cost in costs)
			{
				if (ack.result_code == eResultCode.SUCCESS)
				{
					ack.result_code = Shortage(account, cost.Key, cost.Value);
				}
			}
			if (ack.result_code == eResultCode.SUCCESS)
			{
				foreach (KeyValuePair<eGameMoneyType, int> cost in costs)
				{
					Pay(account, cost.Key, cost.Value);
				}
				foreach (L_purchaseGameItem entry in list)
				{
					account.AddItem(entry.item_idx, entry.amount);
				}
			}
			ack.inventory		= account.items.ConvertAll(Copy);
			ack.result_ruby		= account.ruby;
			ack.result_gold		= account.gold;
			ack.result_ticket	= account.ticket;
			return ack;
		}

		/// <summary>Takes the price (a negative one gives back) when the account has it; else the shortage code the screens handle (RetroUtil.NotEnoughtPopup).</summary>
		eResultCode Pay(Account account, eGameMoneyType type, int price)
		{
			eResultCode code = Shortage(account, type, price);
			if (code != eResultCode.SUCCESS)
			{
				return code;
			}
			switch (type)
			{
				case eGameMoneyType.GOLD:	account.gold	-= price;	break;
				case eGameMoneyType.RUBY:	account.ruby	-= price;	break;
				case eGameMoneyType.TICKET:
					if (account.ticket >= data.settings.max_oxygen && account.ticket - price < data.settings.max_oxygen)
					{
						account.ticket_at = Now;
					}
					account.ticket -= price;
					break;
			}
			return eResultCode.SUCCESS;
		}

		static eResultCode Shortage(Account account, eGameMoneyType type, int price)
		{
			switch (type)
			{
				case eGameMoneyType.NONE:	return eResultCode.SUCCESS;
				case eGameMoneyType.GOLD:	return account.gold >= price ? eResultCode.SUCCESS : eResultCode.N_ENOUGH_GOLD;
				case eGameMoneyType.RUBY:	return account.ruby >= price ? eResultCode.SUCCESS : eResultCode.N_ENOUGH_RUBY;
				case eGameMoneyType.TICKET:	return account.ticket >= price ? eResultCode.SUCCESS : eResultCode.N_ENOUGH_TICKET;
				default:					return eResultCode.INVALID_ERROR;
			}
		}
	}
}
