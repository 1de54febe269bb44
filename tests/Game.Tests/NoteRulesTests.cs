using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The rules a song's play rests on: the chart parser, NoteController's judging, combo and fever, the start's key.
	public class NoteRulesTests : IDisposable, NoteParserDelegate, NoteControllerDelegate
	{
		List<ModeInfo> modes;
		string parseResult;
		readonly List<JUDGEMENT_TYPE> judged = new List<JUDGEMENT_TYPE>();
		long shownScore;
		long shownGold;
		NoteController controller;

		public NoteRulesTests()
		{
			Headless.Reset();
		}

		public void Dispose()
		{
			Time.timeScale = 1f;
			Headless.Reset();
		}

		void NoteParserDelegate.OnResultNoteParser(string result, List<ModeInfo> listMode, Dictionary<int, string> dicAudioName)
		{
			parseResult = result;
			modes = listMode;
		}

		void NoteControllerDelegate.OnJudgedNote(int index, NOTE_TYPE noteType, JUDGEMENT_TYPE judgementType, float noteScoreRate, Vector3 pos)
		{
			judged.Add(judgementType);
		}

		void NoteControllerDelegate.ScoreRender_NoteScore(long value)
		{
			shownScore = value;
		}

		void NoteControllerDelegate.ScoreRender_GoldScore(long value)
		{
			shownGold = value;
		}

		void NoteControllerDelegate.Rebirth()
		{
		}

		void NoteControllerDelegate.IsPause()
		{
		}

		void NoteControllerDelegate.IsResume()
		{
		}

		// One tune (bar) of 4/4 at 120 bpm lasts 2 s. Lane notes: "tune:grid[:TYPE[:data]]".
		const string Chart =
			"<jam fadeOutTune=\"1\" fadeOutGrid=\"0.5\"><audio><file index=\"0\" name=\"a.wav\"/></audio>" +
			"<mode difficulty=\"0\" keyCount=\"3\" numTune=\"4\"><track type=\"1\"><note tune=\"0\" grid=\"0\"/></track>" +
			"<track type=\"0\"><note tune=\"0\" grid=\"0\"/><note tune=\"1\" grid=\"0.5\"/><note tune=\"1\" grid=\"0.75\"/></track>" +
			"<track type=\"0\"><note tune=\"0\" grid=\"0.25\" type=\"LONG_FIRST\" data=\"0.5\"/><note tune=\"0\" grid=\"0.75\" type=\"LONG_END\"/>" +
			"<note tune=\"1\" grid=\"0\" type=\"LONG_FIRST\" data=\"1\"/><note tune=\"2\" grid=\"0\" type=\"LONG_END\"/></track>" +
			"<track type=\"0\"><note tune=\"3\" grid=\"0\" form=\"CRISTAL\"/></track></mode>" +
			"<mode difficulty=\"0\" keyCount=\"4\" numTune=\"2\"><track type=\"0\"><note tune=\"0\" grid=\"0\"/></track></mode>" +
			"<mode difficulty=\"1\" keyCount=\"3\" numTune=\"2\"><track type=\"0\"><note tune=\"0\" grid=\"0\"/></track></mode></jam>";

		void Parse(string xml, int keyCount, int difficulty, bool isHalf)
		{
			modes = null;
			new GameObject("parser").AddComponent<NoteParser>().ParseNote(xml, keyCount, difficulty, this, isHalf);
			Assert.NotNull(modes);
		}

		[Fact]
		public void ChartParserKeepsTheAskedModeAndCutsTheShortVersionAtTheEndLine()
		{
			Parse(Chart, 3, 0, false);
			Assert.Equal("0", parseResult);
			ModeInfo full = Assert.Single(modes);
			Assert.Equal(4, full.numTune);
			Assert.Equal(8, full.noteTotal);
			Assert.Equal(2, full.listTrack[2].longNoteCount);
			Assert.Equal(3, full.trackTypeCount[0]);

			// The short version ends at tune 1.5: a note on the line stays, a long note ending past it goes with its end.
			Parse(Chart, 3, 0, true);
			ModeInfo half = Assert.Single(modes);
			Assert.Equal(2, half.numTune);
			Assert.Equal(4, half.noteTotal);
			Assert.Equal(1, half.listTrack[2].longNoteCount);
			Assert.Empty(half.listTrack[3].listNote);

			// No mode of 5 keys: the difficulty's modes; no mode of difficulty 2: every mode.
			Parse(Chart, 5, 0, false);
			Assert.Equal(new[] { 3, 4 }, modes.ConvertAll(m => m.keyCount));
			Parse(Chart, 3, 2, false);
			Assert.Equal(3, modes.Count);

			Parse("<jam><mode", 3, 0, false);
			Assert.Equal("-1", parseResult);
		}

		/// <summary>Plays a chart of lane notes at the given times (in s, 120 bpm) on a NoteController.</summary>
		void Play(params float[][] laneTimes)
		{
			StringBuilder xml = new StringBuilder("<jam><mode difficulty=\"0\" keyCount=\"3\" numTune=\"8\">");
			foreach (float[] times in laneTimes)
			{
				xml.Append("<track type=\"0\">");
				foreach (float t in times)
				{
					float tunes = t / 2f;
					xml.AppendFormat(CultureInfo.InvariantCulture, "<note tune=\"{0}\" grid=\"{1}\"/>", (int)tunes, tunes - (int)tunes);
				}
				xml.Append("</track>");
			}
			Parse(xml.Append("</mode></jam>").ToString(), 3, 0, false);
			new GameObject("items").AddComponent<GameItemManager>();
			controller = new GameObject("notes").AddComponent<NoteController>();
			controller.PlayNote(120, 1f, modes[0], null, this);
		}

		/// <summary>Runs the song clock to a time (the last stretch slowed down), then holds it there.</summary>
		void HoldAt(float songTime)
		{
			Time.timeScale = 1f;
			Assert.True(Headless.RunUntil(() => controller.GetAudioTime() >= songTime - 0.02f, 10));
			Time.timeScale = 0.1f;
			Assert.True(Headless.RunUntil(() => controller.GetAudioTime() >= songTime, 10));
			Time.timeScale = 0f;
		}

		void Press(int lane)
		{
			controller.SetKeyStatus(lane, true);
			controller.SetKeyStatus(lane, false);
		}

		[Fact]
		public void KeyIsJudgedByItsDistanceToTheNextNoteOfItsLane()
		{
			Play(new float[] { 1f, 2f, 3f, 4f, 5f, 6f });
			float[] pressTimes = { 0.96f, 2.07f, 2.89f, 3.85f, 4.78f, 5.6f };
			foreach (float t in pressTimes)
			{
				HoldAt(t);
				Press(0);
			}
			// 0.04, 0.07, 0.11, 0.15 and 0.22 s off; 0.4 s early is no judgement, and the note is missed once it passes.
			Assert.Equal(new[] { JUDGEMENT_TYPE.PERFECT, JUDGEMENT_TYPE.EXCELLENT, JUDGEMENT_TYPE.GREATE, JUDGEMENT_TYPE.GOOD, JUDGEMENT_TYPE.MISS }, judged);
			HoldAt(6.2f);
			Assert.Equal(JUDGEMENT_TYPE.MISS, judged[judged.Count - 1]);
			Assert.Equal(6, judged.Count);
			Assert.Equal(1000 + 900 + 800 + 500, shownScore);
			Press(1);
			Assert.Equal(6, judged.Count);
		}

		[Fact]
		public void TheSettingsSyncMovesTheJudgingClock()
		{
			// The same key 0.12 s late: a GREATE at the slider's 0 ms (syncMS 0.5), a PERFECT at its +100 ms (0.75).
			float sync = GameInfo.Instance.syncMS;
			foreach (float syncMS in new[] { 0.5f, 0.75f })
			{
				GameInfo.Instance.syncMS = syncMS;
				Play(new float[] { 1f });
				HoldAt(1.12f);
				Press(0);
			}
			GameInfo.Instance.syncMS = sync;
			Assert.Equal(new[] { JUDGEMENT_TYPE.GREATE, JUDGEMENT_TYPE.PERFECT }, judged);
		}

		[Fact]
		public void TheGoldBoosterAndTheLuckyBoxRaiseTheVisitorsGoldWithOneDrawOfTheBoxASong()
		{
			// items.json, both selected: the booster 50 (5 times the gold), the lucky box 5..15 (0.5 to 1.4 more, one draw a song).
			Play(new float[] { 1f });
			foreach (L_GameItemData item in GameData.Load(ServerHost.DefaultDataDir).items)
			{
				GameItemManager.inst.AddItemConfig(new GameItemManager.GameItemConfig(item.item_idx, item.name, item.purchase_value, item.purchase_type, item.data1, item.data2) { isSelected = true });
			}
			controller.PlayNote(120, 1f, modes[0], null, this);
			controller.RaiseScore(100f, 0);
			long first = shownGold;
			Assert.InRange(first, 549, 640);
			for (int i = 1; i < 10; i++)
			{
				controller.RaiseScore(100f, 0);
			}
			Assert.InRange(shownGold, first * 10 - 10, first * 10 + 10);
		}

		[Fact]
		public void HitsBuildTheComboAndTheFeverWhichDoublesTheScoreAndAMissBreaksTheCombo()
		{
			float[] many = new float[27];
			for (int i = 0; i < many.Length; i++)
			{
				many[i] = 1f;
			}
			Play(many, new float[] { 1.2f });
			HoldAt(1f);
			for (int i = 0; i < 25; i++)
			{
				Assert.Equal(0, controller.startFeverTune);
				Press(0);
			}
			// 25 hits of 4 fever points: the fever starts in the song's first tune (held as tune 1).
			Assert.Equal(25, controller.ComboCount);
			Assert.Equal(1, controller.startFeverTune);
			Assert.Equal(100f, controller.FeverPoint);

			Press(0);
			Assert.Equal(26, controller.ComboCount);
			Assert.Equal(1000.0, controller.FeverScore);
			Assert.Equal(26 * 1000 + 1000, shownScore);

			// 0.2 s early on the other lane: a miss; the combo starts again.
			Press(1);
			Assert.Equal(JUDGEMENT_TYPE.MISS, judged[judged.Count - 1]);
			Assert.Equal(0, controller.ComboCount);
			Press(0);
			Assert.Equal(1, controller.ComboCount);
		}

		[Fact]
		public void GameStartTakesAKeyAndIsRefusedWithoutOne()
		{
			GameLogic logic = new GameLogic(GameData.Load(ServerHost.DefaultDataDir));
			logic.Login(new C2L_Login { usn = "rules", device_serial = "rules" });
			Account account = logic.AccountByUsn("rules");
			int max = logic.data.settings.max_oxygen;
			Assert.Equal(max, account.ticket);

			G2C_RequestGameStartAck ack = (G2C_RequestGameStartAck)logic.Handle(account, new C2G_RequestGameStart { music_idx = 1, theme_idx = 1 });
			Assert.Equal(eResultCode.SUCCESS, ack.result_code);
			Assert.Equal(max - 1, ack.ticket);
			// The recharge starts with the first key taken from full keys.
			Assert.True(GameLogic.Now - ack.ticket_at < TimeSpan.FromMinutes(1));

			account.ticket = 0;
			account.ticket_at = GameLogic.Now;
			ack = (G2C_RequestGameStartAck)logic.Handle(account, new C2G_RequestGameStart { music_idx = 1, theme_idx = 1 });
			Assert.Equal(eResultCode.N_ENOUGH_TICKET, ack.result_code);
			Assert.Equal(0, account.ticket);

			// A key recharged since: the start takes it.
			account.ticket_at = GameLogic.Now.AddSeconds(-logic.data.settings.recharge_second);
			ack = (G2C_RequestGameStartAck)logic.Handle(account, new C2G_RequestGameStart { music_idx = 1, theme_idx = 1 });
			Assert.Equal(eResultCode.SUCCESS, ack.result_code);
			Assert.Equal(0, ack.ticket);
		}
	}
}
