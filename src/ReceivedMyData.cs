/*
 * Holds the signed-in player's account state from the login reply and keeps it in step with play.
 * SetData copies the reply's fields, rebuilds the theme, struct and game item lists, and records
 * the clock offset that getCurrentTime relies on. Cost, reserve and equipment calls then read and
 * change those fields. Each MyTheme stores its equipped items as a hex string with two characters
 * per slot, and every access first reloads a StringBuilder from that string. Mails are filtered by
 * end time and by a per-sender record, shop entries are read from JSON, and SlotPositionInfo
 * parses uv strings into per-theme slot positions.
 */
using UnityEngine;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using BRIVONOR;
using System;
using System.Text;

[System.Serializable]
public class ReceivedMyData
{
	#region "login Packet - 계정, 유저 정보"
	public int userIndex;					// ACK
	public long connectionKey;				// ACK	
	public IPAddress hostIp;				// ACK
	public short port;						// ACK
	public bool bCreateNew;					// ACK	
	public DateTime server_time;			// ACK
	public bool is_OldVersion = false;		// ACK
	public string redirectURL;				// Result
	public string nickname;					// Nickname
	public long nickname_no;				// Nickname
	public int ruby;						// ResoueceInfo
	public int gold;						// ResoueceInfo
	public int total_gold;					// ResoueceInfo
	public int ticket;						// ResoueceInfo
	public DateTime ticket_recharged_at;	// ResoueceInfo
	public string strFakeRechargedTime;	
	public string strFakeRechargedTime_Sync;
	public int max_reward_value;			
	public int total_reward_value;			// ResoueceInfo
	public bool is_already_recommend_friend;// 추천친구 추가했는지 안했는지
	public bool is_get_login_reward;		// 출석체크 이벤트 했는지 안했는지
	public int roulett_idx;					// 룰렛 돌렸는지 안돌렸는지
	public int today_play_count;			// 오늘 총 플레이 수
	public int today_reward_count;			// 오늘 총 보상한 수
	public DateTime drop_at = new DateTime();
	#endregion

	#region "Receved Other's Data"

	public List<MyTheme> myThemes;	
	public List<MyStruct> myStructs;	
	public List<MyVisitor> myVisitors;
	#endregion

	#region "Received 특정 Data"

	public List<MailSender> mailSender;
	public List<MyMail> myMails;
	#endregion

	/// <summary>
	/// Local clock minus server clock, set at login; getCurrentTime subtracts it to estimate server
	/// time.
	/// </summary>
	public TimeSpan tsServerTimeSync = new TimeSpan();

	public ReceivedMyData ()
	{
		
	}

	/// <summary>
	/// Returns true when the matching reserve covers value; otherwise it shows the not-enough popup
	/// with the given handlers and returns false. NONE, IAP and THEME always pass. Any other
	/// unlisted type is checked against a reserve of 0, so any positive value fails with
	/// INVALID_ERROR.
	/// </summary>
	public bool CheckEnoughCost(eGameMoneyType type, int value, ChargeShopPopup.delegateOnCloseButton cancelHandler = null, ConfirmPopup.delegateOnOkButton cancelHandler2 = null)
	{
		int reserve = 0;
		eResultCode resultCode;
		switch (type) {
		case eGameMoneyType.NONE:
			return true;
		case eGameMoneyType.RUBY:
			reserve = this.ruby;
			resultCode = eResultCode.N_ENOUGH_RUBY;
			break;
		case eGameMoneyType.GOLD:
			resultCode = eResultCode.N_ENOUGH_GOLD;
			reserve = this.gold;
			break;
		case eGameMoneyType.TICKET:
			resultCode = eResultCode.N_ENOUGH_TICKET;
			reserve = this.ticket;
			break;
		case eGameMoneyType.IAP:
		case eGameMoneyType.THEME:
			return true;
		default:
			reserve = 0;
			resultCode = eResultCode.INVALID_ERROR;
			break;
		}			
		if (value <= reserve)
		{
			return true;
		}
		else
		{
			RetroUtil.inst.NotEnoughtPopup(resultCode, cancelHandler, cancelHandler2);
			return false;
		}
	}

	/// <summary>
	/// Adds value to the matching reserve with no bounds check, so a negative value subtracts.
	/// Types without a stored reserve are ignored.
	/// </summary>
	public void AddReserves(eGameMoneyType type, int value)
	{
		switch (type)
		{
		case eGameMoneyType.NONE:
			break;
		case eGameMoneyType.RUBY:
			this.ruby += value;
			break;
		case eGameMoneyType.GOLD:
			this.gold += value;
			break;
		case eGameMoneyType.TICKET:
			this.ticket += value;
			break;
		case eGameMoneyType.IAP:
			break;
		case eGameMoneyType.THEME:
			break;
		}
	}

	/// <summary>
	/// Overwrites the matching reserve, for example with a server-confirmed balance. NONE, IAP and
	/// THEME are ignored.
	/// </summary>
	public void SetReserves(eGameMoneyType type, int value)
	{
		switch (type)
		{
		case eGameMoneyType.NONE:
			break;
		case eGameMoneyType.RUBY:
			this.ruby = value;
			break;
		case eGameMoneyType.GOLD:
			this.gold = value;
			break;
		case eGameMoneyType.TICKET:
			this.ticket = value;
			break;
		case eGameMoneyType.IAP:
			break;
		case eGameMoneyType.THEME:
			break;
		}
	}

	/// <summary>
	/// Reads the equipped item of a 1-based slot in the theme selected in DataManager.
	/// </summary>
	public int getEquipmentedItemIDX(int slotNumber)
	{
		return getTheme().GetEquipmentItem(slotNumber);
	}

	public int getEquipmentedItemIDX(int _themeIndex, int slotNumber)
	{
		return getTheme(_themeIndex).GetEquipmentItem(slotNumber);
	}

	/// <summary>
	/// Slot 0 means no slot is required and passes at once, which also keeps 0 away from the slot
	/// lookup. Any other slot passes only while its equipped item index is not 0.
	/// </summary>
	public bool getEquipmentStateCheck(int needSlot)
	{
		if (needSlot == 0)
		{
			return true;
		}
		else if(getEquipmentedItemIDX(needSlot) == 0)
		{
			return false;
		}
		
		return true;
	}
	/// <summary>
	/// 슬롯에 착용 가능한 아이템인지 확인합니다. 
	/// </summary>
	/// <param name="slotNumber">Slot number.</param>
	public bool ExistItem(int slotNumber,int itemIdx)
	{
		return getTheme().ExistItem(slotNumber,itemIdx);
	}

	public void ChangeThemeSlot(int slotNumber,int itemIdx)
	{
		getTheme().ChangeThemeSlot(slotNumber,itemIdx);
	}

	/// <summary>
	/// Ignores a request for the item that is already equipped, so no packet is sent. Otherwise it
	/// edits the current theme's slot string and sends the whole string to the server.
	/// </summary>
	public void ChangeThemeSlotAndSendPacket(int slotNumber, int itemIdx)
	{
				if(getTheme().GetEquipmentItem(slotNumber)==itemIdx)
				{
						Debug.LogError ("같은 아이템을 착용 중입니다.: "+itemIdx);
						return;
				}

		getTheme().ChangeThemeSlot(slotNumber,itemIdx);
		SendPacket_C2G_RequestThemeSlotSet();
	}

	/// <summary>
	/// Linear search by theme index; returns null when the player does not own that theme.
	/// </summary>
	public MyTheme getTheme(int themeIdx)
	{
		for (int i=0; i<this.myThemes.Count; i++)
		{
			if ((int)this.myThemes[i].theme_idx == themeIdx)
				return this.myThemes[i];
		}

		return null;
	}

	public MyTheme getTheme()
	{
		return getTheme(DataManager.inst.themeIdx);
	}

	/// <summary>
	/// Refuses a theme the player already owns. A new theme starts from the config's default slot
	/// string. It must be in myThemes before CreateDefaultStructs runs, because that method reads
	/// equipped items back through getTheme(themeIdx).
	/// </summary>
	public bool addNewTheme(int themeIdx)
	{
		Debug.Log("addNewTheme() called themeIdx = " + themeIdx);

		for (int i=0; i<myThemes.Count; i++)
		{
			if (myThemes[i].theme_idx == themeIdx)
			{
				Debug.LogError("hold on theme. this is critical Error.\ntheme Idx : " + themeIdx);
				return false;
			}
		}

		MyTheme theme = new MyTheme();
		theme.theme_idx = themeIdx;
		theme.theme_slot = ReceivedData.inst.gameConfig.getThemeFromIdx(themeIdx).default_slot;
		myThemes.Add(theme);

		CreateDefaultStructs(themeIdx);

		Debug.Log("addNewTheme() ended themeIdx = " + themeIdx);

		return true;
	}

	/// <summary>
	/// Adds one struct per slot, numbered from 1 to slot_count. Each struct takes the config struct
	/// for that slot and the item now equipped there in the new theme, at level 1.
	/// </summary>
	private void CreateDefaultStructs(int themeIdx)
	{
		ThemeData tmpTheme = ReceivedData.inst.gameConfig.getThemeFromIdx(themeIdx);
		ReceivedGameConfig rGameConfig = ReceivedData.inst.gameConfig;
		int count = myStructs.Count;

		for (int i=0;i < tmpTheme.slot_count; i++)
		{
			MyStruct myStruct = new MyStruct();
			myStruct.themeIdx = themeIdx;

			StructData structData = rGameConfig.getItemData(themeIdx, (i + 1), -1);
			myStruct.struct_idx = structData.struct_idx;
			myStruct.item_idx = ReceivedData.inst.myData.getEquipmentedItemIDX(themeIdx, (i + 1));
			myStruct.level = 1;

			myStructs.Add(myStruct);
		}
	}

	/// <summary>
	/// Refuses a struct index that is already owned in any theme. Otherwise it adds the struct at
	/// level 1 under the theme currently selected in DataManager.
	/// </summary>
	public bool addNewStruct(int structIdx)
	{
		for (int i=0; i<myStructs.Count; i++)
		{
			if (myStructs[i].struct_idx == structIdx)
			{
				Debug.LogError("이미 갖고 있는 아이템.\nStruct Idx : " + structIdx);
				return false;
			}
		}

		MyStruct mystruct = new MyStruct();
		mystruct.themeIdx = DataManager.inst.themeIdx;
		mystruct.level = 1;
		mystruct.struct_idx = structIdx;
		myStructs.Add(mystruct);

		return true;
	}
	public MyVisitor getMyVisitor(int visitorIdx)
	{
		for (int i=0; i<this.myVisitors.Count; i++)
		{
			if (this.myVisitors[i].visitor_idx == visitorIdx)
				return this.myVisitors[i];
		}

		return null;
	}
	

	/// <summary>
	/// Returns the first owned struct that matches both the struct index and the item index, or
	/// null.
	/// </summary>
	public MyStruct getMyStruct(int structIdx,int itemIdx)
	{
		for (int i=0; i<myStructs.Count; i++)
		{
			if ((int)this.myStructs[i].struct_idx == structIdx
			    && (int)this.myStructs[i].item_idx == itemIdx)
				return this.myStructs[i];
		}
		
		return null;
	}

	/// <summary>
	/// Finds which of the struct's configured items is equipped in its slot, then returns the owned
	/// struct for that pair. Returns null when the struct has no config entry or when none of its
	/// items is equipped.
	/// </summary>
	public MyStruct getMyEquipmentItem(int structIdx)
	{
		StructData structData = ReceivedData.getStructData(structIdx);

		if(structData == null)
		{
			Debug.LogWarning("갖고있지 않음..?!");
			return null;
		}

		for(int i=0; i<structData.item_info.Count;i++)
		{
			if(getEquipmentedItemIDX(structData.slot_number) == structData.item_info[i].item_idx)
			{
				return getMyStruct(structData.struct_idx,(int)structData.item_info[i].item_idx);
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first owned struct with this index whose slot, in the current theme, holds one
	/// of that struct's configured items. Every miss is logged.
	/// </summary>
	public MyStruct getMyStruct(int structIdx)
	{
		for (int i=0; i<this.myStructs.Count; i++)
		{
			if ((int)this.myStructs[i].struct_idx == structIdx)
			{
				StructData structData = ReceivedData.getStructData(myStructs[i].struct_idx);
				
				for(int j=0;j< structData.item_info.Count;j++)
				{
					if(ReceivedData.inst.myData.ExistItem(structData.slot_number,structData.item_info[j].item_idx))
					{
						return this.myStructs[i];
					}
					Debug.Log("data.slot_number: "+structData.slot_number + "\nitem_idx"+structData.item_info[j].item_idx);
				}
			}
		}

		Debug.Log("structIdx: " + structIdx);

		return null;
	}

	#region SetData

	/// <summary>
	/// The clock offset is taken first, from the same reply's server_time. A newly created account
	/// switches on tutorial mode. The theme, struct and inventory lists are then replaced rather
	/// than merged.
	/// </summary>
	public void SetData(L2C_LoginAck packet)
	{
		SetServerTimeSyncronize(packet);

		userIndex = packet.userIndex;	
		connectionKey = packet.connectionKey;	
		hostIp = packet.hostIp;					
		port = packet.port;							
		bCreateNew = packet.bCreateNew;
		if (bCreateNew)
		{
			ReceivedData.inst.isTutorialMode = true;
		}
		server_time = packet.server_time;			
		is_OldVersion = packet.is_OldVersion;		
		redirectURL = packet.redirectURL;				
		nickname = packet.nickname;					
		nickname_no = packet.nickname_no;				
		ruby = packet.ruby;						
		gold = packet.gold;						
		total_gold = packet.total_gold;					
		ticket = packet.ticket;						
		strFakeRechargedTime = packet.ticket_recharged_at.ToString();	
		max_reward_value = packet.max_reward_value;			
		total_reward_value = packet.total_reward_value;			
		is_already_recommend_friend = packet.is_already_recommend_friend;// 추천친구 추가했는지 안했는지
		is_get_login_reward = packet.is_get_login_reward;		// 출석체크 이벤트 했는지 안했는지
		roulett_idx = packet.roulett_idx;					// 룰렛 돌렸는지 안돌렸는지
		today_play_count = packet.today_play_count;			// 오늘 총 플레이 수
		today_reward_count = packet.today_reward_count;			// 오늘 총 보상한 수
		drop_at = packet.drop_at;

		SetMyThemeInfo (packet);
		SetMyStructInfo (packet);
		SetMyGameItemInventory (packet);

		// The recharge time is stored both as a DateTime and as the string copy kept in
		// strFakeRechargedTime_Sync, which repeats the value of strFakeRechargedTime.
		ticket_recharged_at = packet.ticket_recharged_at;
		strFakeRechargedTime_Sync = ticket_recharged_at.ToString();
	}

	public void SetServerTimeSyncronize(L2C_LoginAck packet)
	{
		// For example, if the device reads 12:00:05 while the server sent 12:00:00, the offset is
		// +5 s.
		this.tsServerTimeSync = DateTime.Now.Subtract(packet.server_time);
	}

	public DateTime getCurrentTime()
	{
		// Continuing that example, a device reading of 12:10:05 gives 12:10:00 as the estimated
		// server time.
		return DateTime.Now.Add (-this.tsServerTimeSync);
	}

	public DateTime getCurrentUTCTime()
	{
		// Device UTC with no server offset applied, unlike getCurrentTime.
		System.DateTime dt = System.DateTime.UtcNow;
		return dt;
	}
	#endregion

	public void SendPacket_C2G_RequestThemeSlotSet()
	{
		getTheme().SendPacket_C2G_RequestThemeSlotSet();
	}

	public void SetMyThemeInfo(L2C_LoginAck __packet)
	{
		SetMyThemeInfo(__packet.theme_info);
	}

	/// <summary>
	/// Replaces the list in place when it already exists, so references other code holds to
	/// myThemes stay valid.
	/// </summary>
	public void SetMyThemeInfo(List<L_MyTheme> __theme_info)
	{
		if (myThemes == null)
		{
			myThemes = new List<MyTheme>();
		}
		else
		{
			myThemes.Clear();
		}
		for (int i=0;i<__theme_info.Count;i++)
		{
			MyTheme mytheme = new MyTheme();
			mytheme.SetData(__theme_info[i]);
			myThemes.Add(mytheme);
		}
	}

	public void SetMyStructInfo(L2C_LoginAck __packet)
	{
		SetMyStructInfo(__packet.struct_info);
	}

	public void SetMyStructInfo(List<L_MyStruct> __struct_info)
	{
		if (myStructs == null)
		{
			myStructs = new List<MyStruct>();
		}
		else
		{
			myStructs.Clear();
		}
		for (int i=0;i<__struct_info.Count;i++)
		{
			MyStruct mystruct = new MyStruct();
			mystruct.SetData(__struct_info[i]);
			myStructs.Add(mystruct);
		}
	}

	public void SetMyGameItemInventory(L2C_LoginAck __packet)
	{
		SetMyGameItemInventory(__packet.normal_inventory);
	}

	/// <summary>
	/// Rebuilds GameItemManager's shared list in place. The gacha coupon is kept in its own holder
	/// instead of the list.
	/// </summary>
	public void SetMyGameItemInventory(List<L_GameItemInfo> __inventory_info)
	{
		List<GameItemManager.GameItemInfo> gameItemInfos = GameItemManager.inst.gameItemInfos;
		if (gameItemInfos == null)
		{
			gameItemInfos = GameItemManager.inst.gameItemInfos = new List<GameItemManager.GameItemInfo>();
		}
		else
		{
			gameItemInfos.Clear();
		}
		// 인덱스가 0인 아이템은 추가하지 않음
		for (int i = 0 ; i < __inventory_info.Count ; i++)
		{
			if ((int) __inventory_info[i].item_idx == 0) continue;
			if (__inventory_info[i].item_idx == eGameItemType.GACHA_COUPON)
			{
				GameItemManager.inst.gachaCoupon.SetData(__inventory_info[i]);
			} else {
				GameItemManager.GameItemInfo gameItemInfo = new GameItemManager.GameItemInfo();
				gameItemInfo.SetData(__inventory_info[i]);
				gameItemInfos.Add(gameItemInfo);
			}
		}
	}

	// 이미 발급한 친구메일인지 확인, 발급한 적이 있으면 true, 아니면 false
	private bool ExistMailSender(string friend_uid, eMailType mailType)
	{
		if (string.IsNullOrEmpty(friend_uid)) return false;
		if (friend_uid.Equals("GM")) return false;
		if ((mailType != eMailType.TICKET_RESPONSE) && (mailType != eMailType.TICKET_REQUEST)) return false;

		if (mailSender == null) 
		{
			mailSender = new List<MailSender>();
			mailSender.Add(new MailSender(friend_uid, mailType));
			return false;
		}

		if (mailSender.Count == 0)
		{
			mailSender.Add(new MailSender(friend_uid, mailType));
			return false;
		}

		for (int i = 0; i < mailSender.Count; i++)
		{
			if ((mailSender[i].friend_uid == friend_uid) && (mailSender[i].eMailType == mailType))
			{
				return true;
			}
		}
		mailSender.Add(new MailSender(friend_uid, mailType));
		return false;
	}




	/// <summary>
	/// Immutable pair of sender and mail type used as the duplicate key.
	/// </summary>
	public class MailSender
	{
		public readonly string friend_uid;
		public readonly eMailType eMailType;

		public MailSender(string uid, eMailType type)
		{
			this.friend_uid = uid;
			this.eMailType = type;
		}
	}


	/// <summary>
	/// Rebuilds myMails from the reply. Mails whose end time is not later than the estimated server
	/// time are skipped, and so are repeated ticket mails. When clearMailSender is false, senders
	/// seen in earlier calls still count as duplicates.
	/// </summary>
	public void SetMyMailInfo(List<L_MailInfo> mail_info, bool clearMailSender)
	{
		if (myMails == null)
		{
			myMails = new List<MyMail>();
		}
		else
		{
			myMails.Clear();
		}

		if (clearMailSender)
		{
			if (mailSender != null)
			{
				mailSender.Clear();
			}
		}


		Debug.Log("Mail Parse");

		for (int i=0; i<mail_info.Count; i++)
		{
			if (!CheckRemindTime(mail_info[i].end_at))
			{
				Debug.LogWarning("3일 경과");
				continue;
			}
		
			if (ExistMailSender(mail_info[i].friend_nickname, mail_info[i].mail_type))
			{
				Debug.LogWarning("같은 사람이 같은 타입의 메일을 이미 보냈었음");
				continue;
			}

			MyMail mymail = new MyMail();
			mymail.SetData(mail_info[i]);
			myMails.Add(mymail);

			// The check runs after the add, so the list stops at exactly maxMailCount entries.
			if (myMails.Count >= GlobalVar.maxMailCount)
			{
				Debug.LogError("Mail이 " + GlobalVar.maxMailCount.ToString() + "개를 초과합니다.");
				break;
			}
		}
	}

	//CheckRemindTime 오버로딩
	private bool CheckRemindTime(DateTime dtCreatedAt, int day) // ex) 3일 지난 메일 안보이게 할 때. 날 수 
	{
		// A mail stays visible while creation time plus day is later than server time; created on
		// the 1st at 10:00 with day 3, it shows until the 4th at 10:00.
		if(dtCreatedAt.AddDays(day)>getCurrentTime())
		{
			return true;
		}
		else
		{
			Debug.LogWarning("생성시간으로 부터 " + day.ToString() + "일이 경과된 메일이므로 보여주지 않습니다.");
			Debug.Log(" 생성 시간 : " + dtCreatedAt);
			Debug.Log(" 마감 시간 : " + dtCreatedAt.AddDays(day));
			Debug.Log(" 서버 시간 : " + getCurrentTime());
			return false;
		}
	}

	private bool CheckRemindTime(DateTime dtTargetTimeAt)
	{
		if(dtTargetTimeAt > getCurrentTime())
		{
			return true;
		}
		else
		{
			Debug.LogWarning("마감시간 초과 메일이므로 보여주지 않습니다.");
			Debug.Log(" 마감 시간 : " + dtTargetTimeAt);
			Debug.Log(" 서버 시간 : " + getCurrentTime());
			return false;
		}
	}
	
}


/// <summary>
/// theme_slot is a hex string with two characters per slot. Slot n (1-based) sits at characters
/// 2n-2 and 2n-1, so in "0a0b0c" slot 3 reads "0c", which is item 12.
/// </summary>
[System.Serializable]
public class MyTheme : L_MyTheme
{
	/// <summary>
	/// Character positions of the current slot in sb, set by setSlotAddress.
	/// </summary>
	private int slot_0;
	private int slot_1;
	private StringBuilder sbThemeSlot = new StringBuilder();
	/// <summary>
	/// Working copy of theme_slot, reloaded by every public call before it is read or written.
	/// </summary>
	private StringBuilder sb = new StringBuilder();

	private string strItemIdx = string.Empty;

	public MyTheme()
	{ }

	/// <summary>
	/// 테마 슬릇을 설정합니다.
	/// </summary>
	/// <param name="str">String.</param>
	private void SetThemeSlot(string str)
	{
		sbThemeSlot.Remove(0,sbThemeSlot.Length);
		sbThemeSlot.Append(str);
	}

	/// <summary>
	/// 현재 슬롯에 착용 가능한 아이템인지 확인합니다. 
	/// </summary>
	/// <returns><c>true</c>, if item was existed, <c>false</c> otherwise.</returns>
	/// <param name="slotIdx">Slot number.</param>
	/// <param name="itemIdx">Item index.</param>
	public bool ExistItem(int slotIdx,int itemIdx)
	{	
		// setSlotAddress must run first, because it reloads sb and sets the positions that the
		// process step reads.
		setSlotAddress(slotIdx,itemIdx);
		return ExistItemProcess(itemIdx);
	}
	/// <summary>
	/// 슬롯에 착용하고 있는 아이템 인덱스를 반환합니다.
	/// </summary>
	/// <returns>The equipment item.</returns>
	/// <param name="slotIdx">Slot index.</param>
	public int GetEquipmentItem(int slotIdx)
	{
		setSlotAddress(slotIdx);
		return GetEquipmentProcess(slotIdx);
	}

	/// <summary>
	/// Reads the two hex characters at the slot positions without a range check. A slot outside the
	/// string therefore throws instead of returning a value.
	/// </summary>
	private int GetEquipmentProcess(int slotIdx)
	{
		string t = string.Concat(sb[slot_0].ToString(),sb[slot_1].ToString());
		int invok_itemidx = Convert.ToInt32(t,16);
		return invok_itemidx;
	}

	private bool ExistItemProcess(int itemIdx)
	{
		// Slot 0 gives slot_0 = -2, and a slot past the end of the string gives slot_1 >= length;
		// both count as not equipped.
		if(slot_0 < 0 || slot_1 >= sb.Length)
		{
			return false;
		}
		
		string t = string.Concat(sb[slot_0].ToString(),sb[slot_1].ToString());
		int invok_itemidx = Convert.ToInt32(t,16);
		if(invok_itemidx == itemIdx)
		{
			return true;
		}
		
		return false;
	}

	public void ChangeThemeSlot(int slotIdx,int itemIdx)
	{
		setSlotAddress(slotIdx,itemIdx);
		ChangeThemeSlotProcess();
	}
	/// <summary>
	/// 요청한 슬롯에 해당하는 아이템을 변경합니다.
	/// </summary>
	private void ChangeThemeSlotProcess()
	{
		// strItemIdx is lowercase hex, so item 5 becomes "5" and is padded to "05", while 26
		// becomes "1a". Only the first two characters are written, so a slot holds 0 to 255.
		char[] data = strItemIdx.ToCharArray();
		if(data == null || data.Length ==0)
		{
			Debug.LogError("ERROR: ItemIdx is wrong.");
			return;
		}
		else if(data.Length == 1)
		{
			Array.Resize (ref data , 2);
			data[1] = data[0];
			data[0] = '0';// 보내주는 값이 1자리수 일 때 처리
		}
		Debug.LogWarning("theme Slot: " + theme_slot + " before");
		sb[slot_0] = data[0];
		sb[slot_1] = data[1];
		// Writes the edited copy back, which is the only place an equipment change is stored.
		theme_slot = sb.ToString();
		Debug.LogWarning("theme Slot: " + theme_slot + " after");
	}

	/// <summary>
	/// 아이템 해당 슬롯 번호를 구하고 ItemIdx 의 16진수 문자열을 strItemIdx 에 저장합니다. 
	/// </summary>
	/// <param name="slotIdx">Slot index.</param>
	/// <param name="itemIdx">Item index.</param>
	private void setSlotAddress(int slotIdx,int itemIdx = 0)
	{

		sb.Remove(0,sb.Length);
		slot_0 = slot_1 = 0;
		strItemIdx = string.Empty;
		ThemeSlotNullCheck();
		sb.Append(theme_slot);
		// Slot 1 maps to characters 0 and 1, and slot 4 to characters 6 and 7.
		slot_0 = slotIdx* 2 - 2;
		slot_1 = slot_0 + 1;
		strItemIdx = System.Convert.ToString(itemIdx,16);		
	}

	public void ThemeSlotNullCheck()
	{
		// Pads using the slot count of the theme selected in DataManager. A missing string becomes
		// all '0', and a short one is right-padded with '0' to two characters per slot.
		int slot_count = ReceivedData.inst.gameConfig.getThemeFromIdx(DataManager.inst.themeIdx).slot_count;
		if(string.IsNullOrEmpty(theme_slot))
		{
			char[] tmp = new char[slot_count * 2];
			for(int i=0; i< tmp.Length; i++)
			{
				tmp[i] = new char();
				tmp[i] = '0';
			}

			theme_slot = new string(tmp);
		}

		if (theme_slot.Length < slot_count * 2)
		{
			int add = (slot_count * 2) - theme_slot.Length;
			for (int i = 0; i < add; i++)
			{
				theme_slot += "0";
			}
		}
	}

	/// <summary>
	/// Sends this theme's padded slot string under DataManager's current theme index.
	/// </summary>
	public void SendPacket_C2G_RequestThemeSlotSet()
	{
		sb.Remove(0,sb.Length);
		ThemeSlotNullCheck();
		sb.Append(theme_slot);
		C2G_RequestThemeSlotSet __packet = new C2G_RequestThemeSlotSet();
		__packet.theme_idx = DataManager.inst.themeIdx;
		__packet.set_slot = sb.ToString();
		
		Debug.LogWarning("========= SendTeheSlotSet =========");
		Debug.Log("theme_idx: "+ __packet.theme_idx);
		Debug.Log("set_slot: "+ __packet.set_slot);
		Debug.LogWarning("========= SendTeheSlotSet =========");
		
		// The ack handler is registered before the send so that a fast reply is not missed.
		Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestThemeSlotSetAck>(G2C_RequestThemeSlotSetAckHandler);
		Singleton<Network>.Instance.SendPacket(__packet);
	}

	private void G2C_RequestThemeSlotSetAckHandler(G2C_RequestThemeSlotSetAck packet)
	{
		// Unregisters itself on the first ack, so each send gets exactly one handling, which only
		// logs the result code.
		Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestThemeSlotSetAck>(G2C_RequestThemeSlotSetAckHandler);
		Debug.LogWarning(packet.result_code.ToString());
	}

	public void SetData(L_MyTheme packet)
	{
		theme_idx = packet.theme_idx;				
		theme_slot = packet.theme_slot;
		// Falls back to the theme's default slot string from config when the server sent none,
		// provided the config knows the theme.
		if (string.IsNullOrEmpty(theme_slot))
		{
			ThemeData data = ReceivedData.inst.gameConfig.getThemeFromIdx(packet.theme_idx);
			if (data != null)
			{
				theme_slot = data.default_slot;
			}
		}
		Debug.LogWarning("themeIdx: " +packet.theme_idx+"\nthemeSlot: "+packet.theme_slot);

		SetThemeSlot(packet.theme_slot);
	}
}

[System.Serializable]
public class MyStruct : L_MyStruct
{
	public int themeIdx;

	public MyStruct()
	{ }

	public void SetData(L_MyStruct packet)
	{
		struct_idx = packet.struct_idx;			
		item_idx = packet.item_idx;				
		level = packet.level;	
	}
}

[System.Serializable]
public class MyVisitor : L_MyVisitor
{

	public MyVisitor()
	{ }

	public void SetData(L_MyVisitor packet)
	{
		visitor_idx = packet.visitor_idx;				
		level = packet.level;
	}
}

[System.Serializable]
public class MyMail : L_MailInfo
{
	public string str_created_at;
	public string str_end_at;
	public int int_mail_seq;

	public MyMail()
	{ }
	
	public void SetData(L_MailInfo packet)
	{
		this.mail_seq = packet.mail_seq;
		// Keeps an int copy of the sequence number next to the inherited field.
		this.int_mail_seq = (int)packet.mail_seq;
		this.data = packet.data;
		this.friend_nickname = packet.friend_nickname;
		this.mail_type = packet.mail_type;
		this.mail_value = packet.mail_value;
		// The dates are stored as ToString text, whose format follows the current culture.
		this.str_created_at = packet.created_at.ToString();
		this.str_end_at = packet.end_at.ToString();
	}
}

#region ReceivedStove - Data
[System.Serializable]
public class StoveShopData
{
	public string item_id;
	public string game_id;
	public long amount;
	public long grace_period;
	public long price_cash;
	public string market_id;
	public string currency;
	public long price_tier;
	public double price;
	public string name;
	public string market_item_id;
	public string subscribe_yn;

	public StoveShopData(){}

	/// <summary>
	/// Every key is read with the indexer, so a missing key throws KeyNotFoundException. A null
	/// value becomes an empty string or 0 through Convert.
	/// </summary>
	public void SetData(Dictionary<string, object> json)
	{
		this.game_id	= System.Convert.ToString(json["game_id"]);	
		this.amount		= System.Convert.ToInt64(json["amount"]);		
		this.grace_period = System.Convert.ToInt64(json["grace_period"]);
		this.price_cash = System.Convert.ToInt64(json["price_cash"]);
		this.market_id	= System.Convert.ToString(json["market_id"]);
		this.currency	= System.Convert.ToString(json["currency"]);	
		this.price_tier = System.Convert.ToInt64(json["price_tier"]);
		this.item_id	= System.Convert.ToString(json["item_id"]);	
		this.price		= System.Convert.ToDouble(json["price"]);		
		this.name		= System.Convert.ToString(json["name"]);		
		this.market_item_id = System.Convert.ToString(json["market_item_id"]);
		this.subscribe_yn	= System.Convert.ToString(json["subscribe_yn"]);
	}
}

[System.Serializable]
public class ReceivedStove
{
	public List<StoveShopData> shopStoveData = new List<StoveShopData>();

	public ReceivedStove(){}
	
	/// <summary>
	/// Expects a JSON object whose "context" holds an "item_info" array of shop entries. Entries
	/// are appended without clearing, so repeated calls accumulate.
	/// </summary>
	public void SetShopData(string result)
	{

		IDictionary rootDictionary = (IDictionary) MiniJSON.Json.Deserialize(result);
		IDictionary contextDictionary = (IDictionary) rootDictionary["context"];
		List<object> itemInventory = contextDictionary["item_info"] as List<object>;
		foreach (object userInventory in itemInventory)
		{
			StoveShopData stoveShopData = new StoveShopData();
			Dictionary<string, object> userInventoryJson = ObjectToDictionaryHelper.MyMethod<string,object>(userInventory);
			stoveShopData.SetData(userInventoryJson);
			shopStoveData.Add(stoveShopData);
		}
	}
}
#endregion Received Stove - Data
#region SlotInfo : 아이템 슬롯의 위치정보와 아이템, 배경 타입을 갖고 있음

[System.Serializable]
public class SlotPositionInfo
{
	/// <summary>
	/// One SlotInfos per theme index, filled by setSlotOfAll.
	/// </summary>
	public List<SlotInfos> _slotInfos;

	/// <summary>
	/// The type of the e_slot position.
	/// </summary>
	public e_SlotPositionType e_slotPositionType;

	/// <summary>
	/// Built-in item layout parsed when no theme data exists or __UseTestUV is set.
	/// </summary>
	private string Test_Item = "259,330,1|0,0,0_208,349,0.9|0,0,0_-206,245,0.8|0,0,0_-206,272.5,0.7|0,0,3_0,245,0.6|0,0,0_0,323,0.5|0,0,3_277,245,0.4|0,0,0_0,245,0.3|0,0,0_-291,193,0.2|0,0,0_0,-319,213|0,0,3_0,-258,227|0,0,3_0,169,0|720,26,1";
	private string Test_Bg = "0,138,10|720,504,2_0,247,9|0,0,0_0,-632,8|720,776,2";

	// 여기서 부터 UV로 슬롯의 위치 정보. 
	private List<string> strPosition = new List<string>();
	private List<string> strPosition_x = new List<string>();
	private List<string> strPosition_y = new List<string>();
	private List<string> strPosition_z = new List<string>(); // 슬롯 위의 아이템 zIndex
	private List<string> strOption = new List<string>(); // uv 의 마지막, | 뒤에 오는 문자열(가로세로길이, 타입)
	private List<string> strDimention_x = new List<string>();
	private List<string> strDimention_y = new List<string>();
	private List<string> strType = new List<string>(); //그 마지막 파이프 라인 , 뒤에 오는 숫자

	public SlotPositionInfo() { }

	private void ClearAllBuffers()
	{
		strPosition.Clear();
		strPosition_x.Clear();
		strPosition_y.Clear();
		strPosition_z.Clear();
		strOption.Clear();
		strDimention_x.Clear();
		strDimention_y.Clear();
		strType.Clear();
	}

	/// <summary>
	/// Runs the item pass and then the background pass over the same themes. Each pass starts by
	/// clearing _slotInfos.
	/// </summary>
	public void setSlotOfAll(List<ThemeData> datas)
	{
		setSlotOfAll(datas, e_SlotPositionType.Item);
		setSlotOfAll(datas, e_SlotPositionType.Bg);
	}

	public void setSlotOfAll(List<ThemeData> datas, e_SlotPositionType slotType)
	{
		e_slotPositionType = slotType;
		if (_slotInfos != null)
		{
			_slotInfos.Clear();
		}
		if (datas == null || datas.Count == 0)
		{
			datas = new List<ThemeData>();
		}
		// With no theme data, one placeholder theme using the built-in layout is parsed so callers
		// still find slot info. It goes into a list of its own: the caller's list stays empty, and
		// the other slot type's pass gets its own placeholder.
		if (datas.Count == 0)
		{
			datas.Add(new ThemeData());
			// 테마 정보가 다 날라오기 전에 슬롯정보를 쓸 때 NullRefrenceException 방지
			if (e_slotPositionType == e_SlotPositionType.Item)
			{
				datas[0].slot_uv = Test_Item;
			}
			else if (e_slotPositionType == e_SlotPositionType.Bg)
			{
				datas[0].bg_uv = Test_Bg;
			}
		}

		// The test flag overwrites the uv string on every passed ThemeData object, so the caller's
		// data changes too.
		if (ReceivedData.inst.__UseTestUV == true)
		{
			for (int i = 0; i < datas.Count; i++)
			{
				if (e_slotPositionType == e_SlotPositionType.Item)
				{
					datas[i].slot_uv = Test_Item;
				}
				else if (e_slotPositionType == e_SlotPositionType.Bg)
				{
					datas[i].bg_uv = Test_Bg;
				}
			}
		}

		for (int j = 0; j < datas.Count; j++)
		{
			ClearAllBuffers();
			string[] strData = null;
			if (e_slotPositionType == e_SlotPositionType.Item)
			{
				// 각 슬롯의 정보
				strData = datas[j].slot_uv.Split(new char[] { '_' });

			}
			else if (e_slotPositionType == e_SlotPositionType.Bg)
			{
				// 각 배경의 정보
				strData = datas[j].bg_uv.Split(new char[] { '_' });
			}

			// A string with no '_' yields a single entry and ends the loop over all themes, so
			// later themes are not parsed.
			if (strData == null || strData.Length == 1)
			{
				Debug.LogWarning(j + 1 + " theme bg uv Data is null or empty");
				break;
			}

			int i;
			for (i = 0; i < strData.Length; i++)
			{
				// Each entry has the form "x,y,z|w,h,type"; for example "1,2,3|4,5,6" gives
				// position (1,2,3), size 4 by 5 and type 6.
				string[] strSplited_Data = strData[i].Split(new char[]{'|'});
				string[] strSplited_PosX_PosY_PosZ = strSplited_Data[0].Split(new char[]{','});
				if(strSplited_PosX_PosY_PosZ.Length <= 2)
				{
					Debug.LogError("strSplited_PosX_PosY_PosZ.Length: " + strSplited_PosX_PosY_PosZ.Length + "\nstrData[ " + i + " ] : " + strData[i]);
					// An entry with fewer than three position values stops this theme's parse,
					// keeping the entries read before it.
					break;
				}
				this.strPosition.Add(strSplited_Data[0]);
				this.strPosition_x.Add(strSplited_PosX_PosY_PosZ[0]);
				this.strPosition_y.Add(strSplited_PosX_PosY_PosZ[1]);
				this.strPosition_z.Add(strSplited_PosX_PosY_PosZ[2]);// 슬롯 위의 아이템 zIndex

				this.strOption.Add(strSplited_Data[1]);// uv 의 마지막, | 뒤에 오는 문자열(가로세로길이, 타입)
				string[] strSplited_DimX_DimY_Type = strSplited_Data[1].Split(new char[]{','});
				this.strDimention_x.Add(strSplited_DimX_DimY_Type[0]);
				this.strDimention_y.Add(strSplited_DimX_DimY_Type[1]);
				this.strType.Add(strSplited_DimX_DimY_Type[2]);//그 마지막 파이프 라인 , 뒤에 오는 숫자
			}

			SlotInfos slotInfos = addSlotInfos(datas[j].theme_idx);
			if (e_slotPositionType == e_SlotPositionType.Item)
			{
				// Item layouts start with the fixed slots shared by all themes, copied from
				// ReceivedData.inst.fixingPositionInfo.
				for (int count = 0; count < ReceivedData.inst.fixingPositionInfo.Count; count++)
				{
					SlotInfo slots = new SlotInfo();
					slots.slotIdx = ReceivedData.inst.fixingPositionInfo[count].slotIdx;
					slots.itemType = ReceivedData.inst.fixingPositionInfo[count].itemType;
					slots.position = ReceivedData.inst.fixingPositionInfo[count].position;
					slots.multiPositions = ReceivedData.inst.fixingPositionInfo[count].multiPositions;
					slots.dimention = ReceivedData.inst.fixingPositionInfo[count].dimention;
					slotInfos.slots.Add(slots);
				}
			}

			for (i = 0; i < this.strPosition.Count; i++)
			{
				SlotInfo slot = new SlotInfo();
				if (e_slotPositionType == e_SlotPositionType.Item)
				{
					// Parsed item entries are numbered from 7, so the third entry gets slotIdx 9.
					// Background entries are numbered from 0.
					slot.slotIdx = i + 7;
				}
				else if (e_slotPositionType == e_SlotPositionType.Bg)
				{
					slot.slotIdx = i;
				}
				slot.itemType = Int32.Parse(strType[i]);
				// Single.Parse uses the current culture, so the decimal separator in uv strings
				// must match it.
				slot.position = new Vector3(Single.Parse(strPosition_x[i]), Single.Parse(strPosition_y[i]), Single.Parse(strPosition_z[i]));
				slot.dimention = new Vector3(Single.Parse(strDimention_x[i]), Single.Parse(strDimention_y[i]), 0f);

				slotInfos.slots.Add(slot);
			}
		}
	}

	/// <summary>
	/// Returns the existing entry for the theme or appends a new one, so parsed slots for the same
	/// theme are added together.
	/// </summary>
	public SlotInfos addSlotInfos(int themeID)
	{
		if (_slotInfos == null)
		{
			_slotInfos = new List<SlotInfos>();
			_slotInfos.Add(new SlotInfos());
			_slotInfos[0].themeIdx = themeID;
			return _slotInfos[0];
		}
		else
		{
			for (int i=0;i<_slotInfos.Count;i++)
			{
				if (_slotInfos[i].themeIdx == themeID)
				{
					return _slotInfos[i];
				}
			}
			_slotInfos.Add(new SlotInfos());
			_slotInfos[_slotInfos.Count - 1].themeIdx = themeID;
			return _slotInfos[_slotInfos.Count - 1];
		}
	}

	/// <summary>
	/// Returns null when no layout has been parsed or when the theme has none.
	/// </summary>
	public SlotInfos getSlotInfos(int themeIdx)
	{
		Debug.Log("getSlotInfos::themeIdx: " + themeIdx);
		if (_slotInfos != null)
		{
			for (int i=0;i<_slotInfos.Count;i++)
			{
				if (_slotInfos[i].themeIdx == themeIdx)
				{
					return _slotInfos[i];
				}
			}
			Debug.Log("slotInfos is null");
		}
		return null;
	}
}

#endregion SlotInfo
