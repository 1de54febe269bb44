// Stand-in for the game's servers: the phone services' answers (store purchases of rubies and packages, pending store receipts, leaving the game).
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServerStandIn
{
	public partial class Account
	{
		/// <summary>The store orders this account was credited for (an order is credited once).</summary>
		public List<string> orders = new List<string>();
	}

	public partial class GameLogic
	{
		/// <summary>The answer to a store order that is not paid, not known or credited already.</summary>
		public const int OrderRefused = (int)eResultCode.INVALID_ERROR;

		/// <summary>The answer to a package bought up to its limit (ONCE, ACCOUNT, or MONTH within 30 days).</summary>
		public const int PackageLimitReached = (int)eResultCode.ALREADY_REGISTED;

		const string OrderPrefix = "order-";

		/// <summary>
		/// The store's paid orders, one id a line: the file the device stand-in keeps in the phone's data folder
		/// (device-store-orders.txt, beside the state file of a run); null or no file: the store was paid for none.
		/// </summary>
		public string PaidOrdersFile;

		partial void RegisterServices()
		{
			handlers[typeof(C2G_RequestPurchaseStoveIAP)]			= (a, p) => PurchaseStoveIAP(a, (C2G_RequestPurchaseStoveIAP)p);
			handlers[typeof(C2G_RequestPurchaseStovePackageItem)]	= (a, p) => PurchaseStovePackageItem(a, (C2G_RequestPurchaseStovePackageItem)p);
			handlers[typeof(C2G_RequestPurchasePayment)]			= (a, p) => PurchasePayment(a, (C2G_RequestPurchasePayment)p);
			handlers[typeof(C2G_RequestChangeAccountState)]			= (a, p) => ChangeAccountState(a);
		}

		/// <summary>
		/// The product a paid store order is for, or null when the order is not one the store was paid for or was
		/// credited before (on any account). The store's order ids name their product ("order-TICKS-PRODUCT"), which
		/// is what the store's order check tells the real server.
		/// </summary>
		string NewOrderProduct(string orderId)
		{
			if (string.IsNullOrEmpty(orderId) || !orderId.StartsWith(OrderPrefix, StringComparison.Ordinal)
				|| PaidOrdersFile == null || !File.Exists(PaidOrdersFile) || Array.IndexOf(File.ReadAllLines(PaidOrdersFile), orderId) < 0)
			{
				return null;
			}
			int dash = orderId.IndexOf('-', OrderPrefix.Length);
			if (dash < 0 || dash == orderId.Length - 1)
			{
				return null;
			}
			foreach (Account other in accountsByUsn.Values)
			{
				if (other.orders.Contains(orderId))
				{
					return null;
				}
			}
			return orderId.Substring(dash + 1);
		}

		/// <summary>A ruby product sold for money (exchange_type 0), or null.</summary>
		L_ShopItemInfo RubyProduct(string productId)
		{
			return data.shop.items.Find(i => i.product_id == productId && i.exchange_type == 0 && i.type == eGameMoneyType.RUBY);
		}

		/// <summary>Credits the rubies of a paid ruby order; the rubies of its product and their bonus.</summary>
		int CreditRubyOrder(Account account, string orderId)
		{
			L_ShopItemInfo product = RubyProduct(NewOrderProduct(orderId));
			if (product == null)
			{
				return OrderRefused;
			}
			account.orders.Add(orderId);
			account.ruby += product.data + product.bonus_data;
			return 0;
		}

		G2C_RequestPurchaseStoveIAPAck PurchaseStoveIAP(Account account, C2G_RequestPurchaseStoveIAP packet)
		{
			G2C_RequestPurchaseStoveIAPAck ack = new G2C_RequestPurchaseStoveIAPAck();
			ack.result_code		= CreditRubyOrder(account, packet.order_id);
			ack.result_message	= ack.result_code == 0 ? "OK" : "order refused";
			ack.result_ruby		= account.ruby;
			return ack;
		}

		/// <summary>A receipt the store still held (an order paid but not credited) is credited as a ruby order.</summary>
		G2C_RequestPurchasePaymentAck PurchasePayment(Account account, C2G_RequestPurchasePayment packet)
		{
			G2C_RequestPurchasePaymentAck ack = new G2C_RequestPurchasePaymentAck();
			ack.return_code	= CreditRubyOrder(account, packet.data_field);
			ack.result_ruby	= account.ruby;
			return ack;
		}

		G2C_RequestPurchaseStovePackageItemAck PurchaseStovePackageItem(Account account, C2G_RequestPurchaseStovePackageItem packet)
		{
			G2C_RequestPurchaseStovePackageItemAck ack = new G2C_RequestPurchaseStovePackageItemAck();
			string productId = NewOrderProduct(packet.order_id);
			L_ShopPackageItemInfo package = productId == null ? null : data.shop.packages.Find(p => p.product_id == productId);
			List<DateTime> times;
			account.purchases.TryGetValue(productId ?? string.Empty, out times);
			if (package == null)
			{
				ack.result_code		= OrderRefused;
				ack.result_message	= "order refused";
			}
			else if (IsLimitReached(package.purchase_limit, times))
			{
				ack.result_code		= PackageLimitReached;
				ack.result_message	= "package limit reached";
			}
			else
			{
				DateTime now = Now;
				account.orders.Add(packet.order_id);
				if (times == null)
				{
					times = new List<DateTime>();
					account.purchases[productId] = times;
				}
				times.Add(now);
				foreach (L_PackageData reward in package.package_data)
				{
					switch (reward.type)
					{
						case eGameMoneyType.RUBY:			account.ruby += reward.data;								break;
						case eGameMoneyType.GOLD:			account.AddGold(reward.data);								break;
						case eGameMoneyType.TICKET:			account.ticket += reward.data;								break;
						case eGameMoneyType.THEME:			AddTheme(account, reward.data);							break;
						case eGameMoneyType.GACHA_COUPON:	account.AddItem(eGameItemType.GACHA_COUPON, reward.data);	break;
					}
				}
				ack.result_code		= 0;
				ack.result_message	= "OK";
				ack.purchased_at	= now;
			}
			L_GameItemInfo coupon = account.Item(eGameItemType.GACHA_COUPON);
			ack.result_ruby			= account.ruby;
			ack.result_gold			= account.gold;
			ack.total_gold			= account.total_gold;
			ack.result_ticket		= account.ticket;
			ack.result_gacha_coupon	= coupon == null ? 0 : coupon.amount;
			return ack;
		}

		/// <summary>The player left the game (Stove unregister): the account is deleted; its login id starts anew.</summary>
		G2C_RequestChangeAccountStateAck ChangeAccountState(Account account)
		{
			accountsByUsn.Remove(account.usn);
			accountsByKey.Remove(account.connectionKey);
			G2C_RequestChangeAccountStateAck ack = new G2C_RequestChangeAccountStateAck();
			ack.result_code		= 0;
			ack.result_message	= "OK";
			return ack;
		}
	}
}
