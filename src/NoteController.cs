using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rhythm core of the game screen. PlayNote starts a song clock at 0 (the start of tune 0); a note
/// sits at (tune + grid) tunes, one tune lasting beat * (4 / numBeat) quarter notes at the song's bpm.
/// Lane notes (track type 0) are judged by the distance in seconds between a key press and the
/// nearest unjudged note of that lane, on the song clock less the settings' sync; notes of the other
/// track types play their audio at their time (type 1 on the music source, others as one-shots). Score,
/// combo and fever are counted here and reported through NoteControllerDelegate; at the end of the chart
/// (or EndPlay, or the quit flag of the pause popup) the result goes to ResultBoard and the game-over
/// object opens the RESULT screen.
/// </summary>
public class NoteController : MonoBehaviour
{
	/// <summary>Judgement windows: largest press-to-note distance, in seconds, for each judgement.</summary>
	public const float WINDOW_PERFECT = 0.05f;
	public const float WINDOW_EXCELLENT = 0.09f;
	public const float WINDOW_GREATE = 0.13f;
	public const float WINDOW_GOOD = 0.18f;
	/// <summary>A press further than GOOD but within this is a MISS; further away it is ignored.</summary>
	public const float WINDOW_MISS = 0.25f;

	const float NOTE_SCORE = 1000f;
	const int COMBO_BONUS_STEP = 50;
	const int COMBO_BONUS_PER_COMBO = 10;
	const float FEVER_SECONDS = 10f;
	const float FEVER_SCORE_RATE = 2f;
	const float END_MARGIN = 1f;
	const float FADE_OUT_SECONDS = 2f;

	/// <summary>startFeverTune values for the two special fevers (a plain fever holds the tune it began in, at least 1).</summary>
	public readonly int VALUE_DISCO_TIME = -1;
	public readonly int VALUE_PARTY_TIME = -2;

	public AudioSource musicSource;
	public AudioSource effectSource;
	/// <summary>Shown when the play ends; its GameOver component opens the RESULT screen once its animation stops.</summary>
	public GameObject gameOverObject;

	public Action OnEnd;
	public int noteTotal;
	/// <summary>0 without fever; VALUE_DISCO_TIME, VALUE_PARTY_TIME or the starting tune during one.</summary>
	public int startFeverTune;
	/// <summary>The bonus given at the last combo step (every 50 combos).</summary>
	public int comboScore;

	public int ComboCount { get; private set; }
	/// <summary>0..100; fills with hits, a fever starts at 100 and drains it.</summary>
	public float FeverPoint { get; private set; }
	/// <summary>Extra score earned during fevers.</summary>
	public double FeverScore { get; private set; }
	public bool isPlaying { get; private set; }
	public bool IsPause { get; private set; }

	public float ChangeSpeed
	{
		get { return playSpeed; }
		set { playSpeed = value; }
	}

	class PlayNoteData
	{
		public NoteInfo info;
		public int lane;
		public int trackType;
		public float time;
		public bool judged;
		public PlayNoteData longEnd;
	}

	private NoteControllerDelegate _delegate;
	private ModeInfo modeInfo;
	private Dictionary<int, AudioClip> dicAudio;
	private float playSpeed = 1f;
	private float secondsPerTune = 2f;
	private bool isHalf;
	private bool isEnded;

	private List<PlayNoteData>[] lanes = new List<PlayNoteData>[0];
	private int[] laneNext = new int[0];
	private PlayNoteData[] holding = new PlayNoteData[0];
	private List<PlayNoteData> autoNotes = new List<PlayNoteData>();
	private int autoNext;
	private PlayNoteData guidedNote;

	private float songTime;
	private float endTime;
	private float musicStartTime = -1f;
	private float musicVolume = 1f;
	private float feverEndTime;
	/// <summary>The settings' sync (GameInfo.syncMS 0..1, shown as -200 to +200 ms) in seconds: keys are judged by songTime less it.</summary>
	private float syncOffset;
	private float goldBoosterRatio;

	private double noteScore;
	private double goldScore;
	private int maxCombo;
	private int[] judgementCount = new int[5];

	public void PlayNote(int bpm, float speed, ModeInfo mode, Dictionary<int, AudioClip> audio, NoteControllerDelegate del)
	{
		_delegate = del;
		modeInfo = mode;
		dicAudio = audio != null ? audio : new Dictionary<int, AudioClip>();
		playSpeed = speed;
		isHalf = KeySetting.isHalf;
		syncOffset = (GameInfo.Instance.syncMS * 400f - 200f) / 1000f;
		// The booster and the lucky box; the box is one draw a song.
		goldBoosterRatio = GameItemManager.inst.GetGoldBoosterRatio();

		int beat = mode.beat > 0 ? mode.beat : 4;
		int unit = mode.numBeat > 0 ? mode.numBeat : 4;
		secondsPerTune = 60f / Mathf.Max(1, bpm) * beat * 4f / unit;

		BuildNotes(mode);

		songTime = 0f;
		guidedNote = null;
		musicStartTime = -1f;
		noteScore = 0;
		goldScore = 0;
		FeverScore = 0;
		FeverPoint = 0;
		startFeverTune = 0;
		comboScore = 0;
		ComboCount = 0;
		maxCombo = 0;
		judgementCount = new int[5];
		isEnded = false;
		IsPause = false;
		isPlaying = true;

		UserSetting.Instance.game_isGameOver = false;
		UserSetting.Instance.game_isQuit = false;
		AudioListener.pause = false;
		if (gameOverObject != null)
			gameOverObject.SetActive(false);
		if (musicSource == null)
			musicSource = gameObject.AddComponent<AudioSource>();
		if (effectSource == null)
			effectSource = gameObject.AddComponent<AudioSource>();
		musicSource.Stop();

		Debug.Log("NoteController.PlayNote - bpm: " + bpm + ", lanes: " + lanes.Length + ", notes: " + noteTotal + ", end: " + endTime + " s");
		_delegate.ScoreRender_NoteScore(0);
		_delegate.ScoreRender_GoldScore(0);
	}

	private void BuildNotes(ModeInfo mode)
	{
		int laneCount = Mathf.Max(0, mode.keyCount);
		lanes = new List<PlayNoteData>[laneCount];
		for (int i = 0; i < laneCount; i++)
			lanes[i] = new List<PlayNoteData>();
		laneNext = new int[laneCount];
		holding = new PlayNoteData[laneCount];
		autoNotes = new List<PlayNoteData>();
		autoNext = 0;

		float lastTime = 0f;
		int lane = 0;
		int count = 0;
		foreach (TrackInfo track in mode.listTrack)
		{
			if (track.listNote == null)
				continue;
			if (track.type == 0 && lane >= laneCount)
			{
				Debug.LogWarning("NoteController - more lane tracks than keys; track skipped");
				continue;
			}

			PlayNoteData openLong = null;
			foreach (NoteInfo info in track.listNote)
			{
				PlayNoteData n = new PlayNoteData();
				n.info = info;
				n.lane = track.type == 0 ? lane : -1;
				n.trackType = track.type;
				n.time = (info.tune + info.grid) * secondsPerTune;
				lastTime = Mathf.Max(lastTime, n.time);

				if (track.type != 0)
				{
					autoNotes.Add(n);
					continue;
				}

				if (info.type == NOTE_TYPE.LONG_FIRST)
				{
					openLong = n;
				}
				else if (info.type == NOTE_TYPE.LONG_END && openLong != null)
				{
					openLong.longEnd = n;
					openLong = null;
				}
				lanes[lane].Add(n);
				count++;
			}

			if (track.type == 0)
			{
				lanes[lane].Sort((a, b) => a.time.CompareTo(b.time));
				lane++;
			}
		}
		autoNotes.Sort((a, b) => a.time.CompareTo(b.time));

		noteTotal = count;
		endTime = Mathf.Max(mode.numTune * secondsPerTune, lastTime + END_MARGIN);
	}

	void Update()
	{
		if (!isPlaying)
			return;

		// The pause popup's quit only sets this flag.
		if (UserSetting.Instance.game_isGameOver)
		{
			EndPlay();
			return;
		}

		if (IsPause)
			return;

		songTime += Time.deltaTime;

		PlayAutoNotes();
		if (GlobalVar.ingame_autoPlay)
			PressAutoPlayNotes();
		JudgePassedNotes();
		UpdateFever();
		GuideTutorial();

		if (isHalf && musicSource != null && songTime > endTime - FADE_OUT_SECONDS)
		{
			musicSource.volume = musicVolume * Mathf.Clamp01((endTime - songTime) / FADE_OUT_SECONDS);
		}

		if (songTime >= endTime)
		{
			EndPlay();
		}
	}

	private void PlayAutoNotes()
	{
		while (autoNext < autoNotes.Count && autoNotes[autoNext].time <= songTime)
		{
			PlayNoteData n = autoNotes[autoNext++];
			AudioClip clip;
			if (!dicAudio.TryGetValue((int)n.info.data, out clip) || clip == null)
				continue;

			if (n.trackType == 1)
			{
				musicVolume = n.info.volume;
				musicSource.clip = clip;
				musicSource.volume = musicVolume;
				musicSource.Play();
				musicStartTime = n.time;
				SynchronizeAudio();
				if (!isHalf)
					endTime = Mathf.Max(endTime, n.time + clip.length);
			}
			else
			{
				effectSource.PlayOneShot(clip);
			}
		}
	}

	// The admin console's autoplay: each lane's next note is pressed when its time comes (a long note is held to its end).
	private void PressAutoPlayNotes()
	{
		for (int lane = 0; lane < lanes.Length; lane++)
		{
			List<PlayNoteData> list = lanes[lane];
			for (int i = laneNext[lane]; i < list.Count; i++)
			{
				PlayNoteData n = list[i];
				if (n.judged || n.info.type == NOTE_TYPE.LONG_END)
					continue;
				if (n.time <= songTime - syncOffset)
					SetKeyStatus(lane, true);
				break;
			}
		}
	}

	private void JudgePassedNotes()
	{
		for (int lane = 0; lane < lanes.Length; lane++)
		{
			List<PlayNoteData> list = lanes[lane];
			for (int i = laneNext[lane]; i < list.Count; i++)
			{
				PlayNoteData n = list[i];
				if (n.judged)
					continue;
				if (n == holding[lane])
				{
					// Held to its end: the long note is complete.
					if (songTime - syncOffset >= n.time)
					{
						holding[lane] = null;
						Judge(n, JUDGEMENT_TYPE.PERFECT, true);
					}
					continue;
				}
				if (n.time + WINDOW_GOOD >= songTime - syncOffset)
					break;

				Judge(n, JUDGEMENT_TYPE.MISS, false);
				if (n.longEnd != null && !n.longEnd.judged)
					Judge(n.longEnd, JUDGEMENT_TYPE.MISS, false);
			}
			while (laneNext[lane] < list.Count && list[laneNext[lane]].judged)
				laneNext[lane]++;
		}
	}

	/// <summary>In the tutorial the finger pointer shows the lane of the next note to press.</summary>
	private void GuideTutorial()
	{
		if (ReceivedData.inst == null || !ReceivedData.inst.isTutorialMode)
			return;

		PlayNoteData next = null;
		for (int lane = 0; lane < lanes.Length; lane++)
		{
			if (laneNext[lane] < lanes[lane].Count && (next == null || lanes[lane][laneNext[lane]].time < next.time))
				next = lanes[lane][laneNext[lane]];
		}
		if (next == null || next == guidedNote || TTD_Tutorial.inst == null)
			return;

		guidedNote = next;
		TTD_Tutorial.inst.PlayFingerPointer(next.lane, 1);
	}

	/// <summary>Called by the game screen when lane key goes down or up.</summary>
	public void SetKeyStatus(int key, bool down)
	{
		if (!isPlaying || IsPause || key < 0 || key >= lanes.Length)
			return;

		if (down)
		{
			PlayNoteData target = null;
			List<PlayNoteData> list = lanes[key];
			for (int i = laneNext[key]; i < list.Count; i++)
			{
				if (!list[i].judged && list[i].info.type != NOTE_TYPE.LONG_END)
				{
					target = list[i];
					break;
				}
			}
			if (target == null)
				return;

			float distance = Mathf.Abs(target.time - (songTime - syncOffset));
			if (distance > WINDOW_MISS)
				return;

			JUDGEMENT_TYPE judgement = JudgeByDistance(distance);
			Judge(target, judgement, true);
			if (target.longEnd != null)
			{
				if (judgement == JUDGEMENT_TYPE.MISS)
					Judge(target.longEnd, JUDGEMENT_TYPE.MISS, false);
				else
					holding[key] = target.longEnd;
			}
		}
		else
		{
			PlayNoteData end = holding[key];
			if (end == null)
				return;
			holding[key] = null;

			float early = end.time - (songTime - syncOffset);
			Judge(end, early > WINDOW_GOOD ? JUDGEMENT_TYPE.MISS : JudgeByDistance(Mathf.Abs(early)), true);
		}
	}

	private static JUDGEMENT_TYPE JudgeByDistance(float distance)
	{
		if (distance <= WINDOW_PERFECT)
			return JUDGEMENT_TYPE.PERFECT;
		if (distance <= WINDOW_EXCELLENT)
			return JUDGEMENT_TYPE.EXCELLENT;
		if (distance <= WINDOW_GREATE)
			return JUDGEMENT_TYPE.GREATE;
		if (distance <= WINDOW_GOOD)
			return JUDGEMENT_TYPE.GOOD;
		return JUDGEMENT_TYPE.MISS;
	}

	private static int JudgementIndex(JUDGEMENT_TYPE judgement)
	{
		switch (judgement)
		{
			case JUDGEMENT_TYPE.PERFECT: return 0;
			case JUDGEMENT_TYPE.EXCELLENT: return 1;
			case JUDGEMENT_TYPE.GREATE: return 2;
			case JUDGEMENT_TYPE.GOOD: return 3;
			default: return 4;
		}
	}

	private static float JudgementRate(JUDGEMENT_TYPE judgement)
	{
		switch (judgement)
		{
			case JUDGEMENT_TYPE.PERFECT: return 1f;
			case JUDGEMENT_TYPE.EXCELLENT: return 0.9f;
			case JUDGEMENT_TYPE.GREATE: return 0.8f;
			case JUDGEMENT_TYPE.GOOD: return 0.5f;
			default: return 0f;
		}
	}

	private static float FeverGain(JUDGEMENT_TYPE judgement)
	{
		switch (judgement)
		{
			case JUDGEMENT_TYPE.PERFECT: return 4f;
			case JUDGEMENT_TYPE.EXCELLENT: return 3f;
			case JUDGEMENT_TYPE.GREATE: return 2f;
			case JUDGEMENT_TYPE.GOOD: return 1f;
			default: return 0f;
		}
	}

	private static float FormRate(NOTE_FORM form)
	{
		switch (form)
		{
			case NOTE_FORM.CRISTAL: return 1.5f;
			case NOTE_FORM.RAINBOW: return 2f;
			default: return 1f;
		}
	}

	private void Judge(PlayNoteData n, JUDGEMENT_TYPE judgement, bool pressed)
	{
		n.judged = true;
		judgementCount[JudgementIndex(judgement)]++;
		float formRate = FormRate(n.info.form);

		if (judgement == JUDGEMENT_TYPE.MISS)
		{
			ComboCount = 0;
			if (startFeverTune == 0)
				FeverPoint = Mathf.Max(0f, FeverPoint - 10f);
		}
		else
		{
			ComboCount++;
			maxCombo = Mathf.Max(maxCombo, ComboCount);

			double gained = NOTE_SCORE * JudgementRate(judgement) * formRate;
			noteScore += gained;
			if (startFeverTune != 0)
				FeverScore += gained * (FEVER_SCORE_RATE - 1f);

			if (ComboCount % COMBO_BONUS_STEP == 0)
			{
				comboScore = ComboCount * COMBO_BONUS_PER_COMBO;
				noteScore += comboScore;
			}

			if (startFeverTune == 0)
			{
				FeverPoint = Mathf.Min(100f, FeverPoint + FeverGain(judgement));
				if (FeverPoint >= 100f)
					StartFever();
			}
		}

		Vector3 pos = pressed ? new Vector3(n.lane, 0f, 1f) : Vector3.zero;
		_delegate.OnJudgedNote(n.lane, n.info.type, judgement, formRate, pos);
		_delegate.ScoreRender_NoteScore(GetTotalScore());
	}

	private void StartFever()
	{
		feverEndTime = songTime + FEVER_SECONDS;
		if (ComboCount >= 2 * COMBO_BONUS_STEP)
			startFeverTune = VALUE_PARTY_TIME;
		else if (ComboCount >= COMBO_BONUS_STEP)
			startFeverTune = VALUE_DISCO_TIME;
		else
			startFeverTune = Mathf.Max(1, (int)(songTime / secondsPerTune));
	}

	private void UpdateFever()
	{
		if (startFeverTune == 0)
			return;

		float left = feverEndTime - songTime;
		FeverPoint = Mathf.Clamp(left / FEVER_SECONDS * 100f, 0f, 100f);
		if (left <= 0f)
		{
			startFeverTune = 0;
			FeverPoint = 0f;
		}
	}

	private long GetTotalScore()
	{
		return (long)(noteScore + FeverScore);
	}

	/// <summary>Gold from the dancing visitors, raised by the gold booster and the lucky box.</summary>
	public void RaiseScore(float grade, int idx)
	{
		if (!isPlaying || IsPause)
			return;

		goldScore += grade * goldBoosterRatio;
		_delegate.ScoreRender_GoldScore((long)goldScore);
	}

	public void Pause()
	{
		if (!isPlaying || IsPause)
			return;

		IsPause = true;
		AudioListener.pause = true;
		musicSource.Pause();
		_delegate.IsPause();
	}

	public void Resume()
	{
		if (!isPlaying || !IsPause)
			return;

		IsPause = false;
		AudioListener.pause = false;
		if (musicStartTime >= 0f && musicSource.clip != null && songTime - musicStartTime < musicSource.clip.length)
		{
			musicSource.Play();
			SynchronizeAudio();
		}
		_delegate.IsResume();
	}

	/// <summary>Puts the music source at the song clock.</summary>
	public void SynchronizeAudio()
	{
		if (musicStartTime < 0f || musicSource == null || musicSource.clip == null)
			return;

		float t = songTime - musicStartTime;
		if (t >= 0f && t < musicSource.clip.length)
			musicSource.time = t;
	}

	/// <summary>Ends the play: the result goes to ResultBoard, then OnEnd, then the end screen.</summary>
	public void EndPlay()
	{
		if (isEnded)
			return;

		isEnded = true;
		isPlaying = false;
		IsPause = false;
		startFeverTune = 0;
		AudioListener.pause = false;
		if (musicSource != null)
			musicSource.Stop();
		for (int i = 0; i < holding.Length; i++)
			holding[i] = null;

		ResultBoard.BoardList board = new ResultBoard.BoardList();
		board._noteScore = noteScore;
		board._feverScore = FeverScore;
		board._goldScore = goldScore;
		board._comboCount = ComboCount;
		board._maxCombo = maxCombo;
		board._judgementCount = (int[])judgementCount.Clone();
		ResultBoard.Instance.SetScoreBoard(board);
		ResultBoard.Instance.GetScoreBoard();

		if (OnEnd != null)
			OnEnd();

		if (ReceivedData.inst != null && ReceivedData.inst.isTutorialMode)
		{
			// The tutorial goes on to the gacha instead of the result screen.
			TTD_Tutorial tutorial = TTD_Tutorial.inst;
			if (tutorial != null)
				tutorial.SendMessage("MoveGacha");
			else
				MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GACHA);
			return;
		}

		if (gameOverObject == null)
		{
			MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.RESULT);
			return;
		}
		gameOverObject.SetActive(true);
		Animation animation = gameOverObject.GetComponent<Animation>();
		if (animation == null)
			animation = gameOverObject.AddComponent<Animation>();
		if (gameOverObject.GetComponent<GameOver>() == null)
			gameOverObject.AddComponent<GameOver>();
		animation.Play();
	}

	/// <summary>Seconds since the start of the song (the music's own time once it plays).</summary>
	public float GetAudioTime()
	{
		return songTime;
	}

	/// <summary>Time left of the music ("m:ss"); the chart's end when no music plays.</summary>
	public string GetAudioRemindTime()
	{
		float end = endTime;
		if (musicStartTime >= 0f && musicSource != null && musicSource.clip != null && musicSource.clip.length > 0f)
			end = musicStartTime + musicSource.clip.length;
		return FormatTime(end - songTime);
	}

	/// <summary>Time left until the play ends ("m:ss").</summary>
	public string GetGameRemindTime()
	{
		return FormatTime(endTime - songTime);
	}

	/// <summary>Seconds left of the current fever (disco time countdown).</summary>
	public float GetDiscoTime()
	{
		if (startFeverTune == 0)
			return 0f;
		return Mathf.Max(0f, feverEndTime - songTime);
	}

	private static string FormatTime(float seconds)
	{
		int total = Mathf.Max(0, Mathf.CeilToInt(seconds));
		return (total / 60) + ":" + (total % 60).ToString("00");
	}
}
