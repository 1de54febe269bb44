/*
 * Holds the signed-in user's profile and friend list and drives the login flow, either through a
 * native plugin or, off device, through test JSON strings. On device each request goes out through
 * NativeCall_FaceBook and its result comes back through a matching Ack method. LoginAck requests
 * user info, getUserInfoAck stores it and requests friends, and getFriendInfoAck stores those and
 * fires the login-finished handler. Off device, Initialize parses testUser and testFriends and
 * fires the same handler at once. The public delegate fields must be assigned before that chain
 * reaches its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

public class FacebookManager : MonoBehaviour
{
	private static FacebookManager _inst;
	/// <summary>
	/// Caches the first FacebookManager found in the scene. When none exists it logs an error,
	/// returns null and searches again on the next access.
	/// </summary>
	public static FacebookManager inst
	{
		get
		{
			if(_inst == null)
			{
				_inst = GameObject.FindObjectOfType<FacebookManager>();
				if(_inst != null)
				{
					return _inst;
				}
				else
				{
					Debug.LogError("dont found FacebookManager");
					return null;
				}
			}
			return _inst;
		}
	}

	#region Variable
	//소통 콜백 핸들러들.
	public delegate void fackbookLoginFinished();
	public fackbookLoginFinished fackbookLoginFinishedHandler;
	public fackbookLoginFinished fackbookLogoutFinishedHandler;

	//담벼락에 글 작성.
	public fackbookLoginFinished messageSuccessHandler;
	public fackbookLoginFinished messageFailHandler;
	public fackbookLoginFinished messageCancelHandler;

	/// <summary>
	/// Clears the three posting callbacks so that handlers from an earlier post don't fire for the
	/// next one.
	/// </summary>
	public void ResetMessageHandler()
	{
		Debug.Log("FacebookManager.ResetMessageHandler()");

		messageSuccessHandler = null;
		messageFailHandler = null;
		messageCancelHandler = null;
	}


	public AlertPopup.delegateOnOkButton fackbookReconnectionHandler;
	//테스트시 확인 할 변수들.

	public bool isLogin_PC_Only = false;

	//내 정보.
	[System.Serializable]
	public class FacebookUserData
	{
		public string id;
		public string name;

		public bool is_silhouette;
		public string url;
	}

	//test용 user 정보.
	public string testUser;
	public FacebookUserData facebookUserData;

	//나의 소셜 정보 리스트.
	[System.Serializable]
	public class FacebookFriendData
	{
		public string id;
		public string name;

		public bool is_silhouette;
		public string url;
	}

	//test용 friends 정보.
	public string testFriends;
	[System.Serializable]
	public class FacebookFriends
	{
		public List<FacebookFriendData> data;
		/// <summary>
		/// Linear search by id; returns null when no friend matches.
		/// </summary>
		public FacebookFriendData getData(string id)
		{
			for(int i = 0; i < data.Count; ++i)
			{
				if(data[i].id.Equals(id))
				{
					return data[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Returns null when the list is null or idx is past its end.
		/// </summary>
		public FacebookFriendData getData(int idx)
		{
			//특정 인덱스에 해당하는 정보넘김.
			if(data != null && data.Count > idx)
			{
				return data[idx];
			}
			return null;
		}
	}
	public FacebookFriends facebookFriends;

	#endregion

	private void TestMethod()
	{
		Debug.LogError("Test");
	}

	#region Method

	/// <summary>
	/// Reflects only isLogin_PC_Only, which only the off-device branch of LogInOut toggles.
	/// </summary>
	public bool getLoginState
	{
		get{
			return isLogin_PC_Only;
		}
	}

	/// <summary>
	/// Keeps the first instance; later calls leave it in place.
	/// </summary>
	private void initSingleton()
	{
		if(_inst == null)
			_inst = this;
	}

	public void StartManager()
	{
		initSingleton();

		Initialize();
	}

	private void FacebookDataLoadFinish()
	{
		Debug.LogWarning("###########################\n ### Facebook Data Load Finished. ###\n###########################");
		if(fackbookLoginFinishedHandler != null)
		{
			Debug.LogWarning(fackbookLoginFinishedHandler.Method.Name);
			fackbookLoginFinishedHandler();
		}
	}
	private void FacebookLogOutFinish()
	{
		Debug.LogWarning("###########################\n ### Facebook LogOut Finished. ###\n###########################");
		if(fackbookLogoutFinishedHandler != null)
		{
			fackbookLogoutFinishedHandler();
		}
	}

	/// <summary>
	/// Expects an object with id, name and picture.data holding is_silhouette and url. A missing
	/// key throws from the dictionary indexer, and a value of the wrong type throws from the cast.
	/// </summary>
	private void setUserData(string msg){
		Debug.Log("FacebookManager.setUserData() msg - " + msg);
		var dict = Json.Deserialize(msg) as Dictionary<string, object>;

		var pic = dict["picture"] as Dictionary<string, object>;
		var data = pic["data"] as Dictionary<string, object>;

		facebookUserData.id = (string)dict["id"];
		facebookUserData.name = (string)dict["name"];
		facebookUserData.is_silhouette = (bool)data["is_silhouette"];
		facebookUserData.url = (string)data["url"];
	}

	private void setFriendsData(string msg){
		Debug.Log("FacebookManager.setFriendsData() msg - " + msg);
		var dict = Json.Deserialize(msg) as Dictionary<string, object>;
		var dataIList = dict["data"] as IList;

		// The list is rebuilt from scratch, so friends missing from the new reply drop out; the
		// serialized list must already exist.
		facebookFriends.data.Clear();
		foreach(Dictionary<string, object> d in dataIList){
			var pic = d["picture"] as Dictionary<string, object>;
			var data = pic["data"] as Dictionary<string, object>;

			FacebookFriendData addData = new FacebookFriendData();
			addData.id = (string)d["id"];
			addData.name = (string)d["name"];
			addData.is_silhouette = (bool)data["is_silhouette"];
			addData.url = (string)data["url"];

			facebookFriends.data.Add(addData);
		}
	}

	//==============================================================================

	/// <summary>
	/// AOS & IOS에 따른 초기화
	/// 컴퓨터에서 실행 시 TestData를 통해서 Data를 대입시킴.
	/// </summary>
	void Initialize()
	{ 
		Debug.Log("FacebookManager.Initialize()");
		if(GlobalVar.isAndroidOrIPhonePlatform)
		{
			NativeCall_FaceBook.Instance.initialization();
		}
		else
		{
			setUserData(testUser);
			setFriendsData(testFriends);
			FacebookDataLoadFinish();
		}
	}

	//==============================================================================
	/// <summary>
	/// Login
	/// </summary>
	public void LogInOut(){
		Debug.Log("FacebookManager.LogInOut()");
		IndicatorInfinite.inst.View(null, true);
		if(GlobalVar.isAndroidOrIPhonePlatform)
		{
			if(!getLoginState)
			{
				NativeCall_FaceBook.Instance.login();
			}
			else if (getLoginState)
			{
				NativeCall_FaceBook.Instance.logOut();
			}
		}
		else
		{
			// Off device there is no native round trip, so the flag flips at once and the
			// indicator shown above is hidden right away.
			isLogin_PC_Only = !isLogin_PC_Only;

			IndicatorInfinite.inst.Hide();
		}
	}

	/// <summary>
	/// The reply is only logged; reaching this method starts the user-info request.
	/// </summary>
	public void LoginAck(string msg){
		Debug.Log("FacebookManager.LoginAck() msg = " + msg);
		getUserInfo();
	}

	public void LogOutAck(string msg){
		FacebookLogOutFinish();
	}
	//==============================================================================

	//Request User Info. from Facebook.
	private void getUserInfo(){
		Debug.Log("FacebookManager.getUserInfo()");

		NativeCall_FaceBook.Instance.getUserInfo();
	}
	public void getUserInfoAck(string msg){
		Debug.Log("FacebookManager.getUserInfoAck() msg - " + msg);

		setUserData(msg);

		// Friends are requested only after the user data is stored, so the finish handler sees
		// both.
		getFriendInfo();
	}
	//==============================================================================

	//Request FriendInfo.
	public void getFriendInfo(){
		Debug.Log("FacebookManager.getFriendInfo()");
		NativeCall_FaceBook.Instance.getFriendsInfo();
	}
	public void getFriendInfoAck(string msg){
		Debug.Log("FacebookManager.getFriendInfoAck() msg - " + msg);
		setFriendsData(msg);

		FacebookDataLoadFinish();
	}
	//=========================

	//Request ScreenShotPost.
	public void ScreenShotPost(string path)
	{
		string testMessage = TextManager.GetText("txtBoastGold_FacebookPostingMessage");

		NativeCall_FaceBook.Instance.screenshotPostURL(path, testMessage);
	}
	public void ScreenShotPostAck(string msg)
	{
		Debug.LogWarning("ScreenShotPostAck::");

		// Only the exact string "true" counts as success; any other reply reports failure.
		if(msg.Equals("true"))
		{
			Debug.LogWarning("Success");
			ReceivedData.inst.staticBoodHandler(true);
		}
		else
		{
			Debug.LogWarning("Fail: " + msg);
			ReceivedData.inst.staticBoodHandler(false);
		}
	}
	//=========================

	public void Invitation()
	{
		NativeCall_FaceBook.Instance.invitation();
	}
	public void InvitationAck(string msg)
	{
		
	}
	#endregion
}
