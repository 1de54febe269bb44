using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a two-column list of game-member friends. Each row holds two checkbox items, and every
/// item starts out selected.
/// </summary>
public class KeyScrollController : tk2dUIBaseDemoController
{
	public tk2dUILayout prefabItem;
	public tk2dUIScrollableArea scrollableArea;	
	public tk2dSprite selectAllCheckBoxSprite;		// 전체선택 체크박스 스프라이트

	public bool[] isSelectedCheckBox;				// 하단 리스트 체크박스 T/F Array
	public string[] selectedUserID;							// 알림을 요청해줄 대상들 (페이스북 친구들 ID)
	public List<tk2dSprite> checkSpritesList = new List<tk2dSprite>();		// 체크박스 스프라이트 리스트

	// total 멤버 카운트
	private int _totalLineCount;
	private int _isAlone;
	private int _totalMemberCount;
	private List<long> _requestFriendID = new List<long>();	// 친구 초대 요청할 친구의 nickname_no 리스트

	private void OnEnable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestMailTicketByFriendUidAck>(G2C_RequestMailTicketByFriendUidAckReceive);
	}

	private void OnDisable()
	{
		BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestMailTicketByFriendUidAck>(G2C_RequestMailTicketByFriendUidAckReceive);
	}

	private void CustomizeListObject(Transform contentRoot, int itemId, bool isAlone)
	{
		if(!isAlone)	// 혼자가 아닐 때
		{
			Debug.LogError("0");
			ActiveContents(contentRoot, itemId, 0);
			ActiveContents(contentRoot, itemId, 1);
		}
		else 			// 혼자일 때
		{
			Debug.LogError("1");
			ActiveContents(contentRoot, itemId, 0);
			DeActiveContents(contentRoot, 1);
		}
	}

	private void ActiveContents(Transform contentRoot, int itemId, int i)
	{
		// Flattens row and column into one member index, for example row 3 column 1 gives 3*2+1 =
		// 7. The same index is used for the button message, the friend data and the selection
		// arrays.
		itemId = itemId * 2 + i;

		contentRoot.Find ("Item" + i + "/CheckBox")
			.GetComponent<tk2dButton>().messageIndex = itemId;
		// The checkbox sprite list fills in creation order. Its position only lines up with
		// messageIndex when rows are built in ascending order, taking column 0 before column 1.
		checkSpritesList.Add(contentRoot.Find ("Item" + i + "/CheckBox/CheckSprite")
			.GetComponent<tk2dSprite>());
		
		// The image downloads asynchronously, so rows can finish loading out of order. Only the
		// sprite placement depends on completion; the index bookkeeping above is already done.
		StartCoroutine(coProfileLoad(contentRoot, FacebookManager.inst.facebookFriends.data[itemId], i));
	}

	private void DeActiveContents(Transform contentRoot, int idx)
	{
		contentRoot.Find ("Item" + idx).gameObject.SetActive(false);
	}

	IEnumerator coProfileLoad(Transform contentRoot, FacebookManager.FacebookFriendData friendData, int i)
	{
		var url = friendData.url;
		var targetPos = contentRoot.Find("Item" + i);
		var trsNickName = targetPos.Find("NicknameText");
		var trsImgProfile = targetPos.Find("PictureBG/ProfileSprite");

		trsNickName.GetComponent<Text>().text = GlobalVar.WordLengthCalculator(friendData.name, 12);

		WWW www = new WWW(url);
		yield return www;
		// If the download fails, only the picture is missing. The nickname was set before the
		// request.
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("profile load Error.");
			yield break;
		}

		tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
		Texture2D tex = www.texture;
		GameObject obj = tk2dSprite.CreateFromTexture(
		     tex, // texture object
		     sz2,
		     new Rect( 0f, 0f, tex.width, tex.height ), // defnes the region on texture
		     new Vector2((int)(tex.width/2), (int)(tex.height/2)) // pivot (center)
		);  

		// The sprite is parented beside the item, not under it. Its world position is then copied
		// from the placeholder and moved 1 unit closer on z so it draws in front.
		obj.transform.parent = targetPos.parent;	// 아이템 옆으로 끼워넣기..
		obj.gameObject.name = "UserPicture";
		obj.transform.localScale = new Vector3(1, 1, 1);
		
		obj.transform.position = new Vector3(trsImgProfile.position.x,
													trsImgProfile.position.y,
													trsImgProfile.position.z-1.0f);
		
		obj.layer=16;

		// Moves the generated sprite collection under the sprite, so the collection is destroyed
		// together with this row.
		obj.GetComponent<tk2dSprite>().Collection.gameObject.transform.parent = obj.transform; // 공통공간에 위치하는거 방지
	}

	void Start () {
		// 초기화
		InitData();
		CreateScroll();
	}

	// 데이터 초기화
	private void InitData()
	{
		_isAlone = 0;
		_totalMemberCount = 0;

		StoveManager.FriendStatus.FriendList _gameUser = StoveManager.inst.friendStatus.getFriendsFromType(1);	// 게임 가입자를 여기에 대입시킴.
		_totalMemberCount = _gameUser.list.Count;													// 최초 스크롤 초기화할 때 설정해줌.
	}

	// 스크롤 생성
	private void CreateScroll()
	{
		// Integer division drops an odd last member; that member is added afterwards as a
		// single-item row. For example, 7 members give 3 full rows plus 1 single row.
		_totalLineCount = _totalMemberCount / 2;

		// 혼자인 사람이 있으면 -> (총 멤버 카운트 % 2 == 1)이라는 조건으로 혼자인 줄 추가
		if (_totalMemberCount%2 == 1)
		{
			_isAlone = 1;
		}

		// 리스트 클래스 프리팹 비활성화
		DoSetActive(prefabItem.transform, false);

		// 새로 만들 아이템 위치 y좌표 값, 아이템 높이만큼 더해줄 값
		float yPos = 0;
		// The row height taken from the prefab's layout bounds is the step between rows, and each
		// new row is placed below the previous one.
		float deltaValueY = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;

		// Add item for this line
		int i=0;
		tk2dUILayout newItem;
		for (i=0; i<_totalLineCount; i++)
		{
			// 아이템 복제
			newItem = Instantiate(prefabItem) as tk2dUILayout;
			
			// 복제한 아이템을 컨텐츠 컨테이너 밑으로 이동
			newItem.transform.parent = scrollableArea.contentContainer.transform;
			
			// 복제한 아이템 생성위치 지정
			newItem.transform.localPosition = new Vector3(0, yPos, 0);
			DoSetActive(newItem.transform, true);

			// 프로필 사진 넣어주기
			CustomizeListObject(newItem.transform, i, false);

			yPos -= deltaValueY;
		}

		if (_isAlone == 1)
		{
			// 아이템 복제
			newItem = Instantiate(prefabItem) as tk2dUILayout;
			
			// 복제한 아이템을 컨텐츠 컨테이너 밑으로 이동
			newItem.transform.parent = scrollableArea.contentContainer.transform;
			
			// 복제한 아이템 생성위치 지정
			newItem.transform.localPosition = new Vector3(0, yPos, 0);
			DoSetActive(newItem.transform, true);

			// 프로필 사진 넣어주기
			CustomizeListObject(newItem.transform, _totalLineCount, true);

			yPos -= deltaValueY;
		}

		// T/F Array 초기화 / 전부 Select 된 상태로 Set
		isSelectedCheckBox = new bool[_totalMemberCount];
		selectedUserID = new string[_totalMemberCount];
		for(int i2=0; i2<_totalMemberCount; i2++)
		{
			isSelectedCheckBox[i2] = true;
			selectedUserID[i2] = FacebookManager.inst.facebookFriends.getData(i2).id;
		}

		// 스크롤 사이즈 설정
		scrollableArea.ContentLength = -(yPos + 5);
	}

	private void OnClickCheckBox(int _messageIndex)
	{
		// _messageIndex comes from the button set in ActiveContents, so it indexes both
		// isSelectedCheckBox and checkSpritesList.
		isSelectedCheckBox[_messageIndex] = !isSelectedCheckBox[_messageIndex];

		if (isSelectedCheckBox[_messageIndex] == false)
		{
			// Deselecting any single item clears the select-all sprite. Selecting an item never
			// sets it again.
			selectAllCheckBoxSprite.gameObject.SetActive(false);		// Select All CheckBoxSprite Deselect
		}		

		checkSpritesList[_messageIndex].gameObject.SetActive(isSelectedCheckBox[_messageIndex]);	// SpriteCheckBox Display On/Off
	}
	
	public void OnClickSelectAllCheckBox(bool isSelect)
	{
		selectAllCheckBoxSprite.gameObject.SetActive(isSelect);		// SpriteCheckBox Display On/Off
		
		// Iterates over created sprites rather than the flag array, so only flags for items that
		// actually have a row change.
		for (int i=0; i< checkSpritesList.Count; i++)
		{
			isSelectedCheckBox[i] = isSelect;
			checkSpritesList[i].gameObject.SetActive(isSelect);		// SpriteCheckBox Display On/Off
		}
	}

	// 요청버튼을 누르면 친구 리스트 중 선택된 친구들에게 요청을 보냄.
	private void OnClickRequest()
	{
		// The array length is the member count, not the number of selected items. This early exit
		// only happens when there are no members at all.
		if (isSelectedCheckBox.Length < 1) {
			// 친구 선택을 하나도 하지 않았을 때
			MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.REQUEST_KEY);
			return;
		}
		_requestFriendID.Clear();
		for(int i = 0; i < isSelectedCheckBox.Length; i++)
		{
			// Relies on the friend list order matching the order that was used to build the rows
			// and arrays.
			if(isSelectedCheckBox[i]) _requestFriendID.Add(StoveManager.inst.friendStatus.getFriendsFromType(1).list[i].userProfileInfo.nickname_no);
		}
		for(int i = 0; i < _requestFriendID.Count; i++)	Debug.LogError("i: " + i + "\nid: " + _requestFriendID[i]);
		// Off-device platforms build the list but never send the request.
		if (!GlobalVar.isAndroidOrIPhonePlatform)
		{
			// Editor에서 테스트하는 경우
			MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.REQUEST_KEY);
			return;
		}
		if (_requestFriendID.Count > 0)
		{
			// 반드시 친구 1명 이상 선택된 경우
			C2G_RequestMailTicketByFriendUidSend();
		}
		else
		{
			Debug.LogError("경우의 수 없음..");
			MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.REQUEST_KEY);
		}
	}

	// 선택된 친구들에게 키 요청 패킷 전송
	private void C2G_RequestMailTicketByFriendUidSend()
	{
		Indicator.inst.View();
		C2G_RequestMailTicketByFriendUid packet = new C2G_RequestMailTicketByFriendUid();

		// Packet property setting
		packet.friend_nickname_no = _requestFriendID;

		// Send
		BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
	}

	// 키 요청 응답 수신
	private void G2C_RequestMailTicketByFriendUidAckReceive(G2C_RequestMailTicketByFriendUidAck packet)
	{
		// The popup closes on any reply; the response contents are not inspected.
		Indicator.inst.Hide();
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.REQUEST_KEY);
	}
}
