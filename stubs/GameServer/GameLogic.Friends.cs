// Stand-in for the game's servers: the friends' answers (keys to friends, deleting, searching, asking and answering asks), computed from the accounts and users.json.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	/// <summary>friends.json: the friend maximum, how long a key mail is kept, and the mails for reaching a number of friends.</summary>
	public class FriendRules
	{
		public int max_friends;
		public int key_mail_days;
		public List<FriendReward> rewards = new List<FriendReward>();
	}

	public class FriendReward
	{
		public int friends;
		public eMailType mail_type;
		public int mail_value;
		public int days;
	}

	public partial class GameData
	{
		public FriendRules friends;
	}

	public partial class Account
	{
		/// <summary>The players this account has asked to be friends, still unanswered.</summary>
		public List<long> asked = new List<long>();
		/// <summary>The friend-count mails given: bit i for rewards[i] of friends.json.</summary>
		public byte friend_reward_state;
	}

	public partial class GameLogic
	{
		// Friend.status: a friend, one asking to be a friend.
		const int StatusFriend = 1;
		const int StatusAsks = 4;

		/// <summary>Where the CDN serves users' pictures (set by the host once the CDN listens).</summary>
		public string CdnUrl;

		partial void RegisterFriends()
		{
			handlers[typeof(C2G_RequestMailTicketByFriendUid)]	= (a, p) => SendKeys(a, (C2G_RequestMailTicketByFriendUid)p);
			handlers[typeof(C2G_RequestDeleteFriend)]			= (a, p) => DeleteFriend(a, (C2G_RequestDeleteFriend)p);
			handlers[typeof(C2G_RequestFindFriend)]				= (a, p) => FindFriend(a, (C2G_RequestFindFriend)p);
			handlers[typeof(C2G_RequestAskFrined)]				= (a, p) => AskFriend(a, (C2G_RequestAskFrined)p);
			handlers[typeof(C2G_RequestPermitFrined)]			= (a, p) => PermitFriend(a, (C2G_RequestPermitFrined)p);
		}

		/// <summary>A picture of users.json (a path on the CDN) as the address the client downloads.</summary>
		string PictureUrl(string path)
		{
			if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(CdnUrl))
			{
				return path ?? string.Empty;
			}
			return CdnUrl + path;
		}

		Account AccountOf(long nicknameNo)
		{
			foreach (Account other in accountsByUsn.Values)
			{
				if (other.nickname_no == nicknameNo)
				{
					return other;
				}
			}
			return null;
		}

		static Friend LinkOf(Account account, long nicknameNo, int status)
		{
			return account.friends.Find(f => f.nickname_no == nicknameNo && f.status == status);
		}

		static int FriendCount(Account account)
		{
			return account.friends.FindAll(f => f.status == StatusFriend).Count;
		}

		/// <summary>Links the player to the account with that status, in place of any other link to it.</summary>
		static void Link(Account account, long nicknameNo, int status)
		{
			account.friends.RemoveAll(f => f.nickname_no == nicknameNo);
			Friend link = new Friend();
			link.nickname_no	= nicknameNo;
			link.status			= status;
			account.friends.Add(link);
		}

		/// <summary>A key to each friend, one a day (the client unlocks the hearts at the next midnight); a friend who plays gets a key mail.</summary>
		G2C_RequestMailTicketByFriendUidAck SendKeys(Account account, C2G_RequestMailTicketByFriendUid packet)
		{
			DateTime now = Now;
			G2C_RequestMailTicketByFriendUidAck ack = new G2C_RequestMailTicketByFriendUidAck();
			ack.result_code		= 0;
			ack.result_message	= "OK";
			ack.ticket_result	= new List<L_RequetTicketResult>();
			foreach (long nicknameNo in packet.friend_nickname_no ?? new List<long>())
			{
				L_RequetTicketResult result = new L_RequetTicketResult();
				result.nickname_no = nicknameNo;
				Friend friend = LinkOf(account, nicknameNo, StatusFriend);
				if (friend == null)
				{
					result.result_code = eResultCode.DELETED_FRIEND;
				}
				else if (friend.ticket_sent_at.Date == now.Date)
				{
					result.result_code = eResultCode.ALREADY_REGISTED;
				}
				else
				{
					friend.ticket_sent_at = now;
					Account receiver = AccountOf(nicknameNo);
					if (receiver != null)
					{
						AddMail(receiver, eMailType.TICKET_RESPONSE, 1, string.Empty, account.nickname, now, now.AddDays(data.friends.key_mail_days));
					}
					result.result_code = eResultCode.SUCCESS;
				}
				ack.ticket_result.Add(result);
			}
			return ack;
		}

		/// <summary>Unlinks both ways.</summary>
		G2C_RequestDeleteFriendAck DeleteFriend(Account account, C2G_RequestDeleteFriend packet)
		{
			G2C_RequestDeleteFriendAck ack = new G2C_RequestDeleteFriendAck();
			Friend friend = LinkOf(account, packet.nickname_no, StatusFriend);
			if (friend == null)
			{
				ack.result_code		= (int)eResultCode.DELETED_FRIEND;
				ack.result_message	= "not a friend";
				return ack;
			}
			account.friends.Remove(friend);
			Account other = AccountOf(packet.nickname_no);
			if (other != null)
			{
				other.friends.RemoveAll(f => f.nickname_no == account.nickname_no);
			}
			ack.result_code		= 0;
			ack.result_message	= "OK";
			return ack;
		}

		/// <summary>Another player by nickname (exactly as typed, which the result row shows); nickname_no -1 when there is none.</summary>
		G2C_RequestFindFriendAck FindFriend(Account account, C2G_RequestFindFriend packet)
		{
			G2C_RequestFindFriendAck ack = new G2C_RequestFindFriendAck();
			ack.nickname_no		= -1;
			ack.profile_img_url	= string.Empty;
			string name = packet.nickname ?? string.Empty;
			long found = -1;
			foreach (Account other in accountsByUsn.Values)
			{
				if (other != account && other.nickname.Length > 0 && other.nickname == name)
				{
					found = other.nickname_no;
				}
			}
			OtherUser user = data.users.Find(u => u.nickname == name);
			if (found < 0 && user != null)
			{
				found = user.nickname_no;
			}
			UserProfileInfo profile = found < 0 ? null : Profile(found);
			if (profile != null)
			{
				ack.nickname_no		= profile.nickname_no;
				ack.profile_img_url	= profile.profile_img_url;
				ack.total_gold		= profile.total_gold;
			}
			return ack;
		}

		/// <summary>Asks another player; a player who plays sees the ask among its requests.</summary>
		G2C_RequestAskFrinedAck AskFriend(Account account, C2G_RequestAskFrined packet)
		{
			G2C_RequestAskFrinedAck ack = new G2C_RequestAskFrinedAck();
			long nicknameNo = packet.nickname_no;
			Account other = AccountOf(nicknameNo);
			if (nicknameNo == account.nickname_no || Profile(nicknameNo) == null)
			{
				ack.result_code = (int)eResultCode.INVALID_ERROR;
			}
			else if (LinkOf(account, nicknameNo, StatusFriend) != null || LinkOf(account, nicknameNo, StatusAsks) != null || account.asked.Contains(nicknameNo))
			{
				ack.result_code = (int)eResultCode.ALREADY_REGISTED;
			}
			else if (FriendCount(account) >= data.friends.max_friends || (other != null && FriendCount(other) >= data.friends.max_friends))
			{
				ack.result_code = (int)eResultCode.INVALID_ERROR;
			}
			else
			{
				account.friends.RemoveAll(f => f.nickname_no == nicknameNo);
				account.asked.Add(nicknameNo);
				if (other != null)
				{
					Link(other, account.nickname_no, StatusAsks);
				}
				ack.result_code = 0;
			}
			ack.result_message = ack.result_code == 0 ? "OK" : "refused";
			return ack;
		}

		/// <summary>Accepts (both become friends, with the friend-count mails now due) or refuses an ask.</summary>
		G2C_RequestPermitFrinedAck PermitFriend(Account account, C2G_RequestPermitFrined packet)
		{
			G2C_RequestPermitFrinedAck ack = new G2C_RequestPermitFrinedAck();
			ack.mails_info = new List<L_MailInfo>();
			long nicknameNo = packet.nickname_no;
			Account other = AccountOf(nicknameNo);
			if (LinkOf(account, nicknameNo, StatusAsks) == null)
			{
				ack.result_code = (int)eResultCode.INVALID_ERROR;
			}
			else if (!packet.bAgreement)
			{
				account.friends.RemoveAll(f => f.nickname_no == nicknameNo);
				if (other != null)
				{
					other.asked.Remove(account.nickname_no);
				}
				ack.result_code = 0;
			}
			else if (FriendCount(account) >= data.friends.max_friends || (other != null && FriendCount(other) >= data.friends.max_friends))
			{
				ack.result_code = (int)eResultCode.INVALID_ERROR;
			}
			else
			{
				Link(account, nicknameNo, StatusFriend);
				if (other != null)
				{
					other.asked.Remove(account.nickname_no);
					Link(other, account.nickname_no, StatusFriend);
					FriendRewards(other);
				}
				ack.mails_info = FriendRewards(account).ConvertAll(Copy);
				ack.result_code = 0;
			}
			ack.result_message			= ack.result_code == 0 ? "OK" : "refused";
			ack.friend_count			= FriendCount(account);
			ack.friend_num_reward_state	= account.friend_reward_state;
			return ack;
		}

		/// <summary>The mails of friends.json's rewards that the account's friend count has reached and not had yet.</summary>
		List<L_MailInfo> FriendRewards(Account account)
		{
			List<L_MailInfo> mails = new List<L_MailInfo>();
			DateTime now = Now;
			int count = FriendCount(account);
			for (int i = 0; i < data.friends.rewards.Count && i < 8; i++)
			{
				FriendReward reward = data.friends.rewards[i];
				byte bit = (byte)(1 << i);
				if (count >= reward.friends && (account.friend_reward_state & bit) == 0)
				{
					account.friend_reward_state |= bit;
					mails.Add(AddMail(account, reward.mail_type, reward.mail_value, string.Empty, "GM", now, now.AddDays(reward.days)));
				}
			}
			return mails;
		}
	}
}
