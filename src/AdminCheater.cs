/*
 * Draws an on-screen debug console while _CHEAT_MODE is on and runs the typed command, picked by
 * its first letter. Some letters only flip client-side GlobalVar flags and write the new state
 * back into the text field. The other letters build a C2G_RequestAdminOrder with integer
 * parameters, register OnReceive for the ack, show the indicator and send the packet. OnReceive
 * unregisters itself and hides the indicator. It then uses the _is flags set at send time to
 * choose what to do: reset heart send marks, show the level range, clear friends and reload, or
 * copy the returned account data into ReceivedData and open the lobby.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AdminCheater : MonoBehaviour
{
	/// <summary>
	/// When false, OnGUI returns at once and draws nothing; OnCheat flips it.
	/// </summary>
	public bool _CHEAT_MODE = false;

	/// <summary>
	/// Holds both the typed command and the result text that OnClickSend and OnReceive write back.
	/// The default text counts as empty input once it is lower-cased.
	/// </summary>
	private string cheatMessage = "COMMAND";
	private string _thanks = "QA Team. Thank you.\nfrom DevTeam. TTD";

	private Rect rect_inputBar;
	private Rect rect_send;
	private Rect rect_min;
	private Rect rect_max;
	private Rect rect_thanks;

	/// <summary>
	/// Set by OnClickSend before a request, read by OnReceive to choose the follow-up, and cleared
	/// there once handled.
	/// </summary>
	private bool _isFriendsReset = false;
	private bool _isResetAccount = false;
	private bool _isShowNextLevel = false;
	private bool _isHeartSendReset = false;

	/// <summary>
	/// Level range from the last successful ack, shown in the Min and Max boxes.
	/// </summary>
	private int _nextLevel_min;
	private int _nextLevel_max;


	/// <summary>
	/// Lays out the GUI in tenths of the width and fifteenths of the height, once only. On a
	/// 1000x750 screen a tenth is 100 and a fifteenth 50: the input bar spans x 100 to 900 at y
	/// 700, GO sits at x 900, and Min/Max sit at y 650.
	/// </summary>
	void Start()
	{
		int __boardWidth = Screen.width;
		int __boardWidth__10per = __boardWidth / 10;
		int __boardWidth__80per = __boardWidth - __boardWidth__10per * 2;
		int __boardWidth__90per = __boardWidth - __boardWidth__10per;

		int __boardHeight = Screen.height;
		int __boardHeight__15per = Screen.height / 15;
		int __boardHeight__70per = __boardHeight - __boardHeight__15per * 2;
		int __boardHeight__85per = Screen.height - __boardHeight__15per;

		rect_inputBar = new Rect(__boardWidth__10per, __boardHeight__85per, __boardWidth__80per, __boardHeight__15per);
		rect_send = new Rect(__boardWidth__90per, __boardHeight__85per, __boardWidth__10per, __boardHeight__15per);
		rect_min = new Rect(0, __boardHeight__70per, __boardWidth__10per, __boardHeight__15per);
		rect_max = new Rect(__boardWidth__10per, __boardHeight__70per, __boardWidth__10per, __boardHeight__15per);

		rect_thanks = new Rect(__boardWidth__10per * 3, __boardHeight__70per, __boardWidth__10per * 7, __boardHeight__15per);
	}

	void OnGUI()
	{
		if ( _CHEAT_MODE == false )	return;

		// TextField returns the edited string each frame, so it must be stored back for typing to
		// persist.
		cheatMessage = GUI.TextField(rect_inputBar, cheatMessage);

		if ( GUI.Button(rect_send, "GO") )		OnClickSend();

		GUI.Box(rect_min, "Min\n" + _nextLevel_min.ToString());
		GUI.Box(rect_max, "Max\n" + _nextLevel_max.ToString());


		GUI.Label(rect_thanks, _thanks.ToString());
	}

	void OnClickSend()
	{
		Debug.Log("Send");
		// Lower-casing first makes "COMMAND" match the check below and lets upper-case letters
		// select commands.
		cheatMessage = cheatMessage.ToLower();

		if ( string.IsNullOrEmpty(cheatMessage) ||
			cheatMessage == "command" )
		{
			cheatMessage = string.Empty;
			return;
		}

		C2G_RequestAdminOrder packet = new C2G_RequestAdminOrder();

		bool isError = false;
		eAdminOrder order = eAdminOrder.ChangeGold;
		int desired_paramcount = 0;

		// Only the first character picks the command; the rest is read later as space-separated
		// parameters, so "g 500" becomes ChangeGold with one parameter.
		switch(cheatMessage[0])
		{
		// Local toggle: the flag changes at once and the method returns before anything is sent.
		case 'a':
			GlobalVar.ingame_autoPlay = !GlobalVar.ingame_autoPlay;
			if ( GlobalVar.ingame_autoPlay )	cheatMessage = "AutoPlay Cheat ON";
			else								cheatMessage = "AutoPlay Cheat OFF";
			return;
		case 'x':
			GlobalVar.ingame_fastMode = !GlobalVar.ingame_fastMode;
			if ( GlobalVar.ingame_fastMode )	cheatMessage = "FastMode Cheat ON";
			else								cheatMessage =  "FastMode Cheat OFF";
			return;
		case 'c':
			// A reminder time of 0 means off; turning it on sets the unlock time to now plus 5
			// minutes, and a second use sets the reminder time back to 0.
			if ( GlobalVar.friendsHeartSendRemindTime == 0 )
			{
				System.DateTime now = ReceivedData.inst.myData.getCurrentTime();
				// Rebuilding from the fields drops the sub-second part of the current time.
				System.DateTime next = new System.DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
				System.DateTime temp = next.AddMinutes(5);
				GlobalVar.dtHeartSendUnLockTime = temp;
				GlobalVar.friendsHeartSendRemindTime = 5;
				cheatMessage = "Heart ChargeTime Cheat ON. in 5minutes.";
			}
			else 
			{
				GlobalVar.friendsHeartSendRemindTime = 0;
				cheatMessage = "Heart ChargeTime Cheat OFF. in 24:00 at.";
			}
			return;
		
		case 't':
			GlobalVar.tipDialog_TestMode = !GlobalVar.tipDialog_TestMode;
			if ( GlobalVar.tipDialog_TestMode )	cheatMessage = "TipDialog Cheat ON";
			else								cheatMessage = "TipDialog Cheat OFF";
			return;

		case 'r':
			GlobalVar.gachaResult_TestMode = !GlobalVar.gachaResult_TestMode;
			if ( GlobalVar.gachaResult_TestMode )	cheatMessage = "GachaResult Cheat ON";
			else									cheatMessage = "GachaResult Cheat OFF";
			return;
		// Server orders only pick the order and how many integers must follow the letter.
		case 'l':
			order = eAdminOrder.ClearMailBox;
			desired_paramcount = 0;
			break;
		case 'g':
			order = eAdminOrder.ChangeGold;
			desired_paramcount = 1;
			break;
		case 'd':
			order = eAdminOrder.ChangeRuby;
			desired_paramcount = 1;
			break;
		// A bare "h" expects no parameters; anything longer expects exactly one, so "h 7" passes
		// and "hx" fails the count check.
		case 'h':
			if ( cheatMessage.Length == 1 )
			{
				order = eAdminOrder.ChangeHeart;
				desired_paramcount = 0;
			}
			else
			{
				order = eAdminOrder.ChangeHeart;
				desired_paramcount = 1;
			}
			break;
		case 'f':
			order = eAdminOrder.ResetFriendReward;
			desired_paramcount = 0;
			_isFriendsReset = true;
			break;
		case 'm':
			order = eAdminOrder.GetDummyMail;
			desired_paramcount = 1;
			break;
		case 'i':
			order = eAdminOrder.GetGacha;
			desired_paramcount = 3;
			break;
		case 's':
			order = eAdminOrder.GetNextLevel;
			desired_paramcount = 0;
			_isShowNextLevel = true;
			break;
		case 'p':
			if ( cheatMessage.Length == 1 )
			{
				order = eAdminOrder.ChangePig;
				desired_paramcount = 0;
				_isHeartSendReset = true;
			}
			else
			{
				order = eAdminOrder.ChangePig;
				desired_paramcount = 1;
			}
			break;
		case 'z':
			order = eAdminOrder.GetInGameItem;
			desired_paramcount = 2;
			break;
		// The help text replaces the input; nothing is sent.
		case '?':
			cheatMessage = "Command:\n a, x, c, t, r, l, g 7, d 7, h 7, h, 7, m 7, i 7 7 7, s, p 7, p";
			return;
		default:
			isError = true;
			break;
		}

		if ( isError )
		{
			cheatMessage = "Command Error :)";
			return;
		}
		
		// The letter is part 0, so "i 1 2 3" must split into 4 parts. A double space adds an empty
		// part and fails the count.
		string[] parameter = cheatMessage.Split(' ');
		Debug.LogError(parameter.Length);
		if ( parameter.Length != desired_paramcount + 1 )
		{
			cheatMessage = "Command Error :)";
			return;
		}

		packet.order = order.ToString();
		packet.parameter = new List<int>();
		for ( int i = 0 ; i < parameter.Length ; ++i )
		{
			Debug.Log(parameter[i]);
			if ( i == 0 )	continue;
			// A non-numeric part such as "g abc" makes Convert.ToInt32 throw, so the packet is not
			// sent.
			packet.parameter.Add( Convert.ToInt32(parameter[i]) );
		}

		// The ack handler is added on each send and removed in OnReceive, so each ack is handled
		// once. The indicator stays shown until OnReceive hides it.
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestAdminOrderAck>( this.OnReceive );
		Indicator.inst.View(null, true);
		BRIVONOR.Singleton<Network>.Instance.SendPacket( packet );
	}

	void OnReceive(G2C_RequestAdminOrderAck packet)
	{
		Debug.Log("Receive");
		// Unregister first so later acks do not reach this handler.
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestAdminOrderAck>( this.OnReceive );

		Indicator.inst.Hide();
		if ( packet.result_code != eResultCode.RESULT_SUCCESS )
		{
			cheatMessage = "FAILED";
			return;
		}
		cheatMessage = "SUCCESS";

		// Bare "p" resets the send marks here, then falls through to the full refresh below.
		if ( _isHeartSendReset )
		{
			List<L_FriendProfileInfo> friendsList = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).list;
			for ( int i = 0 ; i < friendsList.Count ; ++i )	friendsList[i].isAlreadySend = false;

			_isHeartSendReset = false;
		}

		// At most one of these branches runs, and each returns early; only orders without these
		// flags reach the account refresh.
		if ( _isShowNextLevel )
		{
			_nextLevel_min = packet.min_level;
			_nextLevel_max = packet.max_level;

			_isShowNextLevel = false;
			return;
		}
		else if ( _isResetAccount )
		{
			_isResetAccount = false;
			MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOAD);
			return;
		}
		else if ( _isFriendsReset )
		{
			_isFriendsReset = false;
			StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).ClearAll();
			StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._4_RequestFriends).ClearAll();

			MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOAD);
			return;
		}

		// Copies the ack's currencies, counters, flags, themes, structs and mail into the local
		// player data, then switches to the lobby prefab.
		ReceivedData.inst.myData.SetReserves(eGameMoneyType.GOLD, packet.gold);
		ReceivedData.inst.myData.SetReserves(eGameMoneyType.RUBY, packet.diamond);
		ReceivedData.inst.myData.SetReserves(eGameMoneyType.TICKET, packet.ticket);
		Debug.Log("before: " + ReceivedData.inst.myData.ticket_recharged_at);
		Debug.Log("new val: " + packet.ticket_recharged_at);
		ReceivedData.inst.myData.ticket_recharged_at = packet.ticket_recharged_at;
		Debug.Log("after: " + ReceivedData.inst.myData.ticket_recharged_at);

		_nextLevel_min = packet.min_level;
		_nextLevel_max = packet.max_level;
		
		ReceivedData.inst.myData.today_play_count = packet.today_play_count;
		ReceivedData.inst.myData.today_reward_count = packet.today_reward_count;
		ReceivedData.inst.myData.is_already_recommend_friend = packet.is_already_recommend_friend;
		
		{
			ReceivedData.inst.myData.bCreateNew = packet.is_create_new;
			ReceivedData.inst.myData.is_get_login_reward = packet.is_get_login_reward;
		}
	
		ReceivedData.inst.myData.SetMyThemeInfo(packet.theme_info);
		ReceivedData.inst.myData.SetMyStructInfo(packet.struct_info);
		ReceivedData.inst.myData.SetMyMailInfo(packet.mail_info, true);
		
		MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);
	}

	/// <summary>
	/// Flips whether OnGUI draws the console.
	/// </summary>
	void OnCheat()
	{
		_CHEAT_MODE = !_CHEAT_MODE;
	}
}
