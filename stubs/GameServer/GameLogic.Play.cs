// Stand-in for the game's servers: the answers of a song's play (the song of a theme, the start's key, the result, the ad reward).
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	/// <summary>play.json: the reward of a watched ad and how many ads pay in a day.</summary>
	public class PlaySettings
	{
		public eGameMoneyType ad_reward_type;
		public int ad_reward_value;
		public int ad_daily_limit;
	}

	public partial class GameData
	{
		public PlaySettings play;
	}

	public partial class Account
	{
		/// <summary>Totals of every play's result.</summary>
		public int total_allcombo;
		public int total_jackpot;
		public int total_awesome;
		/// <summary>Ads paid today (ad_day is the day they count for).</summary>
		public int today_ad_count;
		public DateTime ad_day;
	}

	public partial class GameLogic
	{
		partial void RegisterPlay()
		{
			handlers[typeof(C2G_RequestThemeMusicSelect)]	= (a, p) => ThemeMusicSelect(a, (C2G_RequestThemeMusicSelect)p);
			handlers[typeof(C2G_RequestGameStart)]			= (a, p) => GameStart(a, (C2G_RequestGameStart)p);
			handlers[typeof(C2G_RequestGameResult)]			= (a, p) => GameResult(a, (C2G_RequestGameResult)p);
			handlers[typeof(C2G_RequestUnityAdReward)]		= (a, p) => UnityAdReward(a);
		}

		/// <summary>
		/// A song of the theme and a difficulty (array_count, an index into the song's levels). The account's plays
		/// go through each song's difficulties in turn, then to the theme's next song.
		/// </summary>
		G2C_RequestThemeMusicSelectAck ThemeMusicSelect(Account account, C2G_RequestThemeMusicSelect packet)
		{
			List<L_MusicData> songs = data.music.FindAll(m => m.theme_idx == packet.theme_idx);
			G2C_RequestThemeMusicSelectAck ack = new G2C_RequestThemeMusicSelectAck();
			if (songs.Count == 0)
			{
				return ack;
			}
			int turns = 0;
			foreach (L_MusicData song in songs)
			{
				turns += Levels(song);
			}
			int turn = account.play_count % turns;
			foreach (L_MusicData song in songs)
			{
				if (turn < Levels(song))
				{
					ack.music_idx	= song.music_idx;
					ack.array_count	= (byte)turn;
					break;
				}
				turn -= Levels(song);
			}
			return ack;
		}

		static int Levels(L_MusicData song)
		{
			return Math.Max(1, song.level == null ? 0 : song.level.Count);
		}
		/// <summary>Takes a key (its recharge starts when the keys were full) and the items used; a replay costs replay_cost rubies.</summary>
		G2C_RequestGameStartAck GameStart(Account account, C2G_RequestGameStart packet)
		{
			DateTime now = Now;
			Recharge(account, now);
			G2C_RequestGameStartAck ack = new G2C_RequestGameStartAck();
			if (account.ticket <= 0)
			{
				ack.result_code = eResultCode.N_ENOUGH_TICKET;
			}
			else if (packet.is_replay && account.ruby < data.settings.replay_cost)
			{
				ack.result_code = eResultCode.N_ENOUGH_RUBY;
			}
			else
			{
				if (account.ticket >= data.settings.max_oxygen)
				{
					account.ticket_at = now;
				}
				account.ticket--;
				if (packet.is_replay)
				{
					account.ruby -= data.settings.replay_cost;
				}
				foreach (eGameItemType itemIdx in packet.use_item_list ?? new List<eGameItemType>())
				{
					L_GameItemInfo item = account.Item(itemIdx);
					if (item != null && item.amount > 0)
					{
						item.amount--;
					}
				}
				ack.result_code = eResultCode.SUCCESS;
			}
			ack.ticket		= account.ticket;
			ack.ticket_at	= account.ticket_at;
			ack.gold		= account.gold;
			return ack;
		}

		/// <summary>The play's gold, the totals and play counts, and the rank of the judgement counts (as ResultBoard ranks them).</summary>
		G2C_RequestGameResultAck GameResult(Account account, C2G_RequestGameResult packet)
		{
			account.AddGold(Math.Max(0, packet.reward));
			account.play_count++;
			account.today_play_count++;
			account.total_jackpot += packet.jackpot;
			account.total_awesome += packet.awesome;
			if (packet.miss == 0 && packet.max_combo > 0)
			{
				account.total_allcombo++;
			}

			G2C_RequestGameResultAck ack = new G2C_RequestGameResultAck();
			ack.rankchar			= Rank(packet.jackpot, packet.awesome, packet.good, packet.miss);
			ack.gold				= account.gold;
			ack.total_gold			= account.total_gold;
			ack.today_play_count	= account.today_play_count;
			ack.total_play_count	= account.play_count;
			ack.total_allcombo		= account.total_allcombo;
			ack.total_jackpot		= account.total_jackpot;
			ack.total_awesome		= account.total_awesome;
			return ack;
		}

		/// <summary>Jackpots weigh 100, awesomes 80, goods 40, misses 0 (each share truncated); E below 50 Z from 97.</summary>
		public static char Rank(int jackpot, int awesome, int good, int miss)
		{
			int total = jackpot + awesome + good + miss;
			if (total <= 0)
			{
				return 'E';
			}
			int score = jackpot * 100 / total + awesome * 80 / total + good * 40 / total;
			int[] bands = { 50, 72, 82, 88, 93, 97 };
			string grades = "EDCBAS";
			for (int i = 0; i < bands.Length; i++)
			{
				if (score < bands[i])
				{
					return grades[i];
				}
			}
			return 'Z';
		}

		/// <summary>The reward of a watched ad, up to ad_daily_limit a day (then a reward of 0).</summary>
		G2C_RequestUnityAdRewardAck UnityAdReward(Account account)
		{
			DateTime now = Now;
			if (account.ad_day != now.Date)
			{
				account.ad_day			= now.Date;
				account.today_ad_count	= 0;
			}
			G2C_RequestUnityAdRewardAck ack = new G2C_RequestUnityAdRewardAck();
			ack.ad_idx		= account.today_ad_count + 1;
			ack.reward_type	= data.play.ad_reward_type;
			if (account.today_ad_count < data.play.ad_daily_limit)
			{
				account.today_ad_count++;
				ack.reward_value = data.play.ad_reward_value;
				switch (ack.reward_type)
				{
					case eGameMoneyType.GOLD:	account.AddGold(ack.reward_value);	break;
					case eGameMoneyType.RUBY:	account.ruby += ack.reward_value;	break;
				}
			}
			ack.result_gold = account.gold;
			return ack;
		}
	}
}
