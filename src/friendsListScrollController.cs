/*
 * Builds a vertical tk2d scroll list of rows cloned from a prefab layout and reports them through
 * FriendsScrollDelegate. Create stores the count and delegate, then CreateScroll destroys any
 * earlier rows, instantiates up to __MAX_LIST_COUNT clones spaced downward, stamps each row's
 * buttons with its index, sets the scroll content length and calls FinishCreateList. The caller
 * receives the new rows through that callback, since the ref parameter is only read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class FriendsListScrollController : tk2dUIBaseDemoController
{
	public tk2dUILayout prefabItem;
	
	public tk2dUIScrollableArea scrollableArea;
	
	private List< Transform > items;
	
	public tk2dSprite selectAllCheckBoxSprite;

	public FriendsScrollDelegate friendsScrollDelegate;

	int _listCount;
	int _totalMemberCount; 
	
	/// <summary>
	/// Upper bound on rows created, whatever count the caller passes.
	/// </summary>
	public int __MAX_LIST_COUNT;

	/// <summary>
	/// Subtracted from the computed content length; see the worked example at the content length
	/// line.
	/// </summary>
	public float __addedContentLength;

	/// <summary>
	/// Names of button children under "Item" in each row that receive the row index.
	/// </summary>
	public List< string > btnNames;
	
	public List< Transform > getItems()
	{
		return items;
	}

	#region Delegate Function
	void OnEnable ()
	{	
		
	}

	void OnDisable()
	{
		
	}
	#endregion
	
	public void Create( ref List< Transform > trs, FriendsScrollDelegate del, int listCount )
	{
		_listCount = listCount;
		
		items = trs;
		friendsScrollDelegate = del;
		
		InitData();
		CreateScroll();
	}

	public void DestroyOfAll()
	{
		if( items != null )
		{
			for (int i = 0; i < items.Count; i++)
			{
				GameObject.Destroy( items[i].gameObject );
			}

			items.Clear();
			items = null;
		}
	}
	
	void InitData()
	{
		_totalMemberCount = _listCount;
	}
	
	void CreateScroll()
	{
		// The template is hidden so only its clones appear.
		DoSetActive (prefabItem.transform, false);
		
		// items is the caller's list object here, so destroying and clearing it also empties the
		// caller's list.
		if( items != null )
		{
			for (int i = 0; i < items.Count; i++)
			{
				Destroy( items[i].gameObject );
			}
			
			items.Clear();
			items = null;
		}
		
		items = new List<Transform>();
		
		if( _totalMemberCount > __MAX_LIST_COUNT)
		{
			_totalMemberCount = __MAX_LIST_COUNT;
		}
		
		float cur = 0;
		// Row spacing is the prefab's height times 1.2; a height of 100 gives rows at y 0, -120,
		// -240.
		float delta = prefabItem.GetMaxBounds().y - prefabItem.GetMinBounds().y;
		
		delta *= 1.2f;
		
		
		for (int i = 0; i < _totalMemberCount; i++)
		{
			tk2dUILayout obj = Instantiate(prefabItem) as tk2dUILayout;
			obj.transform.parent = scrollableArea.contentContainer.transform;
			obj.transform.localPosition = new Vector3 (0, cur, 0);
			DoSetActive (obj.transform, true);
			CustomizeListObject(obj.transform, i);
			
			items.Add(obj.transform);
			
			cur -= delta;
		}
		
		// After n rows cur is -n*delta, so 3 rows at 120 with __addedContentLength 20 give 360 -
		// 20 = 340.
		scrollableArea.ContentLength = - (cur + __addedContentLength);

		if(friendsScrollDelegate != null)
		{
			friendsScrollDelegate.FinishCreateList(items);
		}
	}
	
	void CustomizeListObject(Transform contentRoot, int itemId)
	{	
		for(int i = 0 ; i < btnNames.Count ; i++)
		{
			// Every named button in the row gets the row index as its messageIndex.
			contentRoot.Find("Item/" + btnNames[i]).GetComponent<tk2dButton>().messageIndex = itemId;
		}
	}
	
	/// <summary>
	/// Sets the row's nickname, downloads the image at __url, and on success places a sprite over
	/// the placeholder one unit lower on z on the "Popup" layer; a download error leaves the row
	/// without an image.
	/// </summary>
	IEnumerator coProfileLoad(Transform contentRoot, string __name, string __url)
	{
		string url = __url;
		Transform targetPos = contentRoot.Find("Item");
		Transform trsNickName = targetPos.Find("NicknameText");
		Transform trsImgProfile = targetPos.Find("PictureBG/ProfileSprite");
	
		trsNickName.GetComponent<Text>().text = GlobalVar.WordLengthCalculator(__name, 12);
		
		WWW www = new WWW( url );
		
		yield return www;
		
		if( !string.IsNullOrEmpty( www.error ) )
		{
			
		}
		else
		{
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
			Texture2D tex = www.texture;
			GameObject obj = tk2dSprite.CreateFromTexture(tex, sz2,
			                                              new Rect(0,0, tex.width, tex.height),
			                                              new Vector2( tex.width / 2 , tex.height / 2));
			
			obj.transform.parent = targetPos.parent;
			obj.gameObject.name = "UserPicture";
			obj.transform.localScale = new Vector3(1 , 1 , 1 );
			obj.transform.position = new Vector3(trsImgProfile.position.x, trsImgProfile.position.y, trsImgProfile.position.z - 1);
			obj.layer = LayerMask.NameToLayer("Popup");
			// The sprite collection object is parented under the new sprite, so destroying the row
			// destroys both.
			obj.GetComponent<tk2dSprite>().Collection.gameObject.transform.parent = obj.transform;
		}
	}
}
