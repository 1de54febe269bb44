// Stand-in for the phone's native plugin (headless): answers NativeManager's "request" calls and calls the receivers back by UnitySendMessage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MiniJSON;
using UnityEngine;

namespace DeviceStandIn
{
	public static class Device
	{
		// The root GameObjects that get the callbacks (each holds the component of the same name).
		public const string StoveReceiver = "StoveAction";
		public const string BillingReceiver = "BillingAction";
		public const string VungleReceiver = "VungleAction";
		public const string ADMobReceiver = "ADMobAction";
		public const string GameCenterReceiver = "GameCenter";
		public const string FaceBookReceiver = "FaceBookAction";

		// The saved state of this device (the Stove sign-in, push, what Game Center was told), under Application.persistentDataPath.
		public const string StateFileName = "device-stove.json";

		// The store's paid orders, one id a line, beside it: the orders the game server may credit (it reads this file).
		public const string PaidOrdersFileName = "device-store-orders.txt";

		// BuyCallBack code of a purchase the store refused because it was not paid (the receiver shows its failure alert).
		public const long NotPaidCode = 31100;

		const long Guest = 0;
		const long Member = 1;

		static DeviceSettings settings = new DeviceSettings();
		static long requestCount;

		// Billing: false unless a test sets it; then stove.itemBuy and billing.Buy go through.
		public static bool Paid { get; set; }

		public static DeviceSettings Settings
		{
			get { return settings; }
		}

		// What the game reported to Game Center on this phone: "score BOARD VALUE" or "achievement ID", in order.
		public static List<string> GameCenterReports
		{
			get
			{
				object v;
				return LoadState().TryGetValue("gamecenter", out v) ? ((List<object>)v).ConvertAll(r => (string)r) : new List<string>();
			}
		}

		// Receipts of store orders paid but not yet credited: empty unless a test puts one there; billing.checkPurchase hands each to the game.
		public static List<string> PendingReceipts { get; } = new List<string>();

		public static void Register(DeviceSettings s)
		{
			settings = s ?? new DeviceSettings();
			Paid = false;
			PendingReceipts.Clear();
			Headless.AndroidBridge = Bridge;
		}

		static object Bridge(string className, string method, object[] args)
		{
			// the phone's one plugin class, whatever NativeManager names it
			if (method == "getInstance")
			{
				return className;
			}
			if (method == "request" && args.Length == 2)
			{
				return Request((string)args[0], (string)args[1]);
			}
			Debug.LogWarning("Device: unknown Java call " + className + "." + method);
			return null;
		}

		// One NativeManager.Call: "module.command" and the arguments joined with '|'. Queries answer at once; the rest call back.
		public static string Request(string command, string argText)
		{
			string[] a = string.IsNullOrEmpty(argText) ? new string[0] : argText.Split('|');
			int dot = command.IndexOf('.');
			string module = dot < 0 ? command : command.Substring(0, dot);
			string name = dot < 0 ? "" : command.Substring(dot + 1);
			switch (module)
			{
				case "system":
					return SystemQuery(command, name);
				case "stove":
					Stove(command, name, a);
					return "";
				case "billing":
					Billing(command, name, a);
					return "";
				case "vungle":
					Vungle(command, name);
					return "";
				case "admob":
					ADMob(command, name);
					return "";
				case "gamecenter":
					GameCenter(command, name, a);
					return "";
				case "facebook":
					FaceBook(command, name);
					return "";
				case "tapjoy":
				case "web":
					Debug.Log("Device: " + command + " " + argText);
					return "";
			}
			return Unknown(command, argText);
		}

		static string Unknown(string command, string argText)
		{
			Debug.LogWarning("Device: unknown command " + command + " " + argText);
			return "";
		}

		static string SystemQuery(string command, string name)
		{
			switch (name)
			{
				case "getVersion":
					return settings.Version;
				case "getDeviceModel":
					return settings.DeviceModel;
				case "getDeviceId":
					return settings.DeviceId;
				case "getDeviceLanguage":
					return settings.Language;
				case "getOsVersion":
					return settings.OsVersion;
				case "getMacAddress":
					return settings.MacAddress;
			}
			return Unknown(command, "");
		}

		// ---- Stove -------------------------------------------------------------------------------------------

		static void Stove(string command, string name, string[] a)
		{
			Dictionary<string, object> state = LoadState();
			bool signedIn = state.ContainsKey("member_no");
			switch (name)
			{
				case "initialize":
					Send(StoveReceiver, "InitializeCallBack", Result(0, ""));
					break;
				case "getConfig":
					Dictionary<string, object> config = Result(0, "");
					config["config_info"] = new Dictionary<string, object>
					{
						{ "GAME_DNS", settings.GameHost },
						{ "GAME_PORT", settings.LoginPort.ToString(CultureInfo.InvariantCulture) },
						{ "CDN_DNS", settings.CdnUrl },
					};
					Send(StoveReceiver, "getConfigCallBack", config);
					break;
				case "getAutologinStatus":
					Headless.SendMessageToObject(StoveReceiver, "AutologinStatusCallBack", signedIn ? "true" : "false");
					break;
				case "login":
					// The saved account signs in again; on a device with none, the phone's Stove member account.
					if (!signedIn)
					{
						SignIn(state, Member, MemberNumber("member"));
					}
					Send(StoveReceiver, "LoginCallBack", LoginResult(state));
					break;
				case "guestLogin":
					SignIn(state, Guest, MemberNumber("guest"));
					Send(StoveReceiver, "GuestLoginCallBack", LoginResult(state));
					break;
				case "getGameToken":
					if (signedIn)
					{
						Dictionary<string, object> token = Result(0, "");
						token["game_access_token"] = GameToken(state);
						Send(StoveReceiver, "GetGameTokenCallBack", token);
					}
					else
					{
						Send(StoveReceiver, "GetGameTokenCallBack", Result(39006, "not signed in"));
					}
					break;
				case "logout":
					SignOut(state);
					Send(StoveReceiver, "LogoutCallBack", Result(0, "logout success"));
					break;
				case "unregister":
					SignOut(state);
					Send(StoveReceiver, "UnregisterCallBack", Result(0, "unregister success"));
					break;
				case "getPushInfo":
					Dictionary<string, object> push = Result(0, "");
					push["is_active"] = PushOn(state);
					Send(StoveReceiver, "getPushInfoCallBack", push);
					break;
				case "setPushInfo":
					state["push"] = a.Length > 0 && a[0] == "true";
					SaveState(state);
					Send(StoveReceiver, "setPushInfoCallBack", Result(0, ""));
					break;
				case "launchUI":
					LaunchUI(state, signedIn, a.Length > 0 ? a[0] : "");
					break;
				case "setCharacter":
					if (signedIn)
					{
						Dictionary<string, object> character = Result(0, "");
						character["character_name"] = Nickname(state);
						character["character_no"] = long.Parse(a[0], CultureInfo.InvariantCulture);
						Send(StoveReceiver, "setCharacterCallBack", character);
					}
					else
					{
						Send(StoveReceiver, "setCharacterCallBack", Result(39006, "not signed in"));
					}
					break;
				case "quickButton":
					// Hidden: the quick menu is closed, which its callback reports. Shown: the callback comes when the user
					// has used the quick menu, which nobody does here.
					bool shown = a.Length > 0 && a[0] == "true";
					Debug.Log("Device: Stove quick button " + (shown ? "shown" : "hidden"));
					if (!shown)
					{
						Send(StoveReceiver, "quickButtonCallBack", Result(0, ""));
					}
					break;
				case "itemBuy":
					if (Paid)
					{
						Dictionary<string, object> bought = Result(0, "success");
						bought["order_id"] = PaidOrder("order-" + DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture) + "-" + (a.Length > 0 ? a[0] : ""));
						Send(StoveReceiver, "BuyCallBack", bought);
					}
					else
					{
						Dictionary<string, object> refused = Result(NotPaidCode, "not paid");
						refused["order_id"] = "";
						Send(StoveReceiver, "BuyCallBack", refused);
					}
					break;
				case "getMarketItemList":
					Dictionary<string, object> market = Result(0, "");
					market["context"] = new Dictionary<string, object> { { "item_info", new List<object>() } };
					Send(StoveReceiver, "MarketItemListCallBack", market);
					break;
				case "setPartyTrackEvent":
				case "sendPayment":
					Debug.Log("Device: " + command + " " + string.Join("|", a));
					break;
				default:
					Unknown(command, string.Join("|", a));
					break;
			}
		}

		static void LaunchUI(Dictionary<string, object> state, bool signedIn, string uiText)
		{
			long ui;
			long.TryParse(uiText, NumberStyles.Integer, CultureInfo.InvariantCulture, out ui);
			if (ui == 11)
			{
				// REGISTER: the guest account becomes a Stove member account (same member number).
				if (!signedIn || (long)state["account_type"] != Guest)
				{
					Send(StoveReceiver, "registerCallBack", Result(39006, "no guest account to register"));
					return;
				}
				state["account_type"] = Member;
				SaveState(state);
				Dictionary<string, object> registered = new Dictionary<string, object>();
				registered["return_code"] = 0L;
				registered["register_info"] = LoginInfo(state);
				Send(StoveReceiver, "registerCallBack", registered);
				return;
			}
			if (ui == 7 && settings.ConfirmExit)
			{
				// EXITPOPUP answered "exit": the phone closes the app (no callback comes back).
				Debug.Log("Device: Stove exit popup confirmed, closing the app");
				Headless.RunOnMainThread(Application.Quit);
				return;
			}
			// Any other page opens and is closed by the user.
			Debug.Log("Device: Stove page " + ui.ToString(CultureInfo.InvariantCulture) + " opened and closed");
			Dictionary<string, object> closed = Result(0, "");
			closed["ui_num"] = ui;
			Send(StoveReceiver, "launchUICallBack", closed);
		}

		static void SignIn(Dictionary<string, object> state, long accountType, long memberNo)
		{
			state["account_type"] = accountType;
			state["member_no"] = memberNo;
			SaveState(state);
		}

		static void SignOut(Dictionary<string, object> state)
		{
			state.Remove("account_type");
			state.Remove("member_no");
			SaveState(state);
		}

		static bool PushOn(Dictionary<string, object> state)
		{
			object v;
			return !state.TryGetValue("push", out v) || (bool)v;
		}

		// A stable number from the device id, one for its guest account and one for its member account.
		static long MemberNumber(string kind)
		{
			uint h = 2166136261;
			foreach (char c in kind + ":" + settings.DeviceId)
			{
				h ^= c;
				h *= 16777619;
			}
			return 100000000L + h % 900000000L;
		}

		static bool IsGuest(Dictionary<string, object> state)
		{
			return (long)state["account_type"] == Guest;
		}

		static string GameToken(Dictionary<string, object> state)
		{
			return (IsGuest(state) ? "guest-" : "member-") + settings.DeviceId;
		}

		static string Nickname(Dictionary<string, object> state)
		{
			return (IsGuest(state) ? "Guest" : "Member") + ((long)state["member_no"]).ToString(CultureInfo.InvariantCulture);
		}

		static Dictionary<string, object> LoginInfo(Dictionary<string, object> state)
		{
			long no = (long)state["member_no"];
			return new Dictionary<string, object>
			{
				{ "profile_img_url", "" },
				{ "game_access_token", GameToken(state) },
				{ "member_id", "stove" + no.ToString(CultureInfo.InvariantCulture) },
				{ "nickname", Nickname(state) },
				{ "member_no", no },
				{ "account_type", (long)state["account_type"] },
			};
		}

		static Dictionary<string, object> LoginResult(Dictionary<string, object> state)
		{
			Dictionary<string, object> r = Result(0, "success");
			requestCount++;
			r["request_id"] = "req-" + requestCount.ToString(CultureInfo.InvariantCulture);
			r["api_id"] = requestCount;
			r["login_info"] = LoginInfo(state);
			return r;
		}

		static string StatePath()
		{
			return Path.Combine(Application.persistentDataPath, StateFileName);
		}

		static Dictionary<string, object> LoadState()
		{
			string path = StatePath();
			if (File.Exists(path))
			{
				Dictionary<string, object> d = Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object>;
				if (d != null)
				{
					return d;
				}
			}
			return new Dictionary<string, object>();
		}

		static void SaveState(Dictionary<string, object> state)
		{
			File.WriteAllText(StatePath(), Json.Serialize(state));
		}

		// An order the store was paid for, kept in the data folder; its id.
		static string PaidOrder(string orderId)
		{
			File.AppendAllText(Path.Combine(Application.persistentDataPath, PaidOrdersFileName), orderId + "\n");
			return orderId;
		}

		// ---- Billing, ads, Game Center, Facebook ---------------------------------------------------------------

		static void Billing(string command, string name, string[] a)
		{
			switch (name)
			{
				case "Buy":
					if (Paid)
					{
						Dictionary<string, object> purchase = new Dictionary<string, object>
						{
							{ "productId", a.Length > 0 ? a[0] : "" },
							{ "orderId", PaidOrder("order-" + DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture)) },
						};
						Send(BillingReceiver, "Receive_Google", purchase);
					}
					else
					{
						Headless.SendMessageToObject(BillingReceiver, "Receive_BillingCancel", "not paid");
					}
					break;
				case "checkPurchase":
					if (PendingReceipts.Count == 0)
					{
						Debug.Log("Device: billing.checkPurchase: no pending purchase");
					}
					foreach (string receipt in PendingReceipts)
					{
						PaidOrder(receipt);
						Headless.SendMessageToObject(BillingReceiver, "Receive_Appstore", receipt);
					}
					break;
				case "initialization":
				case "clearPurchase":
					Debug.Log("Device: " + command);
					break;
				default:
					Unknown(command, string.Join("|", a));
					break;
			}
		}

		static void Vungle(string command, string name)
		{
			switch (name)
			{
				case "initalization":
					Debug.Log("Device: " + command);
					break;
				case "show":
					// The ad plays to the end.
					Headless.SendMessageToObject(VungleReceiver, "CompletView", "true");
					Headless.SendMessageToObject(VungleReceiver, "EndVideo", "true");
					break;
				default:
					Unknown(command, "");
					break;
			}
		}

		static void ADMob(string command, string name)
		{
			if (name == "show")
			{
				Headless.SendMessageToObject(ADMobReceiver, "startAdmob", "");
				Headless.SendMessageToObject(ADMobReceiver, "watchSuccess", "");
				return;
			}
			Unknown(command, "");
		}

		static void GameCenter(string command, string name, string[] a)
		{
			switch (name)
			{
				case "login":
					Headless.SendMessageToObject(GameCenterReceiver, "GooglLoginCallback", "true");
					break;
				case "authenticateLocalPlayer":
					// Signed in; the receivers have no success callback for it.
					Debug.Log("Device: Game Center signed in");
					break;
				case "submitScore":
				case "reportScore":
					Record("score " + string.Join(" ", a));
					break;
				case "Achievement":
				case "updateAchievements":
					Record("achievement " + string.Join(" ", a));
					break;
				case "showLeaderBoard":
				case "ShowAchievement":
				case "showLeaderboardAndAchievements":
					// The board lists the scores this phone reported, the achievements page its achievements (iOS's one
					// screen: "YES" the board); the user closes it (no callback comes back).
					string kind = name == "showLeaderBoard" || (a.Length > 0 && a[0] == "YES") ? "score " : "achievement ";
					List<string> shown = GameCenterReports.FindAll(r => r.StartsWith(kind, StringComparison.Ordinal));
					Debug.Log("Device: " + command + " " + string.Join("|", a) + ": " + (shown.Count == 0 ? "nothing reported" : string.Join(", ", shown)));
					break;
				default:
					Unknown(command, string.Join("|", a));
					break;
			}
		}

		static void Record(string report)
		{
			List<string> reports = GameCenterReports;
			reports.Add(report);
			Dictionary<string, object> state = LoadState();
			state["gamecenter"] = reports;
			SaveState(state);
			Debug.Log("Device: Game Center " + report);
		}

		static void FaceBook(string command, string name)
		{
			if (name == "login")
			{
				// No Facebook account on this phone: the login sheet is closed.
				Headless.SendMessageToObject(FaceBookReceiver, "loginCancelled", "no Facebook account");
				return;
			}
			Debug.Log("Device: " + command);
		}

		// ---- Helpers -------------------------------------------------------------------------------------------

		static Dictionary<string, object> Result(long code, string message)
		{
			return new Dictionary<string, object> { { "return_code", code }, { "return_message", message } };
		}

		static void Send(string receiver, string method, Dictionary<string, object> json)
		{
			Headless.SendMessageToObject(receiver, method, Json.Serialize(json));
		}
	}
}
