using UnityEngine;

/// <summary>
/// The RESULT screen. It shows the play kept in ResultBoard (score, rank, max combo, judgement
/// counts, gold), reports it to the game server with C2G_RequestGameResult and, on the ack, takes
/// the new gold and play counts, reports the achievements and offers the ad (AD_BANNER_POPUP). The next
/// button goes to the lobby.
/// </summary>
public class Result : MonoBehaviour
{
	public tk2dSprite nextButtonSprite;

	public UnityEngine.UI.Text txtScore;
	public UnityEngine.UI.Text txtRank;
	public UnityEngine.UI.Text txtMaxCombo;
	public UnityEngine.UI.Text txtJudgement;
	public UnityEngine.UI.Text txtGold;
	public EffectStageRank effectStageRank;

	public bool isReceived { get; private set; }

	void OnEnable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestGameResultAck>(G2C_RequestGameResultAckHandler);
	}

	void OnDisable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestGameResultAck>(G2C_RequestGameResultAckHandler);
	}

	void Start()
	{
		ResultBoard.BoardList board = ResultBoard.Instance.sBoard;
		int[] counts = board._judgementCount != null && board._judgementCount.Length >= 5 ? board._judgementCount : new int[5];
		long score = (long)(board._noteScore + board._feverScore);

		txtScore.text = score.ToString("N0");
		txtRank.text = ResultBoard.Instance.GetCalculateRankToString();
		txtMaxCombo.text = board._maxCombo.ToString();
		txtJudgement.text = counts[0] + " / " + counts[1] + " / " + counts[2] + " / " + counts[3] + " / " + counts[4];
		txtGold.text = ((long)board._goldScore).ToString("N0");
		effectStageRank.ShowCurrentRank();

		SendGameResult(board, counts, score);
	}

	private void SendGameResult(ResultBoard.BoardList board, int[] counts, long score)
	{
		C2G_RequestGameResult packet = new C2G_RequestGameResult();
		packet.score = (int)score;
		packet.theme_idx = DataManager.inst.themeIdx;
		packet.music_idx = GlobalVar.currMusicIndex;
		packet.played_array = (byte)KeySetting.difficulty;
		packet.reward = (int)board._goldScore;
		packet.jackpot = (short)counts[0];
		packet.awesome = (short)(counts[1] + counts[2]);
		packet.good = (short)counts[3];
		packet.miss = (short)counts[4];
		packet.max_combo = (short)board._maxCombo;

		BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
		Indicator.inst.View(null, true);
	}

	void G2C_RequestGameResultAckHandler(G2C_RequestGameResultAck packet)
	{
		Indicator.inst.Hide();
		isReceived = true;

		// The achievements compare the new gold with the stored one, so they go before the update.
		new GameCenterReport().Send(packet);

		ReceivedData.inst.myData.gold = packet.gold;
		ReceivedData.inst.myData.total_gold = packet.total_gold;
		ReceivedData.inst.myData.today_play_count = packet.today_play_count;

		if (packet.rankchar != '\0')
			txtRank.text = packet.rankchar.ToString();

		// The ad offer sits over the result (GoldBannerPopup blinks nextButtonSprite), greyed after the day's last ad.
		GameObject adBanner = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AD_BANNER_POPUP);
		adBanner.GetComponent<AdBannerPopup>().EnableAdButton = VungleManager.inst.todayAdCount < VungleManager.inst.todayMaxCount;
	}

	void OnClickNext()
	{
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);
	}
}
