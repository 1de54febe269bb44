// Stand-in for the game's servers: the admin console's orders (C2G_RequestAdminOrder), carried out on the account.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	public partial class GameLogic
	{
		partial void RegisterAdmin()
		{
			handlers[typeof(C2G_RequestAdminOrder)] = (a, p) => AdminOrder(a, (C2G_RequestAdminOrder)p);
		}

		/// <summary>
		/// Carries out an order of eAdminOrder with its parameters and answers with the account's state; an unknown
		/// order, a wrong number of parameters or a value out of range changes nothing and answers INVALID_ERROR.
		/// </summary>
		G2C_RequestAdminOrderAck AdminOrder(Account account, C2G_RequestAdminOrder packet)
		{
			G2C_RequestAdminOrderAck ack = new G2C_RequestAdminOrderAck();
			eAdminOrder order;
			List<int> p = packet.parameter ?? new List<int>();
			bool done = Enum.TryParse(packet.order, out order) && Enum.IsDefined(typeof(eAdminOrder), order) && Carry(account, order, p);
			ack.result_code = done ? eResultCode.SUCCESS : eResultCode.INVALID_ERROR;
			int min, max;
			LevelRange(account, out min, out max);
			ack.diamond						= account.ruby;
			ack.gold						= account.gold;
			ack.ticket						= account.ticket;
			ack.ticket_recharged_at			= account.ticket_at;
			ack.min_level					= min;
			ack.max_level					= max;
			ack.today_play_count			= account.today_play_count;
			ack.today_reward_count			= account.today_reward_count;
			ack.is_already_recommend_friend	= account.is_already_recommend_friend;
			ack.is_create_new				= account.nickname.Length == 0;
			ack.is_get_login_reward			= account.is_get_login_reward;
			ack.theme_info					= account.themes.ConvertAll(Copy);
			ack.struct_info					= account.structs.ConvertAll(Copy);
			ack.mail_info					= account.mails.ConvertAll(Copy);
			return ack;
		}

		bool Carry(Account account, eAdminOrder order, List<int> p)
		{
			DateTime now = Now;
			switch (order)
			{
				case eAdminOrder.ClearMailBox:
					if (p.Count != 0)
					{
						return false;
					}
					account.mails.Clear();
					return true;
				case eAdminOrder.ChangeGold:
					if (p.Count != 1 || p[0] < 0)
					{
						return false;
					}
					account.AddGold(p[0] - account.gold);
					return true;
				case eAdminOrder.ChangeRuby:
					if (p.Count != 1 || p[0] < 0)
					{
						return false;
					}
					account.ruby = p[0];
					return true;
				case eAdminOrder.ChangeHeart:
					// "h": the keys full; "h N": N keys. The recharge interval starts again.
					if (p.Count > 1 || (p.Count == 1 && p[0] < 0))
					{
						return false;
					}
					account.ticket		= p.Count == 1 ? p[0] : data.settings.max_oxygen;
					account.ticket_at	= now;
					return true;
				case eAdminOrder.ResetFriendReward:
					// The friends' rewards start again: the recommended-friend reward and today's key to each friend.
					if (p.Count != 0)
					{
						return false;
					}
					account.is_already_recommend_friend = false;
					ResetKeysSent(account);
					return true;
				case eAdminOrder.GetDummyMail:
					// N mails like those of a new account's mailbox (mails.json), in turn.
					if (p.Count != 1 || p[0] < 0 || (p[0] > 0 && data.mails.Count == 0))
					{
						return false;
					}
					for (int i = 0; i < p[0]; i++)
					{
						MailTemplate template = data.mails[i % data.mails.Count];
						AddMail(account, template.mail_type, template.mail_value, template.data, template.friend_nickname, now, now.AddDays(template.days));
					}
					return true;
				case eAdminOrder.GetGacha:
					// "i S I L": the account owns item I of decoration S, at level L (one not owned is added, as a draw adds it).
					return p.Count == 3 && SetStruct(account, p[0], p[1], p[2]);
				case eAdminOrder.GetNextLevel:
					// Changes nothing: the answer carries the range of levels the account's songs are played at.
					return p.Count == 0;
				case eAdminOrder.ChangePig:
					// "p N": today's plays counted for the pig are N; "p": the pig of today starts again, and today's
					// keys to friends may be sent again.
					if (p.Count > 1 || (p.Count == 1 && p[0] < 0))
					{
						return false;
					}
					if (p.Count == 1)
					{
						account.today_play_count = p[0];
					}
					else
					{
						account.today_play_count	= 0;
						account.today_reward_count	= 0;
						ResetKeysSent(account);
					}
					return true;
				case eAdminOrder.GetInGameItem:
					// "z T N": N more game items of type T (N may be negative, down to none).
					if (p.Count != 2 || !data.items.Exists(i => (int)i.item_idx == p[0]))
					{
						return false;
					}
					L_GameItemInfo item = account.Item((eGameItemType)p[0]);
					if ((item == null ? 0 : item.amount) + p[1] < 0)
					{
						return false;
					}
					account.AddItem((eGameItemType)p[0], p[1]);
					return true;
				default:
					return false;
			}
		}

		static void ResetKeysSent(Account account)
		{
			foreach (Friend friend in account.friends)
			{
				friend.ticket_sent_at = DateTime.MinValue;
			}
		}

		bool SetStruct(Account account, int structIdx, int itemIdx, int level)
		{
			L_StructData piece = data.structs.Find(s => s.struct_idx == structIdx);
			if (piece == null || piece.item_info == null || !piece.item_info.Exists(i => i.item_idx == itemIdx) || level < 1)
			{
				return false;
			}
			L_MyStruct mine = account.structs.Find(s => s.struct_idx == structIdx && s.item_idx == itemIdx);
			if (mine == null)
			{
				mine = new L_MyStruct();
				mine.struct_idx	= structIdx;
				mine.item_idx	= itemIdx;
				account.structs.Add(mine);
			}
			mine.level = level;
			return true;
		}

		/// <summary>The lowest and highest level of the songs of the account's themes (0 when it has none).</summary>
		void LevelRange(Account account, out int min, out int max)
		{
			min = 0;
			max = 0;
			bool any = false;
			foreach (L_MusicData song in data.music)
			{
				if (song.level == null || !account.themes.Exists(t => t.theme_idx == song.theme_idx))
				{
					continue;
				}
				foreach (int level in song.level)
				{
					min = any ? Math.Min(min, level) : level;
					max = any ? Math.Max(max, level) : level;
					any = true;
				}
			}
		}
	}
}
