/*
 * Renders one mailbox row from an ItemDef and turns the player's use action into either a coupon
 * popup or a mail-use network request. SetData copies the item's index, data, type and mail list
 * and sums every mail's mail_value into _value. It then runs profile, button, body text, time and
 * icon setup, each of which branches on _mailType. Ticket mails load friend pictures in
 * coroutines, and each one calls the delegate's EndOfInitilizeHandler when it finishes. On use, a
 * ticket response is first checked against the ticket cap, and then ProcessUse sends the sequence
 * numbers of every mail in the group.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class MailboxItemTemplate :MonoBehaviour 
{
	public int _idx = 0;
	/// <summary>
	/// Total of mail_value across _mailList, built in SetData by adding to this field rather than
	/// assigning it, so it starts from whatever value the field already held.
	/// </summary>
	public int _value = 0;
	public string _data;
	public List<MyMail> _mailList;

	public tk2dSlicedSprite imgBG;
	public Text txtBody;
	public tk2dSprite bubbleBoxItem;

	/// <summary>
	/// One picture slot. Slot i pairs with _mailList[i], so profileSets needs at least as many
	/// entries as the mail list, or the loops that index it go out of range.
	/// </summary>
	[System.Serializable]
	public class ProfileSet
	{
		public tk2dSprite bg;
		public tk2dSprite nonePicture;
		public tk2dSprite userPicture;
		
		public void DoActive(bool isShow)
		{
			if(isShow)
			{
				bg.gameObject.SetActive(true);
			}
			else
			{
				bg.gameObject.SetActive(false);
			}
		}
		public void DoNonePicture()
		{
			nonePicture.gameObject.SetActive(true);
		}
	}

	public List<ProfileSet> profileSets;
	public eMailType _mailType = eMailType.NONE;

	public tk2dButton btnGet;		
	public Text txtGet;
	
	public tk2dButton btnSend;
	public Text txtSend;

	public tk2dSprite timeBg;
	public Text timeText;

	private const string txtbubbleItem_Gold = "Top_gold";
	private const string txtbubbleItem_Key = "Top_heart";
	private const string txtbubbleItem_Ruby = "Top_ruby";
	private const string txtbubbleItem_Gm = "gm_icon";
	private const string txtbubbleItem_GachaCoupon = "gacha_coin_icon";
	private const string txtbubbleItem_MusicChoice = "item_music_choice";
	private const string txtbubbleItem_GoldBooster = "item_gold_twice_box";
	private const string txtbubbleItem_LuckyBox = "item_gold_random_box";

	private MailUseDelegate _delegate;

	/// <summary>
	/// Must run before any other method here, since they all read the fields and the _delegate set
	/// in this method. _mailList must be non-empty because the friend-name, time and remaining-time
	/// helpers read element 0.
	/// </summary>
	public void SetData(MailboxScrollController.ItemDef __data, MailUseDelegate __delegate){		

		_delegate = __delegate;

		_idx = __data.idx;
		_data = __data.data;
		this._mailType = __data.type;
		this._mailList = __data.mailList;

		// Example: a group of three mails worth 5, 5 and 10 adds 20 to _value, and that total is
		// what the body text and the use request carry.
		for(int i = 0; i < __data.mailList.Count; i++){
			this._value += __data.mailList[i].mail_value;
		}

		ShowProfile();
		SetButtonState();
		SetTextBody();
		SetTime();
		SetBubbleBoxItem();
	}

	/// <summary>
	/// Only the two ticket types show friend pictures, while every other type fills each slot with
	/// the GM placeholder sprite.
	/// </summary>
	void ShowProfile(){
		if(_mailType == eMailType.TICKET_REQUEST || _mailType == eMailType.TICKET_RESPONSE){
			ShowProfile_UserPicture();
		}else{
			ShowProfile_ItemReward();
		}
	}

	/// <summary>
	/// One coroutine is started per mail and they run side by side, so they can finish in any order
	/// and the delegate's end handler is called once per mail, not once per row.
	/// </summary>
	void ShowProfile_UserPicture(){			
		for(int i = 0; i < _mailList.Count; i++){
			profileSets [i].DoActive (true);
			StartCoroutine(coProfileLoad(i));
		}
	}
	
	IEnumerator coProfileLoad(int idx)
	{
		string tempFriendID = _mailList [idx].friend_nickname;

		if (string.IsNullOrEmpty(tempFriendID))		//@유저정보가 없음.
		{
			// The lookup below then searches for the key "0" instead of an empty nickname.
			tempFriendID = "0";
		}

		// Only the player's own friend list is searched; a sender who is not found leaves url as
		// an empty string for the request.
		UserProfileInfo data = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).getFriends(tempFriendID);
		string url = string.Empty;
		
		if (data == null)
		{
			url = string.Empty;
		}
		else
		{
			url = data.profile_img_url;		
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		// On failure the slot falls back to the placeholder picture. In both branches the end
		// handler runs afterwards, so the delegate hears from every coroutine.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError ("profile load Error.");
			profileSets[idx].DoNonePicture();
		}
		else
		{
			// The downloaded texture becomes a new sprite anchored at its centre (half width, half
			// height). It is then parented beside the placeholder and moved to the placeholder's
			// world position.
			tk2dSpriteCollectionSize sz = tk2dSpriteCollectionSize.ForTk2dCamera();
			Texture2D tex = www.texture;
			GameObject go = tk2dSprite.CreateFromTexture(tex,
			                                             sz,
			                                             new Rect(0, 0, tex.width, tex.height),
			                                             new Vector2(tex.width / 2, tex.height / 2));
			go.transform.parent = profileSets[idx].nonePicture.transform.parent;
			
			go.gameObject.name = "UserPicture";
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			go.transform.position = profileSets[idx].nonePicture.transform.position;
			go.layer = 16;			
			
			profileSets[idx].userPicture = go.GetComponent<tk2dSprite>();
			// Moves the sprite collection object made for this texture under the new sprite, so it
			// sits in that sprite's hierarchy and is destroyed along with it.
			profileSets[idx].userPicture.Collection.gameObject.transform.parent = go.transform;
		}
		_delegate.EndOfInitilizeHandler ();
	}

	/// <summary>
	/// Every non-ticket mail in the group gets an active slot showing the "profile_pic_gm" sprite
	/// in its placeholder.
	/// </summary>
	void ShowProfile_ItemReward(){
		
		for(int i = 0; i < _mailList.Count; i++){
			
			profileSets[i].DoActive(true);
			profileSets[i].DoNonePicture ();
			
			tk2dSprite img = profileSets[i].nonePicture;
			img.SetSprite("profile_pic_gm");
		}
	}

	/// <summary>
	/// TICKET_REQUEST turns on only the send button, NONE turns on the get button with the NOTIFY
	/// label, and every other type turns on the get button with the GET label. Nothing is switched
	/// off here, so the other button keeps its prefab state. Labels come from the delegate.
	/// </summary>
	void SetButtonState(){
		
		if (_mailType == eMailType.TICKET_REQUEST){
			btnSend.gameObject.SetActive(true);
			txtSend.text = _delegate.GetText(MailboxScrollController.eButtonTextType.SEND);
		}
		else if(_mailType == eMailType.NONE){
			btnGet.gameObject.SetActive(true);
			txtGet.text = _delegate.GetText(MailboxScrollController.eButtonTextType.NOTIFY);
		}
		else{
			btnGet.gameObject.SetActive(true);
			txtGet.text = _delegate.GetText(MailboxScrollController.eButtonTextType.GET);
		}
	}

	/// <summary>
	/// Returns an empty string when the first mail's sender is not in the player's friend list;
	/// otherwise returns the nickname passed through GlobalVar.WordLengthCalculator with 12.
	/// </summary>
	string GetFirstFriendName(){

		string friendNameText = string.Empty;
		var friendUserInfo = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).getFriends(_mailList[0].friend_nickname);
		if (friendUserInfo == null)
		{
			friendNameText = string.Empty;
		}
		else
		{
			friendNameText = GlobalVar.WordLengthCalculator(friendUserInfo.nickname, 12);
		}
		return friendNameText;
	}

	/// <summary>
	/// Each type picks a localized format string. Gold, ruby, gacha and game-item amounts go
	/// through GetCommaNumber__ToString, while ticket and invite amounts are formatted as plain
	/// numbers. ITEM_GIFT, ETC_GIFT, ITEM_EVENT and THEME_EVENT leave txtBody as it was, and
	/// unlisted types clear it.
	/// </summary>
	void SetTextBody(){

		string stringFormat;

		switch(_mailType){
		case eMailType.NONE:

			stringFormat = TextManager.GetText("txtMail_Body_NONE");
			txtBody.text = string.Format(stringFormat, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));

			break;

		case eMailType.TICKET_RESPONSE:

			// For grouped mails, {1} is the first sender and {2} is the count of the others; for
			// example, four responses show one name plus 3.
			if(_mailList.Count > 1){
				
				stringFormat = TextManager.GetText("txtMail_Body_TICKET_RESPONSE_MULTI");
				txtBody.text = string.Format(stringFormat, _value, GetFirstFriendName(), _mailList.Count - 1);
			}else{
				stringFormat = TextManager.GetText("txtMail_Body_TICKET_RESPONSE_SOLO");
				txtBody.text = string.Format(stringFormat, _value, GetFirstFriendName());
			}

			break;
		case eMailType.TICKET_REQUEST:

			if(_mailList.Count > 1){
				
				stringFormat = TextManager.GetText("txtMail_Body_TICKET_REQUEST_MULTI");
				txtBody.text = string.Format(stringFormat, _value, GetFirstFriendName(), _mailList.Count - 1);
			}else{
				stringFormat = TextManager.GetText("txtMail_Body_TICKET_REQUEST_SOLO");
				txtBody.text = string.Format(stringFormat, _value, GetFirstFriendName());
			}

			break;

		case eMailType.RUBY_GIFT:
			stringFormat = TextManager.GetText("txtMail_Body_RUBY_GIFT");
			txtBody.text = string.Format(stringFormat, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));
			break;			
		case eMailType.GOLD_GIFT:
			stringFormat = TextManager.GetText("txtMail_Body_GOLD_GIFT");
			txtBody.text = string.Format(stringFormat, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));
			break;
		case eMailType.TICKET_GIFT:
			stringFormat = TextManager.GetText("txtMail_Body_TICKET_GIFT");
			txtBody.text = string.Format(stringFormat, _value);
			break;
		case eMailType.RUBY_EVENT:
			stringFormat = TextManager.GetText("txtMail_Body_RUBY_EVENT");
			txtBody.text = string.Format(stringFormat, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));
			break;	
		case eMailType.GOLD_EVENT:
			stringFormat = TextManager.GetText("txtMail_Body_GOLD_EVENT");
			txtBody.text = string.Format(stringFormat, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));
			break;
		case eMailType.TICKET_EVENT:
			stringFormat = TextManager.GetText("txtMail_Body_TICKET_EVENT");
			txtBody.text = string.Format(stringFormat, _value);
			break;
		case eMailType.RUBY_RECOMMEND:
			stringFormat = TextManager.GetText("txtMail_Body_RECOMMEND");
			txtBody.text = string.Format(stringFormat, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));
			break;
		case eMailType.FRIEND_10_RUBY:
			stringFormat = TextManager.GetText("txtMail_Body_10_INVITE");
			txtBody.text = string.Format(stringFormat, _value);
			break;
		case eMailType.FRIEND_20_RUBY:
			stringFormat = TextManager.GetText("txtMail_Body_20_INVITE");
			txtBody.text = string.Format(stringFormat, _value);
			break;
		case eMailType.FRIEND_30_RUBY:
			stringFormat = TextManager.GetText("txtMail_Body_30_INVITE");
			txtBody.text = string.Format(stringFormat, _value);
			break;
		case eMailType.ITEM_GIFT:
			break;
		case eMailType.ETC_GIFT:
			break;
		case eMailType.ITEM_EVENT:
			break;
		case eMailType.THEME_EVENT:
			break;
		case eMailType.CODE_EVENT:
			// The coupon mail shows only a fixed localized title, with no amount.
			txtBody.text = TextManager.GetText("txtCoffeeCouponTitle");
			break;
		case eMailType.GACHA_COUPON_EVENT:
			stringFormat = TextManager.GetText("txtMail_Body_GACHA_COUPON");
			txtBody.text = string.Format(stringFormat, RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));
			break;
		// All three game-item types share one format: {0} is the item name from GameItemManager
		// and {1} is the comma-formatted amount.
		case eMailType.MUSIC_CHOICE_EVENT:
			stringFormat = TextManager.GetText("txtMail_Body_GameItem");
			txtBody.text = string.Format(stringFormat, GameItemManager.inst.GetGameItemName(eGameItemType.MUSIC_CHOICE),RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));
			break;
		case eMailType.GOLD_BOOSTER_EVNET:
			stringFormat = TextManager.GetText("txtMail_Body_GameItem");
			txtBody.text = string.Format(stringFormat, GameItemManager.inst.GetGameItemName(eGameItemType.GOLD_BOOSTER),RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));
			break;
		case eMailType.GOLD_LUCKY_BOX_EVENT:
			stringFormat = TextManager.GetText("txtMail_Body_GameItem");
			txtBody.text = string.Format(stringFormat, GameItemManager.inst.GetGameItemName(eGameItemType.GOLD_LUCKY_BOX),RetroUtil.inst.numberTransform.GetCommaNumber__ToString(_value));
			break;
		default:
			stringFormat = string.Empty;
			txtBody.text = stringFormat;
			break;
		}
	}

	/// <summary>
	/// Only the two ticket types and any unlisted type hide the timer; every other listed type
	/// shows it.
	/// </summary>
	void SetTime()
	{
		switch(_mailType)
		{
		case eMailType.NONE:
			ShowTimeWatch(true);
			break;			
		case eMailType.TICKET_RESPONSE:
			ShowTimeWatch(false);
			break;
		case eMailType.TICKET_REQUEST:
			ShowTimeWatch(false);
			break;
			
		case eMailType.RUBY_GIFT:
			ShowTimeWatch(true);
			break;			
		case eMailType.GOLD_GIFT:
			ShowTimeWatch(true);
			break;
		case eMailType.TICKET_GIFT:
			ShowTimeWatch(true);
			break;
			
		case eMailType.RUBY_EVENT:
			ShowTimeWatch(true);
			break;	
		case eMailType.GOLD_EVENT:
			ShowTimeWatch(true);
			break;
		case eMailType.TICKET_EVENT:
			ShowTimeWatch(true);
			break;

		case eMailType.RUBY_RECOMMEND:
			ShowTimeWatch(true);
			break;

		case eMailType.FRIEND_10_RUBY:
			ShowTimeWatch(true);
			break;
		case eMailType.FRIEND_20_RUBY:	
			ShowTimeWatch(true);
			break;
		case eMailType.FRIEND_30_RUBY:
			ShowTimeWatch(true);
			break;
		case eMailType.ITEM_GIFT:
			ShowTimeWatch(true);
			break;
		case eMailType.ETC_GIFT:
			ShowTimeWatch(true);
			break;
		case eMailType.ITEM_EVENT:
			ShowTimeWatch(true);
			break;
		case eMailType.THEME_EVENT:
			ShowTimeWatch(true);
			break;
		case eMailType.CODE_EVENT:
			ShowTimeWatch(true);
			break;
		case eMailType.GACHA_COUPON_EVENT:
			ShowTimeWatch(true);
			break;
		case eMailType.MUSIC_CHOICE_EVENT:
			ShowTimeWatch(true);
			break;
		case eMailType.GOLD_BOOSTER_EVNET:
			ShowTimeWatch(true);
			break;
		case eMailType.GOLD_LUCKY_BOX_EVENT:
			ShowTimeWatch(true);
			break;
		default:
			ShowTimeWatch(false);
			break;
		}
	}

	/// <summary>
	/// Only the first mail's end time is used for the whole group. An empty str_end_at shows a
	/// fixed literal instead of a countdown.
	/// </summary>
	void ShowTimeWatch(bool __isShow)
	{
		if(__isShow)
		{
			timeBg.gameObject.SetActive(true);
			if (string.IsNullOrEmpty(_mailList[0].str_end_at))
			{
				timeText.text = "MoMo";
			}
			else
			{
				timeText.text = GetRemindTime();
			}
		}
		else
		{
			timeBg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Remaining time runs from the player's current time in ReceivedData to the first mail's
	/// str_end_at, parsed with Convert.ToDateTime. Only the largest fitting units are shown.
	/// </summary>
	string GetRemindTime()
	{
		string retStr;
		DateTime curTime = ReceivedData.inst.myData.getCurrentTime();
		DateTime endTime = System.Convert.ToDateTime(_mailList[0].str_end_at);		
		TimeSpan remindTimeSpan = endTime - curTime;

		string yearText = TextManager.GetText("txtMail_RemindTime_Year");
		string dayText = TextManager.GetText("txtMail_RemindTime_Day");
		string hourText = TextManager.GetText("txtMail_RemindTime_Hour");
		string minuteText = TextManager.GetText("txtMail_RemindTime_Minute");

		int n = 0;		
		// The cast applies before the division, so whole days are integer-divided by 365. For
		// example, 400 days gives 1 and the year text is returned alone, while 364 days gives 0
		// and falls through to the finer units.
		n = (int)remindTimeSpan.TotalDays / 365;
		if(n > 0)
		{
			yearText = string.Format(yearText, n);
			retStr = yearText;
			return retStr;
		}
		else
		{
			yearText = string.Empty;
		}

		// Below a year, the day count comes from TotalDays, and hours and minutes from the span's
		// components; zero parts drop out. For example, 2 days, 3 hours and 0 minutes gives the
		// day text plus the hour text. A past end time makes every part zero or negative, so the
		// result is empty.
		n = (int)remindTimeSpan.TotalDays;
		if(n > 0)
		{
			dayText = string.Format(dayText, n);
		}
		else
		{
			dayText = string.Empty;
		}		

		n = remindTimeSpan.Hours;
		if(n > 0)
		{
			hourText = string.Format(hourText, n);
		}
		else
		{
			hourText = string.Empty;
		}	

		n = remindTimeSpan.Minutes;
		if(n > 0)
		{
			minuteText = string.Format(minuteText, n);
		}
		else
		{
			minuteText = string.Empty;
		}	

		retStr = dayText + hourText + minuteText;

		return retStr;
	}

	/// <summary>
	/// Pads to two digits: zero and negatives give "00", 7 gives "07", and 123 stays "123".
	/// </summary>
	string GetNumberOfTwoDigits(int n) {
		if (n <= 0) {
			return "00";
		} else if (n < 10) {
			return "0" + n.ToString();
		} else {
			return n.ToString();
		}
	}
	
	/// <summary>
	/// Gives an empty string for zero or negatives, otherwise the plain digits.
	/// </summary>
	string GetTimeText(int n) {
		if (n <= 0) {
			return string.Empty;
		} else {
			return  n.ToString();
		}
	}

	/// <summary>
	/// Maps the type to an icon sprite name. The three game-item types also shrink the icon to 0.45
	/// in x and y, and unlisted types keep the prefab's sprite and scale.
	/// </summary>
	void SetBubbleBoxItem()
	{
		switch(_mailType){
		case eMailType.NONE:
			bubbleBoxItem.SetSprite(txtbubbleItem_Gm);
			break;			
		case eMailType.TICKET_RESPONSE:
			bubbleBoxItem.SetSprite(txtbubbleItem_Key);
			break;
		case eMailType.TICKET_REQUEST:
			bubbleBoxItem.SetSprite(txtbubbleItem_Key);
			break;

		case eMailType.RUBY_GIFT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Ruby);
			break;			
		case eMailType.GOLD_GIFT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Gold);
			break;
		case eMailType.TICKET_GIFT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Key);
			break;

		case eMailType.RUBY_EVENT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Ruby);
			break;	
		case eMailType.GOLD_EVENT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Gold);
			break;
		case eMailType.TICKET_EVENT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Key);
			break;

		case eMailType.RUBY_RECOMMEND:
			bubbleBoxItem.SetSprite(txtbubbleItem_Ruby);
			break;

		case eMailType.FRIEND_10_RUBY:
			bubbleBoxItem.SetSprite(txtbubbleItem_Ruby);
			break;
		case eMailType.FRIEND_20_RUBY:	
			bubbleBoxItem.SetSprite(txtbubbleItem_Ruby);
			break;
		case eMailType.FRIEND_30_RUBY:
			bubbleBoxItem.SetSprite(txtbubbleItem_Ruby);
			break;
		case eMailType.ITEM_GIFT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Gm);
			break;
		case eMailType.ETC_GIFT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Gm);
			break;
		case eMailType.ITEM_EVENT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Gm);
			break;
		case eMailType.THEME_EVENT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Gm);
			break;
		case eMailType.CODE_EVENT:
			bubbleBoxItem.SetSprite(txtbubbleItem_Gm);
			break;
		case eMailType.GACHA_COUPON_EVENT:
			bubbleBoxItem.SetSprite(txtbubbleItem_GachaCoupon);
			break;
		case eMailType.MUSIC_CHOICE_EVENT:
			bubbleBoxItem.SetSprite(txtbubbleItem_MusicChoice);
			bubbleBoxItem.scale = new Vector3(0.45f,0.45f,1f);
			break;
		case eMailType.GOLD_BOOSTER_EVNET:
			bubbleBoxItem.SetSprite(txtbubbleItem_GoldBooster);
			bubbleBoxItem.scale = new Vector3(0.45f,0.45f,1f);
			break;
		case eMailType.GOLD_LUCKY_BOX_EVENT:
			bubbleBoxItem.SetSprite(txtbubbleItem_LuckyBox);
			bubbleBoxItem.scale = new Vector3(0.45f,0.45f,1f);
			break;
		}
	}

	/// <summary>
	/// Example for TICKET_RESPONSE: with a cap of 5 and 5 tickets held, the "full" alert shows;
	/// with 3 held and _value 3, the total of 6 exceeds the cap, so the "over" alert shows. In both
	/// cases nothing is sent, and every other type goes straight to ProcessUse.
	/// </summary>
	void UseButtonState() {

		if (_mailType == eMailType.TICKET_RESPONSE)
		{
			int curTicket = ReceivedData.inst.myData.ticket;
			int maxOxygen = ReceivedData.inst.gameConfig.max_oxygen;

			if (curTicket >= maxOxygen)
			{
				GameObject go = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
				go.GetComponent<AlertPopup>().Init(string.Empty, TextManager.GetText("txtMail_KeyIsFull"), TextManager.GetText("txtCommonYes"), null);
				return;
			}
			else if(curTicket + _value > ReceivedData.inst.gameConfig.max_oxygen)
			{
				GameObject go = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
				string msg1 = TextManager.GetText("txtMail_KeyIsOver");
				string msg2 = TextManager.GetText("txtCommonConfirm");
				go.GetComponent<AlertPopup>().Init(string.Empty, msg1, msg2, null);
				return;
			}
		}
		ProcessUse();
	}
	
	/// <summary>
	/// CODE_EVENT is handled locally by opening the coupon popup with _data as its code, and no
	/// request is sent. Other types show the indicator, put every mail's mail_seq into one request
	/// so the whole group is used together, and hand type, value, index and data to the delegate
	/// before the packet goes out.
	/// </summary>
	void ProcessUse () {

		if (_mailType == eMailType.CODE_EVENT) {
			GameObject go = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.COFFEE_COUPON_POPUP);
			go.GetComponent<CoffeeCouponPopup>().codeText.text = _data;
		} else {
			Indicator.inst.View (null,true);
			C2G_RequestMailUseBySeq packet = new C2G_RequestMailUseBySeq ();
			
			packet.mails_seq = new List<long> ();
			
			for (int i = 0; i < _mailList.Count; i++) {
				packet.mails_seq.Add(_mailList [i].mail_seq);
			}
			
			_delegate.SetCurrentPacketData (_mailType, _value, _idx, _data);			
			
			BRIVONOR.Singleton<Network>.Instance.SendPacket (packet);
		}		
	}

}
