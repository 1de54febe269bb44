/*
 * Holds a fixed table of music names and BPMs, picks stages from it, and passes the chosen name
 * and BPM to UserSetting before switching to the game prefab. A lazily created singleton owns the
 * table. InitMusicSet fills the table once, and later calls return early. ShakeStage keeps the
 * last picked index in _nRandom, which starts at -1 to mean that no stage has been picked yet.
 * Each PlayMusic overload ends in the private one, which writes the settings and changes the
 * prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager
{
	static StageManager _Instance;

	public List<MusicSet> musicSet;

	private bool _initialize = false;

	/// <summary>
	/// Index of the current stage in musicSet; it stays -1 until ShakeStage first assigns one.
	/// </summary>
	private int _nRandom = -1;

	public class MusicSet
	{
		public string MusicName;
		public int MusicBpm;

		public MusicSet()
		{
		}

		public void SetData(string _name, int _bpm)
		{
			MusicName = _name;
			MusicBpm = _bpm;
		}
	}

	public static StageManager Instance
	{
		get 
		{
			if(_Instance == null)
			{
				_Instance = new StageManager();
			}
			return _Instance; 
		}
	}

	public StageManager()
	{

	}

	/// <summary>
	/// Guarded by _initialize so that repeated calls from ShakeStage, GetBPM and getStageName do
	/// not rebuild the table or add duplicate entries.
	/// </summary>
	public void InitMusicSet()
	{
		if(_initialize)
			return;
		musicSet = new List<MusicSet>();
		SetData("LuvPremium_01",178);
		SetData("Invitation_01",125);
		SetData("Whistle_01",128);
		SetData("Revival On_01",130);
		SetData("Invitation II_01",140);
		SetData("A Christmas Memory_01",170);
		SetData("A Little Dream_01",128);
		SetData("Black Swan_01",175);
		SetData("Wonderland Adventure Mix_01",130);
		SetData("Pink Gold_01",134);
		SetData("Hide And Seek_01",131);
		SetData("Show Me The Love_01",146);
		SetData("Couple Breaking_01",170);
		SetData("New World Black_01",150);
		SetData("The Queen_01",125);
		SetData("Please Give Me A Lover_01",146);
		SetData("Demolished Soon_01",123);
		SetData("Kan Kan_01",170);
		SetData("William Tell_01",148);
		SetData("ShowDown_01",170);
		SetData("Instant World_01",145);
		SetData("Choral_01",120);
		SetData("Luv Luv Melody_01",178);
		SetData("Xeroize_01",200);
		SetData("Loving You_01",137);
		SetData("Mercury_01",145);
		SetData("Flat Shoes_01",140);
		SetData("FRANTIC ARCADE_01",180);
		SetData("PLASTIC GIRLS_01",130);
		SetData("Chocolate_01",180);
		SetData("Uber 6_01",205);

		_initialize = true;
	}
	
	void SetData(string _name, int _bpm)
	{
		MusicSet _mSet = new MusicSet();
		_mSet.SetData(_name, _bpm );
		musicSet.Add(_mSet);
	}
	
	int GetStageValue
	{
		get
		{
			return _nRandom;
		}
	}

	/// <summary>
	/// Setting an index copies that entry's name and BPM into UserSetting before the index is
	/// stored, so the value must be a valid position in musicSet.
	/// </summary>
	int SetStageValue
	{
		set
		{
			UserSetting.Instance.stageInfo__SetCurrentStageName = (musicSet[value].MusicName);
			UserSetting.Instance.stageInfo__SetCurrentStageBpm = ((int)musicSet[value].MusicBpm);
			_nRandom = value;
		}
	}

	/// <summary>
	/// Rerolls until the index differs from the previous one, so the same stage never comes twice
	/// in a row. For example, with a previous index of 4, a roll of 4 repeats the loop and a roll
	/// of 9 ends it. On the first call the previous index is -1, so any roll ends the loop.
	/// </summary>
	public void ShakeStage()
	{
		InitMusicSet();
		int _temp = GetStageValue;
		while(GetStageValue == _temp)
		{
			// With one entry or none, no different index exists, so 0 is used rather than looping
			// forever.
			if(musicSet.Count <= 1)
			{
				_temp = 0;
				break;
			}
			_temp = Random.Range(0,musicSet.Count);
			Debug.Log("Previous Stage Num: " + GetStageValue + "\nCurrent Stage Num: " + _temp );
		}
		SetStageValue = _temp;
		Debug.Log("NAME: " + musicSet[GetStageValue].MusicName + " BPM: " + musicSet[GetStageValue].MusicBpm);
	}
	
	/// <summary>
	/// Linear search by exact name. It returns 0 when nothing matches, and the error is logged only
	/// after the last entry fails.
	/// </summary>
	public int GetBPM(string musicName)
	{
		Instance.InitMusicSet();
		int temp = 0;
		for(int i = 0; i < Instance.musicSet.Count; i++)
		{
			if(Instance.musicSet[i].MusicName == musicName)
			{
				temp = Instance.musicSet[i].MusicBpm;
				break;
			}
			else if (i == Instance.musicSet.Count -1 )
			{
				Debug.LogError("stageName is Wrong.");
			}
		}
		return temp;
	}
	
	/// <summary>
	/// Returns the name at the current index. If the index is -1, it returns an empty string and
	/// logs an error.
	/// </summary>
	public string getStageName()
	{
		Instance.InitMusicSet();
		string temp = "";
		for(int i =0; i < Instance.musicSet.Count; i++)
		{
			if(i == Instance.GetStageValue)
			{
				temp = Instance.musicSet[i].MusicName;
				break;
			}
			else if(i == Instance.musicSet.Count -1)
			{
				Debug.LogError("bpm is Wrong.");
			}
		}
		return temp;
	}

	/// <summary>
	/// Custom uses the passed name and BPM as given, Random picks a new stage first, and any other
	/// mode replays the stage at the stored index.
	/// </summary>
	public void PlayMusic(E.StageSelect selectMode, string __StageName = "", int __StageBpm = 0)
	{
		switch (selectMode)
		{
			case E.StageSelect.Custom:
			PlayMusic(__StageName, __StageBpm);
			break;
			//Getting random stage.
			case E.StageSelect.Random :
			ShakeStage();
			PlayMusic(musicSet[GetStageValue].MusicName, musicSet[GetStageValue].MusicBpm);
			break;
			//Staying on current stage
			default :
			PlayMusic(musicSet[GetStageValue].MusicName, musicSet[GetStageValue].MusicBpm);
			break;
		}
	}
	/// <summary>
	/// The BPM comes from GetBPM, so an unknown name plays with a BPM of 0.
	/// </summary>
	public void PlayMusic(string _name)
	{
		PlayMusic(_name, GetBPM(_name));
	}
	/// <summary>
	/// Both settings are written before the prefab switches to GAME.
	/// </summary>
	private void PlayMusic(string _name, int _bpm)
	{
		UserSetting.Instance.stageInfo__SetCurrentStageName = _name;
		UserSetting.Instance.stageInfo__SetCurrentStageBpm = _bpm;
		Debug.Log("UserSetting.Instance.stageInfo__SetCurrentStageName = " + _name);
		Debug.Log("UserSetting.Instance.stageInfo__SetCurrentStageBpm = " + _bpm);
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GAME);
	}
}
