/*
 * Turns end-of-game and gacha results into platform achievement reports. Each Send overload
 * compares cumulative counters from a server acknowledgement against fixed thresholds and reports
 * each goal that has been reached as 100 percent progress through NativeCall_GameCenter. The
 * iPhone branch builds IDs from a prefix picked by server mode, while the Android branch uses
 * fixed IDs. The two platform checks are independent, so with neither flag set nothing is
 * reported. No state is kept between calls, so a reached goal is reported again on every later
 * call.
 */
using UnityEngine;

public class GameCenterReport
{
	/// <summary>
	/// Prefix used for REVIEW, LIVE and any other server mode.
	/// </summary>
	const string iOS_LIVE_ID = "l";
	/// <summary>
	/// Prefix used only in QA mode.
	/// </summary>
	const string iOS_QA_ID = "q";
	
	/// <summary>
	/// Picks the iPhone achievement ID prefix from the current server mode; the trailing return
	/// covers modes not listed in the switch.
	/// </summary>
	string getID()
	{
		switch (ReceivedData.inst.gameConfig.serverMode) {
		case eServerMode.QA:
		return iOS_QA_ID;

		case eServerMode.REVIEW:
		return iOS_LIVE_ID;


		case eServerMode.LIVE:
		return iOS_LIVE_ID;
	}

		return iOS_LIVE_ID;

	}
	public void Send( G2C_RequestGameResultAck packet)
	{
		// Resolved once up front, though only the iPhone branch uses it.
		string id = getID ();



		if (GlobalVar.isIPhonePlatform) {
			// Thresholds are separate ifs, not else-ifs, so every tier at or below the count is
			// sent: a total_play_count of 120 reports goals 01 and 02 but not 03.
			if (packet.total_play_count >= 50)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_01", 100);

			if (packet.total_play_count >= 100)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_02", 100);
			
			if (packet.total_play_count >= 500)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_03", 100);

			if (packet.total_jackpot >= 100)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_04", 100);

			if (packet.total_jackpot >= 200)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_05", 100);

			if (packet.total_jackpot >= 300)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_06", 100);
			
			if (packet.total_awesome >= 100)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_07", 100);
			
			if (packet.total_awesome >= 200)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_08", 100);
			
			if (packet.total_awesome >= 300)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_09", 100);

			// The score comes from the shared result board rather than the packet, so that board
			// must already hold this game's result when Send runs. Example: a _noteScore of 350000
			// reports goals 10 and 11.
			ResultBoard.BoardList board = ResultBoard.Instance.sBoard;
			if (board._noteScore >= 200000)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_10", 100);
			
			if (board._noteScore >= 300000)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_11", 100);
			
			if (board._noteScore >= 400000)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_12", 100);
			
			
			// Goal 13 is skipped here because it tracks gacha tries and is reported by the other
			// Send overload.
			if (packet.total_gold >= 100000)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_14", 100);
			
			if (packet.total_gold >= 300000)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_15", 100);
			
			if (packet.total_gold >= 500000)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_16", 100);

			// Gold gained this game, taken as the packet's gold minus the stored gold. This is the
			// game's gain only while ReceivedData still holds the pre-game amount, so Send must
			// run before that value is updated. Example: 12000 minus 5500 gives 6500, which
			// reports goals 17 and 18; a zero or negative difference reports none.
			int gold = packet.gold - ReceivedData.inst.myData.gold;
			
			if ( gold >= 1000)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_17", 100);
			
			if ( gold >= 5000)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_18", 100);

			if ( gold >= 10000)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_19", 100);
			
			if (packet.total_allcombo >= 10)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_20", 100);
			
			if (packet.total_allcombo >= 50)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_21", 100);
			
			if (packet.total_allcombo >= 100)
				NativeCall_GameCenter.Instance.ReportProgress (id + "_ttd_goals_22", 100);
		}
		




			// Mirrors the iPhone thresholds one for one, with fixed IDs that carry no server-mode
			// prefix.
			if (GlobalVar.isAndroidPlatform) {
		
				if (packet.total_play_count >= 50)
				NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_01", 100);
			
				if (packet.total_play_count >= 100)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_02", 100);
			
				if (packet.total_play_count >= 500)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_03", 100);
			
				if (packet.total_jackpot >= 100)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_04", 100);
			
				if (packet.total_jackpot >= 200)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_05", 100);
			
				if (packet.total_jackpot >= 300)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_06", 100);
			
				if (packet.total_awesome >= 100)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_07", 100);
			
				if (packet.total_awesome >= 200)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_08", 100);
			
				if (packet.total_awesome >= 300)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_09", 100);
			
				ResultBoard.BoardList board = ResultBoard.Instance.sBoard;
				if (board._noteScore >= 200000)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_10", 100);
			
				if (board._noteScore >= 300000)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_11", 100);
			
				if (board._noteScore >= 400000)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_12", 100);
			
			
				if (packet.total_gold >= 100000)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_14", 100);
			
				if (packet.total_gold >= 300000)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_15", 100);
			
				if (packet.total_gold >= 500000)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_16", 100);
			
				int gold = packet.gold - ReceivedData.inst.myData.gold;
			
				if ( gold >= 1000)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_17", 100);
			
				if ( gold >= 5000)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_18", 100);

				if ( gold >= 10000)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_19", 100);
			
				if (packet.total_allcombo >= 10)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_20", 100);
			
				if (packet.total_allcombo >= 50)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_21", 100);
			
				if (packet.total_allcombo >= 100)
					NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_22", 100);
			}

		

	}

	/// <summary>
	/// Reports goal 13 once the cumulative gacha try count reaches 100; the iPhone ID here is a
	/// fixed literal that does not change with server mode.
	/// </summary>
	public void Send(G2C_RequestPurchaseGachaAck packet) {

		if (GlobalVar.isIPhonePlatform) {

			if (packet.total_try_gacha >= 100)
				NativeCall_GameCenter.Instance.ReportProgress ("g_ttd_goals_13", 100);
			
		}
		if (GlobalVar.isAndroidPlatform) {

			if (packet.total_try_gacha >= 100)
				NativeCall_GameCenter.Instance.ReportProgress ("PLAY_GAMES_ACHIEVEMENT_ID_13", 100);
		}
	}

}
