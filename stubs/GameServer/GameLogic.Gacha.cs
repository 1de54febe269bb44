// Stand-in for the game's servers: the gacha (a decoration drawn from the theme's table, for its price or a coupon) and the theme slots.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	/// <summary>gacha.json: the decorations a theme's gacha machine holds, each with its weight in the draw.</summary>
	public class GachaTable
	{
		public int theme_idx;
		public List<GachaEntry> items = new List<GachaEntry>();
	}

	public class GachaEntry
	{
		public int struct_idx;
		public int item_idx;
		public int weight;
	}

	public partial class GameData
	{
		public List<GachaTable> gacha;
	}

	public partial class Account
	{
		/// <summary>Draws made so far (G2C_RequestPurchaseGachaAck.total_try_gacha); with nickname_no it seeds the next draw.</summary>
		public int total_try_gacha;
	}

	public partial class GameLogic
	{
		partial void RegisterGacha()
		{
			handlers[typeof(C2G_RequestPurchaseGacha)]	= (a, p) => PurchaseGacha(a, (C2G_RequestPurchaseGacha)p);
			handlers[typeof(C2G_RequestThemeSlotSet)]	= (a, p) => ThemeSlotSet(a, (C2G_RequestThemeSlotSet)p);
		}

		/// <summary>
		/// One draw on an owned theme: a gacha coupon pays when the account has one, else the theme's gacha price.
		/// The decoration is the account's from then on; one it had already gives back half the theme's price, whatever paid.
		/// </summary>
		G2C_RequestPurchaseGachaAck PurchaseGacha(Account account, C2G_RequestPurchaseGacha packet)
		{
			G2C_RequestPurchaseGachaAck ack = new G2C_RequestPurchaseGachaAck();
			L_ThemeData theme = data.Theme(packet.theme_idx);
			GachaTable table = data.gacha.Find(t => t.theme_idx == packet.theme_idx);
			L_GameItemInfo coupon = account.Item(eGameItemType.GACHA_COUPON);
			bool byCoupon = coupon != null && coupon.amount > 0;
			ack.result_code = eResultCode.SUCCESS;
			if (theme == null || table == null || table.items.Count == 0 || !account.themes.Exists(t => t.theme_idx == packet.theme_idx))
			{
				ack.result_code = eResultCode.INVALID_ERROR;
			}
			else if (byCoupon)
			{
				coupon.amount--;
			}
			else
			{
				ack.result_code = Pay(account, theme.gacha_type, theme.gacha_value);
			}
			if (ack.result_code == eResultCode.SUCCESS)
			{
				GachaEntry drawn = Draw(account, table);
				ack.struct_idx	= drawn.struct_idx;
				ack.item_idx	= drawn.item_idx;
				ack.is_exist	= account.structs.Exists(s => s.struct_idx == drawn.struct_idx && s.item_idx == drawn.item_idx);
				if (!ack.is_exist)
				{
					account.structs.Add(new L_MyStruct { struct_idx = drawn.struct_idx, item_idx = drawn.item_idx, level = 1 });
				}
				else
				{
					Pay(account, theme.gacha_type, -( theme.gacha_value / 2 ));
				}
				account.total_try_gacha++;
			}
			ack.result_gold			= account.gold;
			ack.result_gacha_coupon	= coupon == null ? 0 : coupon.amount;
			ack.total_try_gacha		= account.total_try_gacha;
			return ack;
		}

		/// <summary>A draw weighted by the table; the account's own sequence (seeded by its number and its draws), so it can be replayed.</summary>
		static GachaEntry Draw(Account account, GachaTable table)
		{
			int total = 0;
			foreach (GachaEntry entry in table.items)
			{
				total += entry.weight;
			}
			int pick = new Random(unchecked((int)account.nickname_no * 7919 + account.total_try_gacha)).Next(Math.Max(total, 1));
			foreach (GachaEntry entry in table.items)
			{
				pick -= entry.weight;
				if (pick < 0)
				{
					return entry;
				}
			}
			return table.items[table.items.Count - 1];
		}

		/// <summary>
		/// The decorations placed in an owned theme: two hex digits a slot (MyTheme.theme_slot), each 0 (empty) or a
		/// decoration the account owns of that slot's piece.
		/// </summary>
		G2C_RequestThemeSlotSetAck ThemeSlotSet(Account account, C2G_RequestThemeSlotSet packet)
		{
			G2C_RequestThemeSlotSetAck ack = new G2C_RequestThemeSlotSetAck();
			ack.result_code = eResultCode.INVALID_ERROR;
			L_MyTheme mine = account.themes.Find(t => t.theme_idx == packet.theme_idx);
			L_ThemeData theme = data.Theme(packet.theme_idx);
			string slots = packet.set_slot ?? string.Empty;
			if (mine == null || theme == null || slots.Length != theme.slot_count * 2)
			{
				return ack;
			}
			for (int slot = 1; slot <= theme.slot_count; slot++)
			{
				int itemIdx;
				if (!int.TryParse(slots.Substring(slot * 2 - 2, 2), System.Globalization.NumberStyles.HexNumber, null, out itemIdx))
				{
					return ack;
				}
				L_StructData piece = data.structs.Find(s => s.used_theme == packet.theme_idx && s.slot_number == slot);
				if (itemIdx != 0 && ( piece == null || !account.structs.Exists(s => s.struct_idx == piece.struct_idx && s.item_idx == itemIdx) ))
				{
					return ack;
				}
			}
			mine.theme_slot = slots;
			ack.result_code = eResultCode.SUCCESS;
			return ack;
		}
	}
}
