// Stand-in for the game's servers: one player's state, kept in memory.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	public partial class Account
	{
		/// <summary>The login id: C2L_Login.usn (Stove member number or device id), else device_serial.</summary>
		public string usn;
		public int userIndex;
		public long nickname_no;
		/// <summary>Empty until the player chooses one (the nickname popup opens while it is empty).</summary>
		public string nickname = string.Empty;
		public string profile_img_url = string.Empty;
		public int gold;
		public int ruby;
		/// <summary>All gold ever earned.</summary>
		public int total_gold;
		/// <summary>Keys; ticket_at is the start of the running recharge interval.</summary>
		public int ticket;
		public DateTime ticket_at;
		public List<L_MyTheme> themes = new List<L_MyTheme>();
		public List<L_MyStruct> structs = new List<L_MyStruct>();
		public List<L_GameItemInfo> items = new List<L_GameItemInfo>();
		public List<L_MailInfo> mails = new List<L_MailInfo>();
		public long nextMailSeq = 1;
		public List<Friend> friends = new List<Friend>();
		public int play_count;
		public int today_play_count;
		public byte today_reward_count;
		/// <summary>The attendance roulette: the box drawn at the first login of the day (1-based), and whether this login drew it.</summary>
		public int roulett_idx;
		public bool is_get_login_reward;
		public bool is_already_recommend_friend;
		public DateTime created_at;
		public DateTime last_login;
		/// <summary>Bought packages: product_id to the times of purchase.</summary>
		public Dictionary<string, List<DateTime>> purchases = new Dictionary<string, List<DateTime>>();
		/// <summary>The key of the game-server connection, given by the last login.</summary>
		public long connectionKey;

		public L_GameItemInfo Item(eGameItemType itemIdx)
		{
			return items.Find(i => i.item_idx == itemIdx);
		}

		public void AddItem(eGameItemType itemIdx, int amount)
		{
			L_GameItemInfo item = Item(itemIdx);
			if (item == null)
			{
				item = new L_GameItemInfo();
				item.item_idx = itemIdx;
				items.Add(item);
			}
			item.amount += amount;
		}

		public void AddGold(int amount)
		{
			gold += amount;
			if (amount > 0)
			{
				total_gold += amount;
			}
		}
	}

	public class Friend
	{
		public long nickname_no;
		/// <summary>1 friend, 4 asks to be a friend, 5 suggested (L_FriendProfileInfo.status).</summary>
		public int status;
		/// <summary>When a key was last sent to this friend (one a day).</summary>
		public DateTime ticket_sent_at;
	}
}
