// Stand-in for the game's servers: the accounts and the answer to each packet, computed from the state, the request and the data files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;

namespace GameServerStandIn
{
	public partial class GameLogic
	{
		// Nickname errors (Load.G2C_RequestUpdateNickNameAckHandler shows TextManager text <code> and reopens the popup).
		public const int NicknameTaken = 10102;
		public const int NicknameBadLength = 10106;
		public const int NicknameBanned = 10107;

		public readonly GameData data;
		readonly object sync = new object();
		readonly Dictionary<string, Account> accountsByUsn = new Dictionary<string, Account>();
		readonly Dictionary<long, Account> accountsByKey = new Dictionary<long, Account>();
		readonly Dictionary<Type, Func<Account, object, object>> handlers = new Dictionary<Type, Func<Account, object, object>>();
		readonly Random random = new Random();
		long nextNicknameNo = 100001;
		// A new account's number: never one of another account, also after an account is deleted.
		int nextUserIndex = 1;

		/// <summary>The game server's port, told to the client in the login ack.</summary>
		public int GamePort;

		public GameLogic(GameData data)
		{
			this.data = data;
			handlers[typeof(C2G_RequestUpdateNickName)]		= (a, p) => UpdateNickName(a, (C2G_RequestUpdateNickName)p);
			handlers[typeof(C2G_RequestGameConfig)]			= (a, p) => GameConfig(a);
			handlers[typeof(C2G_RequestGetMailData)]		= (a, p) => MailData(a);
			handlers[typeof(C2G_RequestGetFriendData)]		= (a, p) => FriendData(a);
			handlers[typeof(C2G_RequestPurchasablePackage)]	= (a, p) => PurchasablePackage(a, (C2G_RequestPurchasablePackage)p);
			// The answers of each part of the game, in GameLogic.<part>.cs.
			RegisterPlay();
			RegisterShop();
			RegisterGacha();
			RegisterLobby();
			RegisterFriends();
			RegisterServices();
			RegisterAdmin();
		}

		partial void RegisterPlay();
		partial void RegisterShop();
		partial void RegisterGacha();
		partial void RegisterLobby();
		partial void RegisterFriends();
		partial void RegisterServices();
		partial void RegisterAdmin();

		/// <summary>The time the server goes by (local time, as the client's clock).</summary>
		public static DateTime Now
		{
			get { return DateTime.Now; }
		}

		// ---- login ----

		/// <summary>Finds or creates the account of a login and answers with its state and the game server's address.</summary>
		public L2C_LoginAck Login(C2L_Login packet)
		{
			lock (sync)
			{
				DateTime now = Now;
				string usn = string.IsNullOrEmpty(packet.usn) ? packet.device_serial : packet.usn;
				Account account;
				if (!accountsByUsn.TryGetValue(usn ?? string.Empty, out account))
				{
					account = NewAccount(usn ?? string.Empty, now);
				}
				accountsByKey.Remove(account.connectionKey);
				do
				{
					account.connectionKey = random.NextInt64(1, long.MaxValue);
				}
				while (accountsByKey.ContainsKey(account.connectionKey));
				accountsByKey[account.connectionKey] = account;

				Recharge(account, now);
				account.is_get_login_reward = false;
				if (account.last_login.Date != now.Date)
				{
					account.today_play_count	= 0;
					account.today_reward_count	= 0;
					DrawAttendance(account);
				}
				account.last_login = now;

				L2C_LoginAck ack = new L2C_LoginAck();
				ack.return_code			= 0;
				ack.userIndex			= account.userIndex;
				ack.connectionKey		= account.connectionKey;
				ack.hostIp				= IPAddress.Loopback;
				ack.port				= (short)(ushort)GamePort;
				ack.server_time			= now;
				ack.is_OldVersion		= IsOlder(packet.game_version, data.settings.min_game_version);
				ack.redirectURL			= data.settings.redirect_url;
				// An account is new until the player has chosen a nickname.
				ack.bCreateNew			= account.nickname.Length == 0;
				ack.nickname			= account.nickname;
				ack.nickname_no			= account.nickname_no;
				ack.ruby				= account.ruby;
				ack.gold				= account.gold;
				ack.total_gold			= account.total_gold;
				ack.ticket				= account.ticket;
				ack.ticket_recharged_at	= account.ticket_at;
				ack.today_play_count	= account.today_play_count;
				ack.today_reward_count	= account.today_reward_count;
				ack.roulett_idx			= account.roulett_idx;
				ack.is_get_login_reward	= account.is_get_login_reward;
				ack.drop_at				= DateTime.MinValue;
				ack.max_reward_value	= 0;
				ack.total_reward_value	= 0;
				ack.is_already_recommend_friend	= account.is_already_recommend_friend;
				ack.theme_info			= account.themes.ConvertAll(Copy);
				ack.struct_info			= account.structs.ConvertAll(Copy);
				ack.normal_inventory	= account.items.ConvertAll(Copy);
				return ack;
			}
		}

		/// <summary>The account that logged in with this connection key, or null.</summary>
		public Account AccountByKey(long connectionKey)
		{
			lock (sync)
			{
				Account account;
				accountsByKey.TryGetValue(connectionKey, out account);
				return account;
			}
		}

		/// <summary>The account of a login id, or null.</summary>
		public Account AccountByUsn(string usn)
		{
			lock (sync)
			{
				Account account;
				accountsByUsn.TryGetValue(usn, out account);
				return account;
			}
		}

		static readonly JsonSerializerOptions stateJson = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>Reads the accounts written by SaveState (their connection keys are renewed at the next login).</summary>
		public void LoadState(string path)
		{
			lock (sync)
			{
				foreach (Account account in JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(path), stateJson))
				{
					accountsByUsn[account.usn] = account;
					nextNicknameNo = Math.Max(nextNicknameNo, account.nickname_no + 1);
					nextUserIndex = Math.Max(nextUserIndex, account.userIndex + 1);
				}
			}
		}

		/// <summary>Writes all accounts as JSON, through a temporary file so that the file is always whole.</summary>
		public void SaveState(string path)
		{
			lock (sync)
			{
				string temp = path + ".tmp";
				File.WriteAllText(temp, JsonSerializer.Serialize(new List<Account>(accountsByUsn.Values), stateJson));
				File.Move(temp, path, true);
			}
		}

		/// <summary>True when a game packet of this type has an answer.</summary>
		public bool Handles(Type packetType)
		{
			return handlers.ContainsKey(packetType);
		}

		/// <summary>The answer to a game packet of a logged-in account (null when it has none).</summary>
		public object Handle(Account account, object packet)
		{
			Func<Account, object, object> handler;
			if (!handlers.TryGetValue(packet.GetType(), out handler))
			{
				return null;
			}
			lock (sync)
			{
				return handler(account, packet);
			}
		}

		Account NewAccount(string usn, DateTime now)
		{
			NewAccount start = data.settings.new_account;
			Account account = new Account();
			account.usn			= usn;
			account.userIndex	= nextUserIndex++;
			account.nickname_no	= nextNicknameNo++;
			account.gold		= start.gold;
			account.total_gold	= start.gold;
			account.ruby		= start.ruby;
			account.ticket		= data.settings.max_oxygen;
			account.ticket_at	= now;
			account.created_at	= now;
			account.last_login	= DateTime.MinValue;
			foreach (int themeIdx in start.themes)
			{
				AddTheme(account, themeIdx);
			}
			foreach (L_GameItemInfo item in start.items)
			{
				account.AddItem(item.item_idx, item.amount);
			}
			account.structs.AddRange(start.structs.ConvertAll(Copy));
			foreach (MailTemplate template in data.mails)
			{
				AddMail(account, template.mail_type, template.mail_value, template.data, template.friend_nickname, now, now.AddDays(template.days));
			}
			foreach (OtherUser user in data.users)
			{
				Friend friend = new Friend();
				friend.nickname_no	= user.nickname_no;
				friend.status		= user.status;
				account.friends.Add(friend);
			}
			accountsByUsn[usn] = account;
			return account;
		}

		/// <summary>Gives a theme with its default slots, and the piece equipped in each slot (as the client's addNewTheme does).</summary>
		public void AddTheme(Account account, int themeIdx)
		{
			L_ThemeData theme = data.Theme(themeIdx);
			if (theme == null || account.themes.Exists(t => t.theme_idx == themeIdx))
			{
				return;
			}
			L_MyTheme mine = new L_MyTheme();
			mine.theme_idx	= themeIdx;
			mine.theme_slot	= theme.default_slot;
			account.themes.Add(mine);
			for (int slot = 1; slot <= theme.slot_count; slot++)
			{
				L_StructData piece = data.structs.Find(s => s.used_theme == themeIdx && s.slot_number == slot);
				if (piece == null)
				{
					continue;
				}
				int itemIdx = 0;
				if (theme.default_slot != null && theme.default_slot.Length >= slot * 2)
				{
					itemIdx = Convert.ToInt32(theme.default_slot.Substring(slot * 2 - 2, 2), 16);
				}
				L_MyStruct myStruct = new L_MyStruct();
				myStruct.struct_idx	= piece.struct_idx;
				myStruct.item_idx	= itemIdx;
				myStruct.level		= 1;
				account.structs.Add(myStruct);
			}
		}

		public L_MailInfo AddMail(Account account, eMailType type, int value, string mailData, string from, DateTime createdAt, DateTime endAt)
		{
			L_MailInfo mail = new L_MailInfo();
			mail.mail_seq			= account.nextMailSeq++;
			mail.mail_type			= type;
			mail.mail_value			= value;
			mail.data				= mailData ?? string.Empty;
			mail.friend_nickname	= from ?? string.Empty;
			mail.created_at			= createdAt;
			mail.end_at				= endAt;
			account.mails.Add(mail);
			return mail;
		}

		/// <summary>Adds the keys recharged since ticket_at, one per recharge_second, up to max_oxygen.</summary>
		public void Recharge(Account account, DateTime now)
		{
			int max = data.settings.max_oxygen;
			int interval = data.settings.recharge_second;
			if (account.ticket >= max || interval <= 0)
			{
				return;
			}
			int count = (int)( ( now - account.ticket_at ).TotalSeconds / interval );
			if (count <= 0)
			{
				return;
			}
			if (account.ticket + count >= max)
			{
				account.ticket		= max;
				account.ticket_at	= now;
			}
			else
			{
				account.ticket		+= count;
				account.ticket_at	= account.ticket_at.AddSeconds((double)count * interval);
			}
		}

		// The first login of a day spins the attendance roulette (weighted by win_percent) and pays its box.
		void DrawAttendance(Account account)
		{
			float total = 0f;
			foreach (L_RoulettData box in data.roulette)
			{
				total += box.win_percent;
			}
			if (total <= 0f)
			{
				return;
			}
			// Repeatable: the account's own draw for the day (its number and the days since it was made).
			double pick = new Random((int)account.nickname_no + ( Now.Date - account.created_at.Date ).Days).NextDouble() * total;
			L_RoulettData drawn = data.roulette[data.roulette.Count - 1];
			foreach (L_RoulettData box in data.roulette)
			{
				pick -= box.win_percent;
				if (pick < 0)
				{
					drawn = box;
					break;
				}
			}
			account.roulett_idx			= drawn.roulett_idx;
			account.is_get_login_reward	= true;
			switch (drawn.reward_type)
			{
				case eRewardType.GOLD:	account.AddGold(drawn.reward_value);								break;
				case eRewardType.RUBY:	account.ruby += drawn.reward_value;									break;
				case eRewardType.ITEM:	account.AddItem((eGameItemType)drawn.data, drawn.reward_value);	break;
			}
		}

		static bool IsOlder(string version, string minimum)
		{
			Version have, need;
			if (!Version.TryParse(version, out have) || !Version.TryParse(minimum, out need))
			{
				return false;
			}
			return have < need;
		}

		// ---- game packets ----

		G2C_RequestUpdateNickNameAck UpdateNickName(Account account, C2G_RequestUpdateNickName packet)
		{
			G2C_RequestUpdateNickNameAck ack = new G2C_RequestUpdateNickNameAck();
			string name = packet.nickname ?? string.Empty;
			ack.result_code = CheckNickname(account, name);
			if (ack.result_code == 0)
			{
				account.nickname		= name;
				account.profile_img_url	= packet.profile_img_url ?? string.Empty;
				ack.result_message		= "OK";
			}
			else
			{
				ack.result_message = ack.result_code == NicknameTaken ? "taken" : ack.result_code == NicknameBanned ? "banned word" : "bad length";
			}
			ack.nickname	= account.nickname;
			ack.nickname_no	= (int)account.nickname_no;
			ack.ruby		= account.ruby;
			return ack;
		}

		int CheckNickname(Account account, string name)
		{
			if (name.Length < 2 || name.Length > data.settings.nickname.max_length)
			{
				return NicknameBadLength;
			}
			foreach (char c in name)
			{
				if (!char.IsLetterOrDigit(c))
				{
					return NicknameBadLength;
				}
			}
			string lower = name.ToLowerInvariant();
			foreach (string word in data.settings.nickname.banned_words)
			{
				if (lower.Contains(word.ToLowerInvariant()))
				{
					return NicknameBanned;
				}
			}
			foreach (Account other in accountsByUsn.Values)
			{
				if (other != account && string.Equals(other.nickname, name, StringComparison.OrdinalIgnoreCase))
				{
					return NicknameTaken;
				}
			}
			foreach (OtherUser other in data.users)
			{
				if (string.Equals(other.nickname, name, StringComparison.OrdinalIgnoreCase))
				{
					return NicknameTaken;
				}
			}
			return 0;
		}

		G2C_RequestGameConfigAck GameConfig(Account account)
		{
			GameSettings s = data.settings;
			G2C_RequestGameConfigAck ack = new G2C_RequestGameConfigAck();
			ack.max_oxygen			= s.max_oxygen;
			ack.recharge_second		= s.recharge_second;
			ack.replay_cost			= s.replay_cost;
			ack.music_version		= s.config_version;
			ack.music_file_name		= s.music_file_name;
			ack.theme_version		= s.config_version;
			ack.theme_data			= data.themes;
			ack.theme_sound			= s.theme_sound;
			ack.theme_ui			= s.theme_ui;
			ack.struct_version		= s.config_version;
			ack.struct_file_name	= s.struct_file_name;
			ack.visitor_version		= s.config_version;
			ack.visitor_file_name	= s.visitor_file_name;
			ack.shop_version		= s.config_version;
			ack.shop_data			= data.shop.items;
			ack.shop_package_data	= data.shop.packages;
			ack.gameitem_version	= s.config_version;
			ack.normal_item_data	= data.items;
			ack.roulett_version		= s.config_version;
			ack.roulett_data		= data.roulette;
			ack.notify_data			= data.notices.FindAll(n => n.start_time <= Now && Now < n.end_time);
			ack.lang_data			= s.lang_data;
			ack.isReview			= s.isReview;
			ack.selected_mode		= s.selected_mode;
			ack.gacha_cost_type		= s.gacha_cost_type;
			ack.gacha_cost_value	= s.gacha_cost_value;
			// The play-count reward counts until the end of the day.
			ack.count_end_time		= Now.Date.AddDays(1);
			ack.reward_count_goal	= s.reward_count_goal;
			return ack;
		}

		G2C_RequestGetMailDataAck MailData(Account account)
		{
			DateTime now = Now;
			account.mails.RemoveAll(m => m.end_at <= now);
			G2C_RequestGetMailDataAck ack = new G2C_RequestGetMailDataAck();
			ack.result_code	= eResultCode.SUCCESS;
			ack.mails_info	= account.mails.ConvertAll(Copy);
			return ack;
		}

		G2C_RequestGetFriendDataAck FriendData(Account account)
		{
			G2C_RequestGetFriendDataAck ack = new G2C_RequestGetFriendDataAck();
			ack.result_code	= eResultCode.SUCCESS;
			ack.friend_list	= new List<L_FriendProfileInfo>();
			foreach (Friend friend in account.friends)
			{
				UserProfileInfo profile = Profile(friend.nickname_no);
				if (profile == null)
				{
					continue;
				}
				L_FriendProfileInfo info = new L_FriendProfileInfo();
				info.userProfileInfo	= profile;
				info.status				= friend.status;
				info.isAlreadySend		= friend.ticket_sent_at.Date == Now.Date;
				ack.friend_list.Add(info);
			}
			return ack;
		}

		/// <summary>The profile of another player (an account or a user of users.json), or null.</summary>
		public UserProfileInfo Profile(long nicknameNo)
		{
			UserProfileInfo profile = new UserProfileInfo();
			profile.nickname_no = nicknameNo;
			foreach (Account other in accountsByUsn.Values)
			{
				if (other.nickname_no == nicknameNo)
				{
					profile.nickname		= other.nickname;
					profile.profile_img_url	= other.profile_img_url;
					profile.total_gold		= other.total_gold;
					return profile;
				}
			}
			OtherUser user = data.User(nicknameNo);
			if (user == null)
			{
				return null;
			}
			profile.nickname		= user.nickname;
			profile.profile_img_url	= PictureUrl(user.profile_img_url);
			profile.total_gold		= user.total_gold;
			return profile;
		}

		G2C_RequestPurchasablePackageAck PurchasablePackage(Account account, C2G_RequestPurchasablePackage packet)
		{
			G2C_RequestPurchasablePackageAck ack = new G2C_RequestPurchasablePackageAck();
			ack.result_code				= 0;
			ack.package_purchase_info	= new List<L_package_purchase_info>();
			foreach (string productId in packet.product_id_list ?? new List<string>())
			{
				L_ShopPackageItemInfo package = data.shop.packages.Find(p => p.product_id == productId);
				List<DateTime> times;
				account.purchases.TryGetValue(productId, out times);
				L_package_purchase_info info = new L_package_purchase_info();
				info.product_id				= productId;
				info.purchased_at			= times == null || times.Count == 0 ? DateTime.MinValue : times[times.Count - 1];
				info.is_already_purchase	= package != null && IsLimitReached(package.purchase_limit, times);
				ack.package_purchase_info.Add(info);
			}
			return ack;
		}

		/// <summary>ONCE and ACCOUNT: bought before; MONTH: bought in the last 30 days; NONE: never.</summary>
		public static bool IsLimitReached(ePurchaseLimitType limit, List<DateTime> times)
		{
			if (times == null || times.Count == 0)
			{
				return false;
			}
			switch (limit)
			{
				case ePurchaseLimitType.ONCE:
				case ePurchaseLimitType.ACCOUNT:
					return true;
				case ePurchaseLimitType.MONTH:
					return Now - times[times.Count - 1] < TimeSpan.FromDays(30);
				default:
					return false;
			}
		}

		// Copies, so that a packet being written never shares a record with the state.
		static L_MyTheme Copy(L_MyTheme t)
		{
			return new L_MyTheme { theme_idx = t.theme_idx, theme_slot = t.theme_slot };
		}

		static L_MyStruct Copy(L_MyStruct s)
		{
			return new L_MyStruct { struct_idx = s.struct_idx, item_idx = s.item_idx, level = s.level };
		}

		static L_GameItemInfo Copy(L_GameItemInfo i)
		{
			return new L_GameItemInfo { item_idx = i.item_idx, amount = i.amount, end_at = i.end_at };
		}

		static L_MailInfo Copy(L_MailInfo m)
		{
			return new L_MailInfo { mail_seq = m.mail_seq, mail_type = m.mail_type, mail_value = m.mail_value, data = m.data, friend_nickname = m.friend_nickname, created_at = m.created_at, end_at = m.end_at };
		}
	}
}
