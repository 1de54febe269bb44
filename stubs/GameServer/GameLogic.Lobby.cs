// Stand-in for the game's servers: the lobby's answers — the play-count bonus box, the use of mails and the admin notices.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	public partial class Account
	{
		/// <summary>The bonus box opened by C2G_RequestGetBonusBox and not yet paid: one reward per tap, in order.</summary>
		public List<L_BonusBoxRewardData> bonus_box;
	}

	/// <summary>lobby.json: the bonus box of the play-count reward, and the admin notices the game server sends.</summary>
	public class LobbyFile
	{
		public BonusBoxRules bonus_box = new BonusBoxRules();
		public List<L_AdminNotice> admin_notices = new List<L_AdminNotice>();
	}

	/// <summary>
	/// A box holds size rewards, one for each tap in tab_time: gold, or with ruby_percent a ruby.
	/// The client counts the time in tab_time hundredths that run at 200 a second.
	/// </summary>
	public class BonusBoxRules
	{
		public int tab_time;
		public int size;
		public int gold;
		public int ruby;
		public int ruby_percent;
	}

	public partial class GameData
	{
		public LobbyFile lobby;
	}

	public partial class GameLogic
	{
		/// <summary>Bonus boxes a day (PlayRewardInfo.Touched asks for fewer than six before it asks).</summary>
		public const int BonusBoxesPerDay = 6;

		partial void RegisterLobby()
		{
			handlers[typeof(C2G_RequestGetBonusBox)]		= (a, p) => GetBonusBox(a);
			handlers[typeof(C2G_RequestGetBonusBoxReward)]	= (a, p) => GetBonusBoxReward(a, (C2G_RequestGetBonusBoxReward)p);
			handlers[typeof(C2G_RequestMailUseBySeq)]		= (a, p) => MailUse(a, (C2G_RequestMailUseBySeq)p);
			// The admin notices go out with every answer to the mail request: at login, at the lobby's refresh and at
			// the mailbox's (the client shows the ones of its language and date it has not shown yet).
			Func<Account, object, object> mailData = handlers[typeof(C2G_RequestGetMailData)];
			handlers[typeof(C2G_RequestGetMailData)]		= (a, p) => new object[] { mailData(a, p), NoticeData() };
		}

		/// <summary>The config's picture notices name their pictures and the pages their tap opens on the CDN: makes those addresses whole (once CdnUrl is set).</summary>
		public void SetNoticePictureUrls()
		{
			Func<string, string> whole = path => string.IsNullOrEmpty(path) || path.Contains("://") ? path : CdnUrl + path;
			foreach (L_NotifyInfo notice in data.notices)
			{
				notice.image_url	= whole(notice.image_url);
				notice.redirect_url	= whole(notice.redirect_url);
			}
		}

		/// <summary>Plays counted toward the next box: today's plays less those the boxes already taken used.</summary>
		int PlaysTowardBonusBox(Account account)
		{
			return account.today_play_count - account.today_reward_count * data.settings.reward_count_goal;
		}

		G2C_RequestGetBonusBoxAck GetBonusBox(Account account)
		{
			G2C_RequestGetBonusBoxAck ack = new G2C_RequestGetBonusBoxAck();
			ack.bonusbox_data = new List<L_BonusBoxRewardData>();
			if (PlaysTowardBonusBox(account) < data.settings.reward_count_goal || account.today_reward_count >= BonusBoxesPerDay)
			{
				ack.result_code = eResultCode.INVALID_ERROR;
				return ack;
			}
			BonusBoxRules rules = data.lobby.bonus_box;
			account.bonus_box = new List<L_BonusBoxRewardData>();
			for (int i = 0; i < rules.size; i++)
			{
				L_BonusBoxRewardData reward = new L_BonusBoxRewardData();
				bool isRuby = random.Next(100) < rules.ruby_percent;
				reward.reward_type	= isRuby ? eGameMoneyType.RUBY : eGameMoneyType.GOLD;
				reward.reward_value	= isRuby ? rules.ruby : rules.gold;
				account.bonus_box.Add(reward);
			}
			ack.result_code		= eResultCode.SUCCESS;
			ack.tab_time		= rules.tab_time;
			ack.bonusbox_data	= account.bonus_box.ConvertAll(r => new L_BonusBoxRewardData { reward_type = r.reward_type, reward_value = r.reward_value });
			return ack;
		}

		// Pays the rewards of the first tab_count taps of the open box and counts the box as taken.
		G2C_RequestGetBonusBoxRewardAck GetBonusBoxReward(Account account, C2G_RequestGetBonusBoxReward packet)
		{
			if (account.bonus_box != null)
			{
				int taps = Math.Clamp(packet.tab_count, 0, account.bonus_box.Count);
				for (int i = 0; i < taps; i++)
				{
					L_BonusBoxRewardData reward = account.bonus_box[i];
					if (reward.reward_type == eGameMoneyType.RUBY)
					{
						account.ruby += reward.reward_value;
					}
					else
					{
						account.AddGold(reward.reward_value);
					}
				}
				account.bonus_box = null;
				account.today_reward_count++;
			}
			G2C_RequestGetBonusBoxRewardAck ack = new G2C_RequestGetBonusBoxRewardAck();
			ack.today_reward_count	= account.today_reward_count;
			ack.result_gold			= account.gold;
			ack.result_ruby			= account.ruby;
			return ack;
		}

		/// <summary>
		/// Uses the mails of one mailbox row: all or none. A mail that is gone or expired: INVALID_MAIL; keys beyond
		/// max_oxygen from key mails: INVALID_ERROR. Each mail pays what the client credits for its type.
		/// </summary>
		G2C_RequestMailUseBySeqAck MailUse(Account account, C2G_RequestMailUseBySeq packet)
		{
			DateTime now = Now;
			G2C_RequestMailUseBySeqAck ack = new G2C_RequestMailUseBySeqAck();
			List<L_MailInfo> used = new List<L_MailInfo>();
			int keys = 0;
			foreach (long seq in packet.mails_seq ?? new List<long>())
			{
				L_MailInfo mail = account.mails.Find(m => m.mail_seq == seq);
				if (mail == null || mail.end_at <= now)
				{
					ack.result_code = eResultCode.INVALID_MAIL;
					return ack;
				}
				used.Add(mail);
				if (mail.mail_type == eMailType.TICKET_RESPONSE)
				{
					keys += mail.mail_value;
				}
			}
			Recharge(account, now);
			if (keys > 0 && account.ticket + keys > data.settings.max_oxygen)
			{
				ack.result_code = eResultCode.INVALID_ERROR;
				return ack;
			}
			foreach (L_MailInfo mail in used)
			{
				PayMail(account, mail, now);
				account.mails.Remove(mail);
			}
			ack.result_code = eResultCode.SUCCESS;
			return ack;
		}

		void PayMail(Account account, L_MailInfo mail, DateTime now)
		{
			int value = mail.mail_value;
			switch (mail.mail_type)
			{
				case eMailType.RUBY_GIFT:
				case eMailType.RUBY_EVENT:
				case eMailType.RUBY_RECOMMEND:
				case eMailType.FRIEND_10_RUBY:
				case eMailType.FRIEND_20_RUBY:
				case eMailType.FRIEND_30_RUBY:			account.ruby += value;									break;
				case eMailType.GOLD_GIFT:
				case eMailType.GOLD_EVENT:				account.AddGold(value);									break;
				case eMailType.TICKET_GIFT:
				case eMailType.TICKET_EVENT:
				case eMailType.TICKET_RESPONSE:			account.ticket += value;								break;
				case eMailType.GACHA_COUPON_EVENT:		account.AddItem(eGameItemType.GACHA_COUPON, value);		break;
				case eMailType.MUSIC_CHOICE_EVENT:		account.AddItem(eGameItemType.MUSIC_CHOICE, value);		break;
				case eMailType.GOLD_BOOSTER_EVNET:		account.AddItem(eGameItemType.GOLD_BOOSTER, value);		break;
				case eMailType.GOLD_LUCKY_BOX_EVENT:	account.AddItem(eGameItemType.GOLD_LUCKY_BOX, value);	break;
				case eMailType.TICKET_REQUEST:
					// Answering a friend's request sends that friend a key, when the friend plays on this server.
					foreach (Account friend in accountsByUsn.Values)
					{
						if (friend != account && friend.nickname == mail.friend_nickname)
						{
							AddMail(friend, eMailType.TICKET_RESPONSE, 1, string.Empty, account.nickname, now, now.AddDays(3));
						}
					}
					break;
			}
		}

		/// <summary>Every admin notice; the client keeps those of its language, in their dates, above the last one shown.</summary>
		G2C_RequestGetNoticeDatatAck NoticeData()
		{
			G2C_RequestGetNoticeDatatAck ack = new G2C_RequestGetNoticeDatatAck();
			ack.notice_data = data.lobby.admin_notices.ConvertAll(n => new L_AdminNotice
			{
				notice_seq = n.notice_seq, title = n.title, body = n.body, admin_id = n.admin_id, language = n.language,
				start_date = n.start_date, end_date = n.end_date,
			});
			return ack;
		}
	}
}
