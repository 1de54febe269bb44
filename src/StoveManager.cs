/*
 * Bridges the game to the Stove SDK through NativeCall_Stove and holds the logged-in user, the
 * character and the friend lists. Each request stores its success and failure callbacks in shared
 * fields before calling native code. The native result then arrives through OnSuccess, OnFailed,
 * OnRetry or one of the alert helpers. Only one request's callbacks are held at a time, so a new
 * request overwrites the handlers of any pending one. Login data is parsed from a deserialized
 * JSON dictionary into UserStatus. Friend data from the server is split by status code into
 * FriendStatus lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class StoveManager : MonoBehaviour
{
	private static StoveManager _inst;
	/// <summary>
	/// The same parameterless callback type serves both as the success handler and as the failure
	/// handler.
	/// </summary>
	public delegate void finishedHandler();
	/// <summary>
	/// Matches the signatures of Initialize, Login, Logout and Unregister, so OnRetry can re-run
	/// whichever was stored, with the same handlers.
	/// </summary>
	public delegate void retryedHandler (finishedHandler fin = null, finishedHandler fail = null);

	private finishedHandler _finishedHandler; //sucess callback
	private finishedHandler _failedHandler; //failed callback
	/// <summary>
	/// Incremented by OnRetry and reset to zero by OnSuccess and OnFailed.
	/// </summary>
	public int retryCount; //connection or login retry
	/// <summary>
	/// With the default of 10, OnRetry re-runs the request for counts 1 through 10. The eleventh
	/// call fails instead.
	/// </summary>
	public int maxRetryCount = 10; //max retry count
	/// <summary>
	/// Set by Initialize, Login, GuestLogin (to Login), Logout and Unregister, and never cleared
	/// here. A retry after any other request therefore re-runs the last of those five.
	/// </summary>
	private retryedHandler _retryHandler; //try handler

	public string order_id; //request_buy_id of item

	/// <summary>
	/// JSON text used in place of a native login off mobile, or when SelectServer.inst.__useStove
	/// is false. It must carry the login_info section and the top-level fields UserStatus reads.
	/// </summary>
	public string fakeUserData;
	/// <summary>
	/// Changed only through SetAutoLoginStatus; false until that is called.
	/// </summary>
	private bool isAutoLogin = false;

	/// <summary>
	/// Login or registration result built from a deserialized JSON dictionary.
	/// </summary>
	[Serializable]
	public class UserStatus
	{
		public class StoveLoginInfo
		{
			public readonly string profile_img_url; //profile image url
			public string game_access_token; //access token required for server connection.
			public readonly string member_id; //stove memberID
			public readonly string nickname; //stove nickname
			public readonly long member_no; //stove member no
			public readonly long account_type; //account type ( 0 : stove, 1 : facebook, 101 : guest )
			
			/// <summary>
			/// Every field is read with a direct cast. A value of another type, such as a number
			/// not boxed as long, makes the constructor throw.
			/// </summary>
			public StoveLoginInfo(IDictionary json)
			{
				profile_img_url = (string)json["profile_img_url"];
				game_access_token = (string)json["game_access_token"];
				member_id = (string)json["member_id"];
				nickname = (string)json["nickname"];
				member_no = (long)json["member_no"];
				account_type = (long)json["account_type"];

				Debug.LogError("ACCOUNT_TYPE: " + account_type);
			}

			/// <summary>
			/// Field-by-field copy of another login record.
			/// </summary>
			public StoveLoginInfo(StoveLoginInfo info)
			{
				this.profile_img_url = info.profile_img_url;
				this.game_access_token = info.game_access_token;
				this.member_id = info.member_id;
				this.nickname = info.nickname;
				this.member_no = info.member_no;
				this.account_type = info.account_type;
			}

			public StoveLoginInfo(string __url, string __token, string __id, string __nickname, long __no, long __type)
			{
				this.profile_img_url = __url;
				this.game_access_token = __token;
				this.member_id = __id;
				this.nickname = __nickname;
				this.member_no = __no;
				this.account_type = __type;
			}
		}

		public StoveLoginInfo login_info;
		public readonly string return_message; //success "success"
		public readonly string request_id; //call to stove ID
		public readonly long return_code; //error code ( 0 : SUCCESS )
		public readonly long api_id; //call to stove ID

		/// <summary>
		/// Login replies carry the four top-level fields plus a login_info section. Register
		/// replies are read only from register_info, so return_message, request_id, return_code and
		/// api_id keep their defaults of null and 0.
		/// </summary>
		public UserStatus(IDictionary msg, bool isRegister = false)
		{
			Debug.Log("msg: " + msg.ToString());
			IDictionary data;

			if( !isRegister )
			{
				data = (IDictionary)msg["login_info"];

				this.return_message = (string)msg["return_message"];
				this.request_id = (string)msg["request_id"];
				this.return_code = (long)msg["return_code"];
				this.api_id = (long)msg["api_id"];
			}
			else
			{
				data = (IDictionary)msg["register_info"];
			}

			// If the chosen section is absent, indexing a null dictionary throws here, so no
			// UserStatus is produced.
			this.login_info = new StoveLoginInfo(data);
		}
	}

	/// <summary>
	/// Null until SetUserStatus succeeds, and reset by setUserStatusInit; the member getters return
	/// an empty string while it is null.
	/// </summary>
	private UserStatus _userStatus = null;

	/// <summary>
	/// SetCharacter passes its argument to native code only, so these fields are not changed by it.
	/// </summary>
	public string character_name;
	public long character_no;
	
	/// <summary>
	/// Friend data split by server status code into three lists, rebuilt by setFriendInfo.
	/// </summary>
	[Serializable]
	public class FriendStatus
	{
		/// <summary>
		/// Server status codes. Their int values are also used as FriendList.typeIdx.
		/// </summary>
		public enum E_FriendsType
		{
			_1_MyFriends = 1,
			_4_RequestFriends = 4,
			_5_AdviceFriends = 5,
		}

		public int friendCount = 0;

		[Serializable]
		public class FriendList
		{
			/// <summary>
			/// One of the E_FriendsType values, or 0 when getFriendsTypeIdx gets an unmapped
			/// position.
			/// </summary>
			public int typeIdx = 0;
			public bool isInitialized = false;
			public List<L_FriendProfileInfo> list = new List<L_FriendProfileInfo>();

			/// <summary>
			/// Linear scan that returns the first profile with this nickname, or null. Entries
			/// without a profile are skipped.
			/// </summary>
			public UserProfileInfo getFriends(string __nickname)
			{
				for(int i = 0; i < list.Count; ++i)
				{
					if( list[i].userProfileInfo != null && list[i].userProfileInfo.nickname == __nickname )
						return list[i].userProfileInfo;
				}
				return null;
			}

			/// <summary>
			/// Same scan keyed by nickname_no; SetAdviceFriends uses it to tell whether a number is
			/// already a friend.
			/// </summary>
			public UserProfileInfo getFriends(long __nickname_no)
			{
				for(int i = 0; i < list.Count; ++i)
				{
					if( list[i].userProfileInfo != null && list[i].userProfileInfo.nickname_no == __nickname_no )
						return list[i].userProfileInfo;
				}
				return null;
			}

			/// <summary>
			/// Ignores the entry if its nickname_no is already listed. Otherwise it stores a new
			/// object with its own UserProfileInfo holding four copied fields, so later changes to
			/// __info do not reach the stored entry. __info.userProfileInfo must not be null.
			/// </summary>
			public void AddInfo(L_FriendProfileInfo __info)
			{
				for(int i = 0; i < list.Count; ++i)
				{
					if( list[i].userProfileInfo != null && list[i].userProfileInfo.nickname_no == __info.userProfileInfo.nickname_no )
						return;
				}

				L_FriendProfileInfo info_new = new L_FriendProfileInfo();
				info_new.status = __info.status;
				info_new.isAlreadySend = __info.isAlreadySend;

				info_new.userProfileInfo = new UserProfileInfo();
				info_new.userProfileInfo.nickname = __info.userProfileInfo.nickname;
				info_new.userProfileInfo.nickname_no = __info.userProfileInfo.nickname_no;
				info_new.userProfileInfo.profile_img_url = __info.userProfileInfo.profile_img_url;
				info_new.userProfileInfo.total_gold = __info.userProfileInfo.total_gold;
				list.Add(info_new);
			}

			/// <summary>
			/// Removes at most one entry, the first whose nickname_no matches, then stops.
			/// </summary>
			public void RemoveInfo(L_FriendProfileInfo __info)
			{
				for(int i = 0; i < list.Count; ++i)
				{
					if( list[i].userProfileInfo != null && list[i].userProfileInfo.nickname_no == __info.userProfileInfo.nickname_no )
					{
						list.Remove(list[i]);
						return;
					}
				}
			}

			/// <summary>
			/// Assigns a new list rather than clearing the old one, so any caller still holding the
			/// old list keeps its contents.
			/// </summary>
			public void ClearAll()
			{
				isInitialized = false;
				list = new List<L_FriendProfileInfo>();
			}
		}

		/// <summary>
		/// After setFriendInfo this holds three lists, for types 1, 4 and 5 in that order.
		/// </summary>
		public List<FriendList> friendsDatas = new List<FriendList>();
		/// <summary>
		/// Updated as a side effect of each successful getFriendsFromType lookup. After
		/// setFriendInfo it points at the request list, the last lookup made there.
		/// </summary>
		public FriendList curFriends;
		FriendList myFriends;
		FriendList adFriends;
		FriendList rqFriends;

		/// <summary>
		/// Nickname numbers already handled as advice entries during the current setFriendInfo
		/// pass, used to drop repeats.
		/// </summary>
		List<long> added_nickname_no = new List<long>();

		/// <summary>
		/// Returns the first list whose typeIdx matches and records it in curFriends. When nothing
		/// matches it returns null and leaves curFriends unchanged.
		/// </summary>
		public FriendList getFriendsFromType(int __typeIdx)
		{
			for(int i = 0; i < friendsDatas.Count; ++i)
			{
				if( friendsDatas[i].typeIdx == __typeIdx )
				{
					curFriends = friendsDatas[i];
					return curFriends;
				}
			}
			return null;
		}

		public FriendList getFriendsFromType(E_FriendsType __typeIdx)
		{
			for(int i = 0; i < friendsDatas.Count; ++i)
			{
				if( friendsDatas[i].typeIdx == (int)__typeIdx )
				{
					curFriends = friendsDatas[i];
					return curFriends;
				}
			}
			return null;
		}

		/// <summary>
		/// Rebuilds all lists from scratch on each call. Entries from infos are stored by
		/// reference, not copied as AddInfo does. Statuses other than 1, 4 and 5 are ignored.
		/// </summary>
		public void setFriendInfo(List<L_FriendProfileInfo> infos)
		{
			added_nickname_no = new List<long>();

			myFriends = new FriendList();
			myFriends.list = new List<L_FriendProfileInfo>();

			adFriends = new FriendList();
			adFriends.list = new List<L_FriendProfileInfo>();

			rqFriends = new FriendList();
			rqFriends.list = new List<L_FriendProfileInfo>();
			
			friendsDatas = new List<FriendList>();

			// Positions 0, 1 and 2 map to type codes 1, 4 and 5 through getFriendsTypeIdx.
			for(int i = 0; i < 3; ++i)
			{
				FriendList FLInfo = new FriendList();
				FLInfo.isInitialized = false;
				FLInfo.typeIdx = getFriendsTypeIdx(i);
				FLInfo.list = new List<L_FriendProfileInfo>();
				friendsDatas.Add(FLInfo);
			}

			// The lists created above are replaced here by the ones inside friendsDatas, so
			// myFriends, adFriends and rqFriends alias those entries.
			myFriends = getFriendsFromType(FriendStatus.E_FriendsType._1_MyFriends);
			adFriends = getFriendsFromType(FriendStatus.E_FriendsType._5_AdviceFriends);
			rqFriends = getFriendsFromType(FriendStatus.E_FriendsType._4_RequestFriends);

			// Entries are handled in order, so an advice entry is checked only against status-1
			// friends that appeared before it in infos.
			for(int i = 0; i < infos.Count; ++i)
			{
				switch(infos[i].status)
				{
				case (int)E_FriendsType._1_MyFriends :
					myFriends.list.Add(infos[i]);
					break;
					
				case (int)E_FriendsType._5_AdviceFriends :
					SetAdviceFriends(infos[i]);
					break;
					
				case (int)E_FriendsType._4_RequestFriends :
					rqFriends.list.Add(infos[i]);
					break;
				}
			}
		}

		/// <summary>
		/// Maps a FriendsType position to its E_FriendsType code. For example, i = 1 is
		/// _1_RequestFriends, which gives 4. Any other position gives 0.
		/// </summary>
		public int getFriendsTypeIdx(int i)
		{
			switch((FriendsType)i)
			{
			case FriendsType._0_MyFriends :
				return (int)E_FriendsType._1_MyFriends;

			case FriendsType._1_RequestFriends :
				return (int)E_FriendsType._4_RequestFriends;

			case FriendsType._2_AdviceFriends :
				return (int)E_FriendsType._5_AdviceFriends;
				
			default :
				return 0;
			}
		}

		/// <summary>
		/// Runs three filters in order: repeats, the player's own nickname_no, and numbers already
		/// in myFriends.
		/// </summary>
		void SetAdviceFriends(L_FriendProfileInfo adviceFriendInfo)
		{
			if( added_nickname_no.Contains(adviceFriendInfo.userProfileInfo.nickname_no) ) // 중복 입력시
				return;

			// The number is recorded before the self and friend checks, so a rejected number also
			// blocks any later repeat of it.
			added_nickname_no.Add(adviceFriendInfo.userProfileInfo.nickname_no);

			// The player's own number comes from ReceivedData through getNicknameNo, not from the
			// Stove login data.
			if( adviceFriendInfo.userProfileInfo.nickname_no == StoveManager.inst.getNicknameNo() ) // 자기자신은 넣지않음
				return;
			
			if( myFriends.getFriends(adviceFriendInfo.userProfileInfo.nickname_no) != null ) // 내 친구는 넣지 않음
				return;

			adFriends.list.Add(adviceFriendInfo);
		}
	}

	public FriendStatus friendStatus;

	/**-------------------------------------------------------------
	 * @info singletone
	-------------------------------------------------------------*/
	public static StoveManager inst
	{
		get
		{
			// Cached after the first successful scene lookup. Until a StoveManager exists, each
			// access logs an error and returns null.
			if (_inst == null)
			{
				_inst = GameObject.FindObjectOfType<StoveManager>();
				
				if (_inst == null)
				{
					Debug.LogError("dont found StoveManager");
					return null;
				}
				
				return _inst;
			}
			else
			{
				return _inst;
			}
		}
	}

	//----- For Common functions ------------------------------------------------
	/*-----------------------------------------------------------------
	 * Auto retry called when error was normal one
	 * ex) Stove Connection Or Login Die 
	 * check each retry count and close Stove Login Try & Initialze is needed
	-----------------------------------------------------------------*/
	public void OnRetry()
	{
		// Reached from the confirm button of the OnMessageAndRetry popup. It re-runs the stored
		// request unless there is none or the retry limit is passed.
		Debug.LogWarning("### STOVE ### OnRetry");
		
		if (_retryHandler == null) 
		{
			Debug.LogWarning("### STOVE ### RETRY HANDLER IS NULL");
			
			OnFailed();
			return;
		}
		
		// The count is increased before the comparison. With maxRetryCount = 10, the retry that
		// would be the eleventh goes to OnFailed, which resets the count to 0.
		if ((retryCount += 1) > maxRetryCount)
		{
			Debug.LogWarning("### STOVE ### RETRY COUNT IS MAX.");
			
			OnFailed();
			return;
		}
		
		// Passes the current handlers back in, because each retryable method reassigns them on
		// entry.
		_retryHandler(_finishedHandler, _failedHandler);
	}

	/*-----------------------------------------------------------------
	 * called when smth goes wrong and waning message required for retry
	 * send staem messageID for normal string
	-----------------------------------------------------------------*/
	public void OnMessageAndRetry(string __getText)
	{
		// The argument is tried as a TextManager key first and shown as given when the lookup
		// returns nothing.
		string msg = TextManager.GetText(__getText);
		if( string.IsNullOrEmpty(msg) )
			msg = __getText;

		GameObject popup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
		AlertPopup alertPopup = popup.GetComponent<AlertPopup>();
		alertPopup.Init(String.Empty, msg, TextManager.GetText("txtCommonYes"), OnRetry);
	}

	/*-----------------------------------------------------------------
	 * Just called if return NOT success.
	-----------------------------------------------------------------*/
	public void OnLogAndFail(long msg)
	{
		// Logs the return code and goes straight to OnFailed, with no popup.
		Debug.LogError("### STOVE ### On ErrorLog Show And Call To Fail :: LOG");
		Debug.LogError(" Return Code : " + msg.ToString());
		OnFailed();
	}

	/*-----------------------------------------------------------------
	 * called when smth goes wrong.
	 * send staem messageID for normal string
	-----------------------------------------------------------------*/
	public void OnMessageAndFail(string msg)
	{
		Debug.LogError("### STOVE ### OnMessageShow And Call to OnFail :: ALERT");
		Debug.LogError(" Return Code : " + msg);

		// Same key-or-raw-text fallback as OnMessageAndRetry.
		string message = TextManager.GetText(msg);
		if( string.IsNullOrEmpty(message) )
			message = msg;

		GameObject popup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
		AlertPopup alertPopup = popup.GetComponent<AlertPopup>();
		
		// For code "39001" the popup returns to the first scene instead of calling OnFailed. In
		// that case the stored failure handler does not run and retryCount is not reset.
		if( msg.Equals("39001")){
			alertPopup.Init(String.Empty, message, TextManager.GetText("txtCommonYes"), SelectServer.inst.MoveFirstScene);
		}else{
			alertPopup.Init(String.Empty, message, TextManager.GetText("txtCommonYes"), OnFailed);
		}
	}
	
	/*-----------------------------------------------------------------
	 * called when smth goes wrong with buying.
	 * send staem messageID for normal string
	-----------------------------------------------------------------*/
	public void OnBuyMessageAndFail(string msg)
	{
		Debug.LogError("### STOVE ### OnBuyMessageShow And Call to OnFail :: ALERT");
		Debug.LogError(" Return Code : " + msg);
		
		string txt = TextManager.GetText("txtChargeShopFailedToBuy");
		// The code is put into the localized failure text through string.Format. For example, msg
		// "123" fills the {0} slot of txtChargeShopFailedToBuy.
		string message = string.Format(txt, msg);
		
		Debug.LogError("strBody = " + message);

		GameObject popup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
		AlertPopup alertPopup = popup.GetComponent<AlertPopup>();
		
		// Same "39001" branch as OnMessageAndFail: the first scene is loaded instead of OnFailed.
		if( msg.Equals("39001")){
			alertPopup.Init(String.Empty, message , TextManager.GetText("txtCommonYes"), SelectServer.inst.MoveFirstScene);
		}else{
			alertPopup.Init(String.Empty, message , TextManager.GetText("txtCommonYes"), OnFailed);
		}
	}

	/*-----------------------------------------------------------------
	 * called when smth goes wrong and stop stove events by hand..
	 * send staem messageID for normal string
	-----------------------------------------------------------------*/
	public void OnMessageAndStop(string msg)
	{
		Debug.LogError("### STOVE ### OnMessageShow And Stop :: ALERT");
		Debug.LogError(" Return Code : " + msg);
		
		string message = TextManager.GetText(msg);
		if( string.IsNullOrEmpty(message) )
			message = msg;

		GameObject popup = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
		AlertPopup alertPopup = popup.GetComponent<AlertPopup>();
		// A null callback means closing the popup runs neither handler and leaves retryCount as it
		// is.
		alertPopup.Init(String.Empty, message, TextManager.GetText("txtCommonYes"), null);
	}
	
	/*-----------------------------------------------------------------
	 * assign all variables to original value
	-----------------------------------------------------------------*/
	public void OnFailed()
	{
		Debug.LogWarning("### STOVE ### OnFailed");

		// The count is reset before the handler runs, so a new request started from inside the
		// handler begins counting at zero.
		retryCount = 0;

		// Handlers are not cleared after use, so a second OnFailed without a new request calls the
		// same handler again.
		if (_failedHandler != null)
		{
			_failedHandler();
			return;
		}
		
		Debug.LogWarning("STOVE FAILED HANDLER IS NULL");
	}

	/*-----------------------------------------------------------------
	 * assign all variables to original value
	-----------------------------------------------------------------*/
	public void OnSuccess()
	{
		Debug.LogWarning("### STOVE ### OnSuccess");

		//init variables
		retryCount = 0;
		
		// As with OnFailed, the handler stays stored and runs again on any further OnSuccess.
		if (_finishedHandler != null)
		{
			_finishedHandler();
			return;
		}
		
		Debug.LogWarning("### STOVE ### FINISHED HANDLER IS NULL");
	}
	//-----------------------------------------------------------------


	/*-----------------------------------------------------------------
	 * Stove SDK functions
	-----------------------------------------------------------------*/
	public void Initialize(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		// Registers itself as the retry target so OnRetry can call Initialize again with the same
		// handlers.
		_retryHandler = Initialize;

		if(GlobalVar.isAndroidOrIPhonePlatform)
		{
			NativeCall_Stove.Instance.Initialize();
		}
		else
		{
			// Off mobile it completes at once by calling the handler directly, bypassing
			// OnSuccess, so retryCount is not reset on this path.
			if (_finishedHandler != null)
				_finishedHandler();
		}
	}

	public void Login(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		_retryHandler = Login;

		if(GlobalVar.isAndroidOrIPhonePlatform)
		{	
			// With __useStove off, mobile builds use fakeUserData just as non-mobile builds do.
			if(SelectServer.inst.__useStove)
			{ 
				NativeCall_Stove.Instance.Login();
			}
			else if(!SelectServer.inst.__useStove)
			{ 
				Debug.Log("msg: " + this.fakeUserData);
				// SetUserStatus calls OnSuccess synchronously, so the success handler runs before
				// Login returns.
				IDictionary msg = (IDictionary)Json.Deserialize(this.fakeUserData);
				SetUserStatus(msg);
			}
		}
		else
		{
			Debug.Log("msg: " + this.fakeUserData);
			IDictionary msg = (IDictionary)Json.Deserialize(this.fakeUserData);
			SetUserStatus(msg);
		}

	}
	
	public void GuestLogin(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		// The retry target is Login, not GuestLogin, so a retry after a failed guest login
		// attempts a regular login.
		_retryHandler = Login;
		
		NativeCall_Stove.Instance.GuestLogin();
	}

	public void SetAutoLoginStatus(bool _autoLogin)
	{
		Debug.Log("SetAutoLoginStatus() isAutoLogin == " + _autoLogin);
		if (_autoLogin)
		{
			isAutoLogin = true;
		}
		else if (!_autoLogin)
		{
			isAutoLogin = false;
		}
	}

	public void DoGetAutologinStatus(finishedHandler handler = null)
	{
		// Only the success handler is replaced; the failure handler left by the previous request
		// stays in place.
		_finishedHandler = handler;
		NativeCall_Stove.Instance.GetAutologinStatus();
	}
	
	/// <summary>
	/// Returns the value last passed to SetAutoLoginStatus.
	/// </summary>
	public bool GetAutologinStatus()
	{
		Debug.Log("GetAutologinStatus() isAutoLogin == " + isAutoLogin);
		return isAutoLogin;
	}

	public void Logout(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		// Logout is stored as the retry target, so OnRetry repeats the logout.
		_retryHandler = Logout;

		NativeCall_Stove.Instance.Logout();
	}

	/// <summary>
	/// Like GetConfig, ItemBuy, SetCharacter, launchUI, QuickButton and the market and push
	/// methods, this leaves _retryHandler unchanged. A retry after it re-runs the last retryable
	/// request instead.
	/// </summary>
	public void GetGameToken(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;

		NativeCall_Stove.Instance.GetGameToken();
	}

	public void Unregister(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		Debug.Log("StoveManager.Unregister() called");
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		// Unregister is stored as the retry target, so OnRetry repeats it with the same handlers.
		_retryHandler = Unregister;
		
		NativeCall_Stove.Instance.Unregister();
	}

	public void GetConfig(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		
		NativeCall_Stove.Instance.getConfig();
	}

	/// <summary>
	/// The item id goes to native code only; order_id is not set here.
	/// </summary>
	public void ItemBuy(string itemID, finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		
		NativeCall_Stove.Instance.itemBuy(itemID);
	}

	//for user info
	public void setUserStatusInit()
	{
		// Afterwards getMemberID, getMemberNo and getNickName return an empty string until a new
		// status is set.
		this._userStatus = null;
	}
	
	public UserStatus getUserStatus
	{
		get
		{
			return _userStatus;
		}
	}
	
	public string getMemberID()
	{
		// Returns an empty string when there is no status or no login record.
		if (getUserStatus == null || getUserStatus.login_info == null)
			return String.Empty;

		if(GlobalVar.isAndroidOrIPhonePlatform)
		{
			return getUserStatus.login_info.member_id;
		}

		// Off mobile the ID is prefixed with the current nickname from ReceivedData. For example,
		// NickName "abc" and member_id "42" give "abc42".
		return ReceivedData.inst.NickName + getUserStatus.login_info.member_id;
	}

	public long getNicknameNo()
	{
		// Read from ReceivedData, so this works even before any Stove status exists.
		return ReceivedData.inst.myData.nickname_no;
	}

    public string getMemberNo()
    {
        if (getUserStatus == null || getUserStatus.login_info == null)
            return String.Empty;

		// Both branches return the decimal text of member_no.
		if(GlobalVar.isAndroidOrIPhonePlatform)
		{
			return getUserStatus.login_info.member_no.ToString();
		}

		return getUserStatus.login_info.member_no.ToString();
	}

	public string getNickName()
	{
		// Returns the Stove nickname, or an empty string when no login record exists.
		if (getUserStatus == null || getUserStatus.login_info == null)
			return String.Empty;
		else if(GlobalVar.isAndroidOrIPhonePlatform)
		{
			return getUserStatus.login_info.nickname;
		}

		return getUserStatus.login_info.nickname;
	}

	public void SetUserStatus(IDictionary json, bool __isRegister = false)
	{
		// Replaces any earlier status. Malformed dictionaries throw from the UserStatus
		// constructor before either callback runs.
		_userStatus = new UserStatus(json, __isRegister);
		
		// Finishes the pending request synchronously through OnSuccess or OnFailed, which reset
		// retryCount and run the stored handler.
		if (_userStatus != null && _userStatus.login_info != null)
			OnSuccess();
		else
			OnFailed();
	}

	public string getCharacterName()
	{
		return character_name;
	}

	public long getCharacterNo()
	{
		return character_no;
	}

	/// <summary>
	/// The parameter hides the character_no field, so the field is not updated here.
	/// </summary>
	public void SetCharacter(long character_no, finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		
		NativeCall_Stove.Instance.setCharacter(character_no);
	}

	/// <summary>
	/// Opens a native Stove screen; its result is reported through the stored handlers.
	/// </summary>
	public void launchUI(NativeCall_Stove.LAUNCHUI UI, finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;

		NativeCall_Stove.Instance.launchUI(UI);
	}
	
	/// <summary>
	/// Shows or hides the native quick button; its result is reported through the stored handlers.
	/// </summary>
	public void QuickButton(bool isShow, finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		
		NativeCall_Stove.Instance.quickButton(isShow);
	}

	/*-----------------------------------------------------------------
	 * Marketitem
	-----------------------------------------------------------------*/
	public void GetMarketItemList(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		// Requests the market item list from native code; the reply comes back through the stored
		// handlers.
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		NativeCall_Stove.Instance.getMarketItemList();
	}
	
	/*-----------------------------------------------------------------
	 * PUSH Setting
	-----------------------------------------------------------------*/
	public void getPushState(finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		// Reads the push setting through native code, replacing any pending request's handlers.
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		NativeCall_Stove.Instance.getPushInfo();
	}
	
	/// <summary>
	/// Writes the push setting through native code, replacing any pending request's handlers.
	/// </summary>
	public void setPushState(bool isActive, finishedHandler handler = null, finishedHandler failedHandler = null)
	{
		_finishedHandler = handler;
		_failedHandler = failedHandler;
		NativeCall_Stove.Instance.setPushInfo(isActive);
	}

	public void SendPacketChangeAccountState()
	{
		Debug.Log("SendPacketChangeAccountState() called");
		// The acknowledgement handler is registered before the packet is sent, so a quick reply is
		// not missed.
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestChangeAccountStateAck>(G2C_RequestChangeAccountStateAckHandler);

		C2G_RequestChangeAccountState packet = new C2G_RequestChangeAccountState();
		BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
	}

	private void G2C_RequestChangeAccountStateAckHandler(G2C_RequestChangeAccountStateAck packet)
	{
		Debug.Log("G2C_RequestChangeAccountStateAckHandler() called");
		// The handler removes itself on the first acknowledgement and then returns to the first
		// scene.
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestChangeAccountStateAck>(G2C_RequestChangeAccountStateAckHandler);
		
		SelectServer.inst.MoveFirstScene();
	}
}
