/*
 * Keeps one shared set of per-device settings and progress (volumes, theme, coin effect, heart
 * senders, notice dismissals) and stores it as JSON at a fixed documents path. AutoLoad is the
 * entry point: it loads the file if it is present, and otherwise builds a fresh instance, fills it
 * with Init and writes it. Load pushes stored values out to AudioSystem, GlobalVar and
 * DataManager, while Save pulls the coin effect back from GlobalVar before writing. The heart and
 * notice helpers compare stored date strings against the time from ReceivedData.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;
using MiniJSON;


//DB에 저장될 정보
public class ThemeInfo
{
	public string name = string.Empty;
	public string openTime = string.Empty;//오픈 시간

	public ThemeInfo() {}
}

//DB에 저장될 정보
public class NoticeInfo
{
	public string idx = string.Empty;
	public string dtLookedDay;
	
	public NoticeInfo(){}
}

//개발자용 DB
public class GameInfo
{	
	public int PlayedGameCount = 0;
	public int curCoinEffect = 0;
	public bool isClickedRate = false;//별점주기 클릭했는지 확인.
	public int todayAdCount = 0;//광고키 소모한 수
	public string userId = string.Empty;
	public float speed = 1f;
	public int themeIdx = 1;
	public float volume_common = 1f;
	public float volume_coin = 1f;
	public float syncMS = 0.5f;
	public string dtCreateNew = string.Empty;
	public string dtViewedStarterPack = string.Empty;//마지막 스타터팩을 구매한 시간.
	public string language = string.Empty;//선택한 언어
	public string viewedAdDate = string.Empty;//광고를 보게 된 시간
	public string strHeartDate = string.Empty;
	public List<long> heartSenders = new List<long>();
	public List<NoticeInfo> infos = new List<NoticeInfo>();

	/// <summary>
	/// Number of days a dismissed notice stays in infos; NoticeInit adds it to the stored day of
	/// the month.
	/// </summary>
	private int CheckTime = 1;//공지사항 다시보지 않기 체크 일수
	private static readonly string path = PBX_Text.GetDocumentsFilePath(gpGlobalPath.__Dir__GameInfoPath);
	private static GameInfo _instance = null;
	
	public static bool CheckInfo()
	{
		return File.Exists(path);
	}
	
	public static void AutoLoad(GameInfo_LoadFinishHandler gameInfo_LoadFinishHandler = null)
	{
		if (CheckInfo())
		{
			Debug.LogWarning("Load GameInfo");
			Load(gameInfo_LoadFinishHandler);
		}
		else
		{
			Instance.Init();
			Debug.LogWarning("Save GameInfo");
			Save(gameInfo_LoadFinishHandler);
		}
	}
	
	public static void Delete()
	{
		File.Delete(path);
	}
	
	/// <summary>
	/// Once an instance exists, this only calls the handler, so a second Load never rereads the
	/// file. The file must exist, since StreamReader throws otherwise; AutoLoad checks this first
	/// with CheckInfo.
	/// </summary>
	public static void Load(GameInfo_LoadFinishHandler handler = null)
	{
		if ( _instance != null)
		{
			if (handler != null) handler();
			return;
		}
		
		StreamReader save = new StreamReader(path);
		string json = save.ReadToEnd();
		save.Close();
		// Create replaces the singleton, so the values below are pushed out from the freshly
		// parsed object.
		Create(json);

		Instance.SetVolume();

		GlobalVar.curCoinEffect = Instance.curCoinEffect;

		DataManager.inst.SetThemeIdxFromIdx(Instance.themeIdx);
		if (handler != null) handler();
	}
	
	public static void Save(GameInfo_LoadFinishHandler handler = null)
	{
		// Save never creates the instance itself; on a first run AutoLoad reaches it through the
		// Instance getter before calling Save.
		if (_instance == null)
		{
			Debug.LogError("instance is null");
			return;
		}

		Instance.SetVolume();
		Instance.curCoinEffect = GlobalVar.curCoinEffect;
		
		string json = MomoJson.Stringify(_instance);
		FileManager.Instance.CheckAndCreateDirectory(path);
		
		StreamWriter w = new StreamWriter(path);
		
		w.Write(json);
		w.Close();
		
		if (handler != null) handler();
	}
	
	public static void Create(string text)
	{
		_instance = MomoJson.ParseJSONObject<GameInfo>(Json.Deserialize(text));
	}

	public static string GetInfo()
	{
		return MomoJson.Stringify(_instance);
	}
	/// <summary>
	/// Created lazily on first access, so reading Instance before Load makes Load skip the file and
	/// keep the defaults.
	/// </summary>
	public static GameInfo Instance
	{
		get
		{
			if (_instance == null) _instance = new GameInfo();
			return _instance;
		}
	}
	
	public void Init()
	{
		Debug.LogError("GameInfoInit()");
		userId = ReceivedData.inst.NickName;
		Debug.LogWarning(userId);
		speed = 1f;
	}

	/// <summary>
	/// Returns an empty string on Android or iPhone builds and when the host has no addresses;
	/// otherwise it returns during the first pass of the loop, so only the first address is used.
	/// </summary>
	public string GetIp()
	{
		if (GlobalVar.isAndroidOrIPhonePlatform) return string.Empty;
		Debug.LogWarning("GET IP");
		string strHostName = string.Empty;
		strHostName = Dns.GetHostName();
		Debug.Log("Local Machine's Host Name: " + strHostName);
		IPHostEntry ipEntry = Dns.GetHostEntry(strHostName);
		IPAddress[] addr = ipEntry.AddressList;
		for(int i = 0; i < addr.Length; i++)
		{
			Debug.Log(string.Format("IP Address {0}: {1} ", i, addr[i].ToString()));
			string ip = addr[i].ToString();
            ip.Replace(",", string.Empty);
            char[] ip_Chars = ip.ToCharArray();
            ip = string.Empty;

            Debug.LogWarning(ip_Chars.Length);
            for(int j = 0; j < ip_Chars.Length; j++)
            {
                ip += ip_Chars[j] | '\x0030';
            }
            Debug.LogWarning(ip);

            return ip;
        }
		return string.Empty;
	}

	public delegate void GameInfo_LoadFinishHandler();


	public void HeartSendedInit()
	{
		if(string.IsNullOrEmpty(strHeartDate))
		{
			strHeartDate = ReceivedData.inst.myData.getCurrentTime().ToString();
			heartSenders = new List<long>();
			Save();
			return;
		}

		DateTime dt_A = Convert.ToDateTime(strHeartDate);
		DateTime dt_B = ReceivedData.inst.myData.getCurrentTime();

		// Clears the list once at least one whole day has passed, e.g. stamped at 10:00 and
		// checked at 09:00 the next day is 23 hours, Days 0, so the list is kept.
		if(CheckDateDayOver(dt_A, dt_B, 1))
		{
			heartSenders = new List<long>();
		}
		
		// The stamp is refreshed on every call, so the one-day gap is measured from the latest
		// call or send.
		strHeartDate = ReceivedData.inst.myData.getCurrentTime().ToString();
		Save();
	}

	/// <summary>
	/// True when dt_B is at least day whole days after dt_A; if dt_B is earlier, Days is negative
	/// and the result is false.
	/// </summary>
	public bool CheckDateDayOver(DateTime dt_A, DateTime dt_B, int day)
	{
		TimeSpan timeSpan = dt_B - dt_A;
		Debug.Log("Time Span: " + timeSpan.Days);
		//dt_B > dt_A

		if(timeSpan.Days >= day)
		{
			Debug.Log(day + "days ago:");
			return true;
		}
		return false;
	}

	public bool CheckHaveSended(long __sender_no)
	{
		bool valid = false;
		for(int i = 0; i < heartSenders.Count; i++)
		{
			if(heartSenders[i] == __sender_no)
			{
				valid = true;
				break;
			}
		}
		Debug.Log("have: " + valid);
		return valid;
	}

	public void AddHeartSended(long nickname_no)
	{
        strHeartDate = ReceivedData.inst.myData.getCurrentTime().ToString();

		// Adds without checking for duplicates; CheckHaveSended is the way to find whether a
		// number is already present.
		heartSenders.Add(nickname_no);

		Debug.Log(heartSenders.Count);

		Save();
	}








	public void NoticeInit()
	{
		DateTime now = ReceivedData.inst.myData.getCurrentTime();//현재 시간
		for(int i = 0 ; i < infos.Count ; ++i)
		{
			// Parses the string that SetInfo wrote. An entry is dropped when its year or month
			// differs from now, or when its day plus CheckTime reaches today, e.g. looked on the
			// 5th, dropped from the 6th.
			DateTime date = Convert.ToDateTime(infos[i].dtLookedDay);
			if(	date.Year != now.Year
			   || date.Month != now.Month
			   || date.Day + CheckTime <= now.Day )//1일을 초과하면 삭제.
			{
				Debug.Log("체크 기준 날짜 [ " + CheckTime + "일 ]을 초과한 데이터이므로 삭제함.\n" + infos[i].idx);
				infos.Remove(infos[i]);
				// Steps back because Remove shifted the next entry into this index.
				--i;
			}
		}
	}
	
	public NoticeInfo GetInfo(string idx)
	{
		for(int i = 0 ; i < infos.Count ; ++i)
		{
			if(infos[i].idx == idx)
			{
				Debug.Log("url: " + idx + "\n" + CheckTime+ "일간 [다시보지않기] 리스트에 등록되어 있습니다.");
				return infos[i];
			}
		}
		Debug.Log("url: " + idx + "\n" + CheckTime+ "일간 [다시보지않기] 리스트에 등록되어있지 않습니다.");
		return null;
	}
	
	/// <summary>
	/// Refreshes the date of an existing entry or adds a new one; it does not call Save, so the
	/// change is kept only after a later Save.
	/// </summary>
	public void SetInfo(string idx)
	{
		DateTime dtLookedDay = ReceivedData.inst.myData.getCurrentTime();//현재 시간
		for(int i = 0 ; i < infos.Count ; ++i)
		{
			if(infos[i].idx == idx)
			{
				Debug.Log("기존 리스트가 존재함. 날짜를 수정.");
				infos[i].dtLookedDay = dtLookedDay.ToString();
				return;
			}
		}
		//하지만 아직 인포가 없다면
		NoticeInfo info = new NoticeInfo();
		info.idx = idx;
		info.dtLookedDay = dtLookedDay.ToString();
		infos.Add(info);
		Debug.Log("url을 저장합니다.");
	}


	
	//	일단 볼륨은 유지되도록 수정. 세이브 정보에는 남아있음.
	public void SetVolume()
	{
		// Applies the stored volumes through AudioSystem's setters and also copies them into its
		// fields.
		AudioSystem.inst.SetVolume_COMMON(volume_common);
		AudioSystem.inst.SetVolume_COIN(volume_coin);
		AudioSystem.inst.volumeCommon = volume_common;
		AudioSystem.inst.volumeCoin = volume_coin;
	}

	public void GetVolume()
	{
	}
}
