/*
 * Runs a friend-search tab that lists the type-5 friend entries, searches a nickname, and sends
 * friend requests. DoActive builds the list through FriendsListScrollController, which creates
 * rows and calls FinishCreateList, where SetItemDef fills each row's texts and images. A search
 * sends C2G_RequestFindFriend, and a found user replaces the list with one row built from
 * curSearchedInfo. A request sends C2G_RequestAskFrined either for that searched user or for the
 * clicked row, and its acknowledgement rebuilds the list. _isSearched decides which of the two
 * sources the rows and the request read from.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class FriendsSearch : FriendsTab, FriendsScrollDelegate
{
	public GameObject objBody;

	public FriendsListScrollController friendsListScrollController;

	public ProfileImageMgr profileImageMgr;

	public UITextInput uiTextInput;
	public Text txtFriendsSEARCH_ResultBody_0, txtFriendsCount;

	/// <summary>
	/// Row index of the last request, kept so the acknowledgement can remove that same entry; -1
	/// before any request.
	/// </summary>
	int _curMessageIndex = -1;
	/// <summary>
	/// True while the list shows a single search result instead of the type-5 list.
	/// </summary>
	bool _isSearched = false;

	public List< ItemDef > itemDefs;

	public List< Transform > items;

	L_FriendProfileInfo curSearchedInfo;

	/// <summary>
	/// The request acknowledgement is handled only while this tab is enabled.
	/// </summary>
	void OnEnable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestAskFrinedAck>(G2C_RequestAskFrinedAckHandler);
	}

	void OnDisable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestAskFrinedAck>(G2C_RequestAskFrinedAckHandler);
	}

	public override void DoActive ()
	{
		objBody.SetActive(true);

		_isSearched = false;

		// SetItemDef sets isInitialized after filling rows, so re-activating reuses the existing
		// rows instead of rebuilding.
		if(!StoveManager.inst.friendStatus.getFriendsFromType(5).isInitialized)
		{
			DoCreateList();
		}

		// Delayed call; the label text is filled a moment after activation rather than
		// immediately.
		Invoke("SetFriendsCount", 0.01f);
	}

	public override void DoDective ()
	{
		objBody.SetActive(false);
	}

	public override void DoCreateList ()
	{
		base.DoCreateList();

		Indicator.inst.View(null, true);

		List< L_FriendProfileInfo > list = StoveManager.inst.friendStatus.getFriendsFromType(5).list;
		// A null list yields zero rows.
		int count = 0;

		if( list != null )
		{
			count = list.Count;
		}

		friendsListScrollController.Create(ref items, this, count);
	}

	void SetFriendsCount()
	{
		string addText = TextManager.GetText("txtFriendsREQUEST_Body_1");
		string currCnt = "0";

		// The displayed count comes from the type-1 list, formatted together with the maximum text
		// into the body pattern.
		List< L_FriendProfileInfo > list = StoveManager.inst.friendStatus.getFriendsFromType(1).list;

		if( list != null )
		{
			currCnt = list.Count.ToString();
		}

		string MaxCnt = TextManager.GetText("txtFriendsMAX_COUNT");

		txtFriendsCount.text = string.Format(addText, currCnt, MaxCnt);
	}

	public override void DoRefresh ()
	{
		base.DoRefresh ();
	}

	void OnClickRequest(int _messageIndex)
	{
		Indicator.inst.View(null, true);

		Debug.Log(string.Concat("OnClickRequest() \n _messageIndex = ", _messageIndex));

		C2G_RequestAskFrined packet = new C2G_RequestAskFrined();
		// In search mode the clicked index is ignored, since only the searched user is shown.
		if(_isSearched)
		{
			packet.nickname = curSearchedInfo.userProfileInfo.nickname;
			packet.nickname_no = curSearchedInfo.userProfileInfo.nickname_no;
		}
		else
		{
			// The index is the row's button messageIndex, set per row by the scroll controller.
			var info = StoveManager.inst.friendStatus.getFriendsFromType(5).list[_messageIndex];
			
			if (info == null)
			{
				return;
			}
			
			packet.nickname = info.userProfileInfo.nickname;
			packet.nickname_no = info.userProfileInfo.nickname_no;
		}

		_curMessageIndex = _messageIndex;

		BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
	}

	void G2C_RequestAskFrinedAckHandler(G2C_RequestAskFrinedAck packet)
	{
		Indicator.inst.Hide();

		if (packet.result_code == (int)NET_CODE.RESULT_SUCCESS)
		{
			if( _isSearched )
			{
				// After a successful request on a search result, the view returns to the type-5
				// list.
				StoveManager.inst.friendStatus.getFriendsFromType(5).isInitialized = false;
				_isSearched = false;
				DoCreateList();
			}
			else
			{
				// The requested entry is removed from the type-5 list, then the list is marked
				// stale and rebuilt so its row disappears.
				StoveManager.inst.friendStatus.getFriendsFromType(5).RemoveInfo(StoveManager.inst.friendStatus.getFriendsFromType(5).list[ _curMessageIndex ]);
				StoveManager.inst.friendStatus.getFriendsFromType(5).isInitialized = false;
				DoCreateList();
			}
		}
		else
		{
			Debug.LogError("packet.result_message: " + packet.result_message);
			NetworkManager.inst.OnAlert(packet.result_code, null);
		}
	}

	void OnClickSearch(int _messageIndex)
	{
		// Registered per click and removed again when the reply arrives.
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestFindFriendAck>(G2C_RequestFindFriendAckHandler);

		Debug.Log(string.Concat("OnClickSearch() \n _messageIndex = ", _messageIndex));
		Debug.Log(uiTextInput.inputLabel.text);

				string temp_ = uiTextInput.inputLabel.text;
				// Spaces are stripped only for the emptiness check, so an input of "   " shows the
				// alert, while the packet carries the label text unchanged.
				temp_ = temp_.Replace(" ", String.Empty);

				if( string.IsNullOrEmpty(temp_) )
				{
				MainSystemManager.CreateAlertFromTextManager("txtFriendsSEARCH_NoneWord", null);
					Debug.LogError("검색란이 공백문자열입니다.");
					
					return;
				}

				Indicator.inst.View(null, true);
			
				C2G_RequestFindFriend packet = new C2G_RequestFindFriend();
				packet.nickname = uiTextInput.inputLabel.text;
				BRIVONOR.Singleton<Network>.Instance.SendPacket( packet );
	}

	void G2C_RequestFindFriendAckHandler( G2C_RequestFindFriendAck packet )
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestFindFriendAck>(G2C_RequestFindFriendAckHandler);

		Indicator.inst.Hide();

		// A negative nickname_no means no user was found.
		if (packet.nickname_no >= 0)
		{
			_isSearched = true;

			curSearchedInfo = new L_FriendProfileInfo();
			curSearchedInfo.status = 1;
			curSearchedInfo.userProfileInfo = new UserProfileInfo();
			// The nickname comes from the current input text, not from the reply.
			curSearchedInfo.userProfileInfo.nickname = uiTextInput.inputLabel.text;
			curSearchedInfo.userProfileInfo.nickname_no = packet.nickname_no;
			curSearchedInfo.userProfileInfo.profile_img_url = packet.profile_img_url;
			curSearchedInfo.userProfileInfo.total_gold = packet.total_gold;

			StoveManager.inst.friendStatus.getFriendsFromType(5).isInitialized = false;
			// One row is built; the controller then calls FinishCreateList, which takes the search
			// branch of SetItemDef.
			friendsListScrollController.Create( ref items, this, 1);

		}
		else
		{
			Debug.LogError("packet is null");
			txtFriendsSEARCH_ResultBody_0.text = TextManager.GetText("txtFriendsSEARCH_ResultBody_2");
		}
	}

	/// <summary>
	/// Callback from the scroll controller once its rows exist; the rows arrive here rather than
	/// through the ref argument.
	/// </summary>
	public void FinishCreateList(List<Transform> trs)
	{
		items = trs;

		SetItemDef();
	}

	void SetItemDef()
	{
		itemDefs = new List<ItemDef>();

		if(_isSearched)
		{
			// No row was built, so the list is reset with a null delegate, which avoids another
			// callback, and the not-found text is shown.
			if(items.Count == 0)
			{
				Indicator.inst.Hide();
				StoveManager.inst.friendStatus.getFriendsFromType(5).isInitialized = false;
				friendsListScrollController.Create( ref items, null, 0);
				txtFriendsSEARCH_ResultBody_0.text = TextManager.GetText("txtFriendsSEARCH_ResultBody_2");

				return; 
			}
			else
			{
				txtFriendsSEARCH_ResultBody_0.text = TextManager.GetText("txtFriendsSEARCH_ResultBody_1");
			}

			ItemDef tmp = new ItemDef();

			tmp.txtNickName = items[0].Find("Item/txtFriendsSize_Nickname").GetComponent<Text>();
			tmp.txtNickName.text = GlobalVar.WordLengthCalculator(curSearchedInfo.userProfileInfo.nickname, 12);

			tmp.txtTotalGold = items[0].Find("Item/txtFriendsSize_Gold").GetComponent<Text>();
			tmp.txtTotalGold.text = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(curSearchedInfo.userProfileInfo.total_gold);
			
			tmp.profile_url = curSearchedInfo.userProfileInfo.profile_img_url;

			itemDefs.Add(tmp);
		}
		else
		{
			// Row i maps to list entry i; the controller caps the row count at its maximum, so
			// rows never outnumber entries.
			List< L_FriendProfileInfo > list = StoveManager.inst.friendStatus.getFriendsFromType(5).list;
			for (int i = 0; i < items.Count; i++)
			{
				ItemDef tmp = new ItemDef();

				tmp.txtNickName = items[i].Find("Item/txtFriendsSize_Nickname").GetComponent<Text>();
				tmp.txtNickName.text = GlobalVar.WordLengthCalculator(list[i].userProfileInfo.nickname, 12);

				tmp.txtTotalGold = items[i].Find("Item/txtFriendsSize_Gold").GetComponent<Text>();
				tmp.txtTotalGold.text = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(list[i].userProfileInfo.total_gold);
				
				tmp.profile_url = list[i].userProfileInfo.profile_img_url;

				tmp.profilePos = items[i].Find("Item/PictureBG/ProfileSprite").transform.position;
				tmp.profilePos.z = tmp.profilePos.z - 1;

				// Each row's profile image is drawn at its placeholder sprite's position, one unit
				// lower on z.
				profileImageMgr.DrawImage(tmp.profile_url, tmp.profilePos, items[i].transform);
				
				itemDefs.Add(tmp);
			}

			// Marks the type-5 list as built so DoActive skips rebuilding it.
			StoveManager.inst.friendStatus.getFriendsFromType(5).isInitialized = true;
		}

		Indicator.inst.Hide();
		Invoke("SetFriendsCount", 0.1f);

	}

	/// <summary>
	/// References to one row's text components plus the profile URL and image position used to fill
	/// it.
	/// </summary>
	public class ItemDef
	{
		public Text txtNickName;
		public Text txtTotalGold;
		public string profile_url;
		public Vector3 profilePos;
	}
}
