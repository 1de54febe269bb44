/*
 * Shows a popup with the user's nickname, the max reward and total gold from ReceivedData, and
 * localized texts, then copies that text into two mirror views. When Facebook login is active, it
 * downloads the profile image and places three sprites: one on the Popup layer and two mirrors on
 * GameUI. If the download fails, it uses a texture loaded from a fixed path instead. OnPost
 * registers PostResult on ReceivedData.inst.staticBoodHandler before asking BoastInFacebook to
 * post, and OnBack and OnDisable clear that shared handler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PostGold : MonoBehaviour
{
	/// <summary>
	/// The primary view that InitPage fills; mirrorView and mirrorView_Under are copied from it
	/// rather than filled directly.
	/// </summary>
	public PostGoldView view;
	public PostGoldView mirrorView;
	public PostGoldView mirrorView_Under;

	public Text txtPostGoldBody;

	public tk2dSprite spriteProfile;

	public GameObject go_Post;
	public BoastInFacebook boastInFacebook;


	[System.Serializable]
	public class PostGoldView
	{
		public Text txt_userFacebookId;
		public Text txt_currentGold;
		public Text txt_totalGold;
		public Text txtPostGold_Title;
		public Text txtPostGold_Guide_Customer;
		public Text txtPostGold_GetCurrentGold;
		public Text txtPostGold_GetTotalGold;

		/// <summary>
		/// Copies only the text strings from body into this view's own Text components, so both
		/// views need every field assigned.
		/// </summary>
		public void SetData (PostGoldView body)
		{
			txt_userFacebookId.text = body.txt_userFacebookId.text;
			txt_currentGold.text = body.txt_currentGold.text;
			txt_totalGold.text = body.txt_totalGold.text;
			txtPostGold_Title.text = body.txtPostGold_Title.text;
			txtPostGold_Guide_Customer.text = body.txtPostGold_Guide_Customer.text;
			txtPostGold_GetCurrentGold.text = body.txtPostGold_GetCurrentGold.text;
			txtPostGold_GetTotalGold.text = body.txtPostGold_GetTotalGold.text;
		}
	}

	void OnDisable ()
	{
		if (ReceivedData.inst)
		{
			if (ReceivedData.inst.staticBoodHandler != null)
			{
				ReceivedData.inst.staticBoodHandler = null;
			}
		}
	}

	public void Start ()
	{
		InitPage ();
	}

	/// <summary>
	/// Gold amounts are comma-formatted and prefixed with "$ "; finishHandler runs once the texts
	/// are set, while the profile download has only been started.
	/// </summary>
	public void InitPage (ReceivedData.StaticVoidHandler finishHandler = null)
	{
		//name
		view.txt_userFacebookId.text = StoveManager.inst.getNickName ();

		//panel
		view.txt_currentGold.text	= "$ " + RetroUtil.inst.numberTransform.GetCommaNumber__ToString (ReceivedData.inst.myData.max_reward_value);
		view.txt_totalGold.text		= "$ " + RetroUtil.inst.numberTransform.GetCommaNumber__ToString (ReceivedData.inst.myData.total_gold);

		view.txtPostGold_Title.text 			= TextManager.GetText ("txtPostGold_Title");
		view.txtPostGold_Guide_Customer.text	= TextManager.GetText ("txtPostGold_Guide_Customer");
		view.txtPostGold_GetCurrentGold.text	= TextManager.GetText ("txtPostGold_GetCurrentGold");
		view.txtPostGold_GetTotalGold.text		= TextManager.GetText ("txtPostGold_GetTotalGold");

		txtPostGoldBody.text = TextManager.GetText ("txtPostGoldBody");
		
		// Must come after the view fields above are assigned, because the mirrors copy whatever
		// text the primary view holds at this point.
		mirrorView.SetData (view);
		mirrorView_Under.SetData (view);
		//user profile
		SetUserProfile ();

		if (finishHandler != null)
		{
			finishHandler ();
			finishHandler = null;
		}
		
	}

	private void SetUserProfile ()
	{
		if (FacebookManager.inst.getLoginState)
		{
			StartCoroutine (ProfileDownload ());
		}
	}

	/// <summary>
	/// Runs as a coroutine, so the sprites it creates appear at least a frame after InitPage
	/// returns.
	/// </summary>
	IEnumerator ProfileDownload ()
	{
		string url = StoveManager.inst.getUserStatus.login_info.profile_img_url;
		WWW www = new WWW (url);
		yield return www;
		
		// On a download error, the texture at the fixed path is loaded three times, and each
		// sprite is parented to this object.
		if (!string.IsNullOrEmpty (www.error))
		{
			string strFullPath = PBX_Text.GetDocumentsFilePath ("Assets/21.Leaderboard/Textures/profile_pic");
			spriteProfile = ThumbnailMgr.GetThumbnail (strFullPath);
			spriteProfile.transform.parent = transform;
			spriteProfile.gameObject.name = "NonePicture";
			spriteProfile.transform.localPosition = new Vector3 (-218.5f , 160f, -10f);
			spriteProfile.gameObject.layer = LayerMask.NameToLayer ("Popup");
			
			var spriteProfile_Upper = ThumbnailMgr.GetThumbnail (strFullPath);
			spriteProfile_Upper.transform.parent = transform;
			spriteProfile_Upper.gameObject.name = "NonePicture_Mirror_Upper";
			spriteProfile_Upper.transform.localPosition = new Vector3 (-257.5f , 458f, 39);
			spriteProfile_Upper.gameObject.layer = LayerMask.NameToLayer ("GameUI");
			
			var spriteProfile_Under = ThumbnailMgr.GetThumbnail (strFullPath);
			spriteProfile_Under.transform.parent = transform;
			spriteProfile_Under.gameObject.name = "NonePicture_Mirror_Under";
			spriteProfile_Under.transform.localPosition = new Vector3 (-257.5f , -458f, 39);
			spriteProfile_Under.gameObject.layer = LayerMask.NameToLayer ("GameUI");
		}
		else
		{
			// The pivot uses integer halves of the texture size, so a 101 by 80 image is pivoted
			// at (50, 40); the three sprites are scaled by 1.74 and use the same positions and
			// layers as the fallback sprites.
			tk2dSpriteCollectionSize sz = tk2dSpriteCollectionSize.ForTk2dCamera ();
			Texture2D tex = www.texture;
			GameObject thumbnail = tk2dSprite.CreateFromTexture (tex , sz , new Rect (0 , 0 , tex.width , tex.height) , new Vector2 (tex.width / 2 , tex.height / 2));
			thumbnail.transform.parent = transform;
			thumbnail.gameObject.name = "UserPicture";
			thumbnail.transform.localScale = new Vector3 (1.74f, 1.74f, 1);
			thumbnail.transform.localPosition = new Vector3 (-218.5f, 160f, -10f);
			thumbnail.layer = LayerMask.NameToLayer ("Popup");
			// The sprite collection objects for all three sprites, including both mirrors, are
			// moved under the main thumbnail.
			thumbnail.GetComponent<tk2dSprite> ().Collection.gameObject.transform.parent = thumbnail.transform;

			GameObject upperThubnail = tk2dSprite.CreateFromTexture (tex , sz , new Rect (0 , 0 , tex.width , tex.height) , new Vector2 (tex.width / 2 , tex.height / 2));
			upperThubnail.transform.parent = transform;
			upperThubnail.gameObject.name = "UserPicture_Mirror";
			upperThubnail.transform.localScale = new Vector3 (1.74f, 1.74f, 1);
			upperThubnail.transform.localPosition = new Vector3 (-257.5f, 458f, 39f);
			upperThubnail.layer = LayerMask.NameToLayer ("GameUI");
			upperThubnail.GetComponent<tk2dSprite> ().Collection.gameObject.transform.parent = thumbnail.transform;

			GameObject underThubnail = tk2dSprite.CreateFromTexture (tex , sz , new Rect (0 , 0 , tex.width , tex.height) , new Vector2 (tex.width / 2 , tex.height / 2));
			underThubnail.transform.parent = transform;
			underThubnail.gameObject.name = "UserPicture_Mirror";
			underThubnail.transform.localScale = new Vector3 (1.74f, 1.74f, 1);
			underThubnail.transform.localPosition = new Vector3 (-257.5f, -458f, 39f);
			underThubnail.layer = LayerMask.NameToLayer ("GameUI");
			underThubnail.GetComponent<tk2dSprite> ().Collection.gameObject.transform.parent = thumbnail.transform;

			Debug.Log ("Done");
		}
	}
	
	/// <summary>
	/// Shows the indicator and registers PostResult as the shared callback before the post starts,
	/// so the outcome is routed back to this popup.
	/// </summary>
	public void OnPost ()
	{
		Indicator.inst.View (null, true);
		Debug.Log ("set handler");
		ReceivedData.inst.staticBoodHandler = PostResult;
		boastInFacebook.OnPost ();
	}

	/// <summary>
	/// Hides the indicator; on success it closes the popup, and on failure it shows an alert whose
	/// confirm button also calls OnBack.
	/// </summary>
	void PostResult (bool isSuccess)
	{
		Indicator.inst.Hide ();

		if (isSuccess)
		{
			Debug.Log ("Success");
			OnBack ();
		}
		else
		{
			Debug.Log ("Fail");
			var go = MainSystemManager.LoadPrefab (MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
			go.GetComponent<AlertPopup>().Init (string.Empty , TextManager.GetText ("txtScreenShotPostFailed") , TextManager.GetText ("txtCommonYes") , OnBack);
		}
	}

	public void OnBack ()
	{
		ReceivedData.inst.staticBoodHandler = null;
		MainSystemManager.RemovePrefab (MainSystemManager.PREFAB_INDEX.PostGold);
	}
	
	void OnClickFacebookLogin ()
	{
		FacebookManager.inst.LogInOut ();
	}
	
	
	/// <summary>
	/// Removes the PostGold prefab and then loads a new instance of it.
	/// </summary>
	void ReOpenPostGold ()
	{
		MainSystemManager.RemovePrefab (MainSystemManager.PREFAB_INDEX.PostGold);
		MainSystemManager.LoadPrefab (MainSystemManager.PREFAB_INDEX.PostGold);
	}
}
