/*
 * Shows visitors in a horizontal scroll list and snaps it so one visitor sits in the centre. Start
 * builds one cloned item per visitor entry. Update watches the content container's x position
 * after a drag and eases it to a whole number, and UpdateItems then shows the item at that
 * position in the centre view. Because UpdateItems reads the negated integer x as the item index,
 * each item is taken to be one unit along. Flags set on press and release, and by ContainerMove,
 * carry a snap across frames.
 */
using UnityEngine;

public class VisitorScrollController : tk2dUIBaseDemoController
{
    public tk2dUILayout prefabItem;
    public tk2dUIScrollableArea scrollableArea;

	public tk2dButton visitorLevelUpButton;		//손님 레벨업 버튼 
    
	private int visitorItemNum;
    private tk2dUILayout[] visitorItemArray;

    public bool _useAutoScrolling = true;

	public GameObject centerObject;
	public tk2dSprite buttonDisableSprite;
	public tk2dSprite centerSprite;

    /// <summary>
    /// Copies the visitor's image and name into the cloned item at the same index. An empty name
    /// shows a fixed fallback.
    /// </summary>
    void CustomizeListObject(Transform contentRoot, int index)
    {
		string str = ReceivedData.inst.gameConfig.visitor_data[index].image_asset;
		visitorItemArray[index].GetComponent<VisitorItemTemplate>().visitorSprite.SetSprite(AssetLoadManager.inst.loaderVisitor.collectionData_Visitors, str);
		string name = ReceivedData.inst.gameConfig.visitor_data[index].name;
		if(string.IsNullOrEmpty(name))
			name = "visitor name";
				
		visitorItemArray[index].GetComponent<VisitorItemTemplate>().nameText.text = name;
    }

    void Start()
    {
        DoSetActive(prefabItem.transform, false);

		visitorItemNum = ReceivedData.inst.gameConfig.visitor_data.Count;
		visitorItemArray = new tk2dUILayout[visitorItemNum];
		
		float curPosX = 0f;
        // Items are spaced by the template's own bound width, so ContentLength ends up as that
        // width times the visitor count.
        float itemWidth = prefabItem.GetMaxBounds().x - prefabItem.GetMinBounds().x;   
        
		for(int i = 0; i < visitorItemNum; i++)
		{
			tk2dUILayout layoutItem = Instantiate(prefabItem) as tk2dUILayout;
			visitorItemArray[i] = layoutItem;
			layoutItem.transform.parent = scrollableArea.contentContainer.transform;
			layoutItem.transform.localPosition = new Vector3(curPosX + 1f, 0f, 0f);
			DoSetActive(layoutItem.transform, true);
			
        	// Magic call which customizes the list object as you need
        	CustomizeListObject(layoutItem.transform, i);
			
			curPosX = curPosX + itemWidth;
		}
        
		
        scrollableArea.ContentLength = curPosX;
		// Only x is reset, so the list opens on visitor 0.
		scrollableArea.contentContainer.transform.localPosition = new Vector3(0f, scrollableArea.contentContainer.transform.localPosition.y, scrollableArea.contentContainer.transform.localPosition.z);
    }

	/// <summary>
	/// A per-frame movement below this many units counts as the swipe having nearly stopped.
	/// </summary>
	private float StartAutoScrollTime = 0.01f;
    /// <summary>
    /// -10 differs from the container's reset x of 0, so the first check after Start does not
    /// return early.
    /// </summary>
    private float prevContainerLocalPosX = -10;
	float clickedContainerLocalPosX;
	float HandsUpContainerLocalPosX;
    Vector3 vec3 = Vector3.zero;
	
	/// <summary>
	/// isHandsUp marks the release frame, isSuccess a finished snap, isAutoPositioning a snap still
	/// in progress, and isRightPositioning that snap's direction toward lower x.
	/// </summary>
	bool isHandsUp = false;
	bool isSuccess = true;
	bool isRightPositioning = false;
	bool isAutoPositioning = false;
	
    void Update()
    {
		if (!_useAutoScrolling)  
		{
			return;
		}
        
		// A new press cancels any snap in progress and records where the drag began.
		if (Input.GetMouseButtonDown(0))
		{
			isHandsUp = false;
			isSuccess = false;
			clickedContainerLocalPosX = scrollableArea.contentContainer.transform.localPosition.x;
			isAutoPositioning = false;
			return;
		}
		
		if (Input.GetMouseButton(0))
		{
			return;
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			HandsUpContainerLocalPosX = scrollableArea.contentContainer.transform.localPosition.x;
			isHandsUp = true;
		}
        
		// When the container has not moved since the last frame there is nothing to do, and the
		// items are left as they are.
		if (prevContainerLocalPosX == scrollableArea.contentContainer.transform.localPosition.x)		
		{
			return;
		}
		
		float delTama = Mathf.Abs(scrollableArea.contentContainer.transform.localPosition.x - prevContainerLocalPosX);
		prevContainerLocalPosX = scrollableArea.contentContainer.transform.localPosition.x;
		// A snap begins when the swipe has slowed below the threshold, or on the release frame of
		// a drag when no snap is finished or running.
		if (delTama < StartAutoScrollTime || (!isSuccess && !isAutoPositioning && isHandsUp))
		{
			if (delTama < StartAutoScrollTime)
			{
	        	scrollableArea.StopSwipeScroll();
			}
			
        	// TargetTama is the fractional part of x. Casting truncates toward zero, so for x =
        	// -2.3 it is -0.3, and a value of 0 means x is already whole.
        	float TargetTama = scrollableArea.contentContainer.transform.localPosition.x - (int)(scrollableArea.contentContainer.transform.localPosition.x);
			if (TargetTama != 0)
			{
				// After a drag toward higher x, the snap goes back to the truncated value unless
				// the fraction is below -0.8. After a drag toward lower x, the cut-off is -0.2.
				// With x = -2.3, a drag right eases to -2 and a drag left eases to -3.
				if ( HandsUpContainerLocalPosX > clickedContainerLocalPosX )
				{
					if ( TargetTama >= -0.8f )
					{
						ContainerMove(false, (int)scrollableArea.contentContainer.transform.localPosition.x, 0);
					}
					else
					{
						ContainerMove(true, (int)scrollableArea.contentContainer.transform.localPosition.x, -1);
					}
				}
				else
				{
					if ( TargetTama >= -0.2f )
					{
						ContainerMove(false, (int)scrollableArea.contentContainer.transform.localPosition.x, 0);
					}
					else
					{
						ContainerMove(true, (int)scrollableArea.contentContainer.transform.localPosition.x, -1);
					}
				}
			}
		}
		else if (isAutoPositioning)
		{
			if (isRightPositioning)
			{
				ContainerMove(true, (int)scrollableArea.contentContainer.transform.localPosition.x, -1);
			}
			else
			{
				ContainerMove(false, (int)scrollableArea.contentContainer.transform.localPosition.x, 0);
			}
		}
		else if (isSuccess)
		{
			isAutoPositioning = false;
		}
        
		isHandsUp = false;		
		
		/// update items
		UpdateItems();
    }
	
	/// <summary>
	/// Eases the container at 3 units per second toward curIndex + addPos. Once that target is
	/// reached or passed, it clamps onto it and marks the snap done. Until then, isAutoPositioning
	/// keeps Update calling back here.
	/// </summary>
	void ContainerMove(bool MovePrevPage, int curIndex, int addPos)
	{
		vec3 = scrollableArea.contentContainer.transform.localPosition;

		if (MovePrevPage)
		{
			isRightPositioning = true;
			if (vec3.x - curIndex > addPos)
			{
				vec3 = new Vector3(vec3.x - 3f * Time.deltaTime * 1f, vec3.y, vec3.z);
				isAutoPositioning = true;
			}
			else
			{
				vec3.x = curIndex + addPos;
				isAutoPositioning = false;
				isSuccess = true;
				
			}
			
			if (vec3.x - curIndex <= addPos)
			{
				vec3.x = curIndex + addPos;
				isAutoPositioning = false;
				isSuccess = true;
			}
		}
		else
		{
			isRightPositioning = false;
			if (vec3.x - curIndex < addPos)
			{
				vec3 = new Vector3(vec3.x + 3f * Time.deltaTime * 1f, vec3.y, vec3.z);
				isAutoPositioning = true;
			}
			else
			{
				vec3.x = curIndex + addPos;
				isAutoPositioning = false;
				isSuccess = true;
			}

			if (vec3.x - curIndex >= addPos)
			{
				vec3.x = curIndex + addPos;
				isAutoPositioning = false;
				isSuccess = true;
			}
		}
		
		scrollableArea.contentContainer.transform.localPosition = vec3;
		vec3 = Vector3.zero;
	}
	
	void UpdateItems()
	{
		// Id is the negated truncated x, so x = -3 gives visitor 3. Id must lie within 0 to
		// visitorItemNum-1 for the array access.
		int idx = (int)scrollableArea.contentContainer.transform.localPosition.x;
		int Id = idx * (-1);
		
		// This runs only after a finished snap. The centred visitor appears in the centre view
		// with its list item hidden, all other items are shown, and the level-up button is
		// enabled.
		if(isSuccess)
		{
			//center
			centerObject.gameObject.SetActive(true);
			
			for(int i = 0; i < ReceivedData.inst.gameConfig.visitor_data.Count; i++)
			{
				if(i == Id)
				{
					string str = ReceivedData.inst.gameConfig.visitor_data [Id].image_asset;
					centerSprite.SetSprite(AssetLoadManager.inst.loaderVisitor.collectionData_Visitors, str);
				}
			}
			
			visitorItemArray[Id].GetComponent<VisitorItemTemplate>().visitorSprite.gameObject.SetActive(false);
			visitorItemArray[Id].GetComponent<VisitorItemTemplate>().alphaBGSprite.gameObject.SetActive(false);
			
			//normal
			for(int i = 0; i < visitorItemNum; i++)
			{
				if(i != Id)
				{
					visitorItemArray[i].GetComponent<VisitorItemTemplate>().visitorSprite.gameObject.SetActive(true);
					visitorItemArray[i].GetComponent<VisitorItemTemplate>().alphaBGSprite.gameObject.SetActive(true);
				}
			}
			
			visitorLevelUpButton.gameObject.SetActive(true);
		}
	}
}
