/*
 * Shows one notice image downloaded from a URL and opens a redirect link when the image is tapped.
 * Init stores the notice index and URLs and starts the download. The image becomes a sprite placed
 * at the NoticeSprite position, and its scale comes from ImageResizing. When the object is
 * disabled, the skip handler runs once and is cleared, and if the check box is on, the index is
 * written to GameInfo and saved.
 */
using UnityEngine;
using System.Collections;

public class Notice : MonoBehaviour
{
	string _strImageURL = string.Empty;
	string _strRedirectURL = string.Empty;
	
	public tk2dSprite checkSprite;
	
	int _IDX;
	
	public delegate void DelegateSkipHandler();
	public DelegateSkipHandler _delegateSkipHandler;
	
	bool _isCheckedNotice;
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
		if (_delegateSkipHandler != null) {
			_delegateSkipHandler();
			_delegateSkipHandler = null;
		}
		if (_isCheckedNotice)
		{
			GameInfo.Instance.SetInfo(_IDX.ToString());
			GameInfo.Save();
		}
	}
	
	public void Init(int IDX, string imageURL, string redirectURL, DelegateSkipHandler handler = null)
	{
		// A null handler leaves any previously set handler in place.
		if (handler != null) {
			_delegateSkipHandler = handler;
		}
		
		_IDX = IDX;
		_strImageURL = imageURL;
		_strRedirectURL = redirectURL;
		
		StartCoroutine(Download(_strImageURL));
	}
	IEnumerator Download(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		// On a download error no picture is created; the notice stays up without it and only the
		// log records the error.
		if (! string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("www.error = " + www.error);
			yield break;
		}
		
		tk2dSpriteCollectionSize sz = tk2dSpriteCollectionSize.ForTk2dCamera();
		GameObject go = tk2dSprite.CreateFromTexture(www.texture,
													sz,
													new Rect(0, 0, www.texture.width, www.texture.height),
													new Vector2(www.texture.width / 2, www.texture.height / 2));

		go.transform.parent = transform;
		go.gameObject.name = "PictureSprite";
		go.layer = 16;

		tk2dSprite sp = go.GetComponent<tk2dSprite>();
		
		Vector3 newPos = this.transform.Find("NoticeSprite").GetComponent<tk2dSlicedSprite>().transform.localPosition;
		newPos.z = -2f;
		go.transform.localPosition = newPos;

        ImageResizing.inst.Init(540.0f, 950.0f);
        go.transform.localScale = ImageResizing.inst.CalculateSize(sp.GetBounds().size.x, sp.GetBounds().size.y);

		go.GetComponent<tk2dSprite>().Collection.gameObject.transform.parent = go.transform;
	}
	
	void OnClickSkipButton()
	{
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.NOTICE);
	}
	
	void OnClickCheckBox()
	{
		// Each click flips the flag, so an even number of clicks leaves the notice unrecorded when
		// the object is disabled.
		_isCheckedNotice = !_isCheckedNotice;
		checkSprite.gameObject.SetActive(_isCheckedNotice);
	}
	
	void OnClickPictureSprite()
	{
		Application.OpenURL(_strRedirectURL);
	}
}
