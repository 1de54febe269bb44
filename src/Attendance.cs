/*
 * Builds the attendance board. Start clones the hidden item template once per reward slot, lays
 * the clones out in a grid and fills each one through BoxItemTemplate. A tap is forwarded to
 * RouletteAnimation to start the spin.
 */
using UnityEngine;

public class Attendance : MonoBehaviour
{
	public RouletteAnimation rouletteAnimation;

	public tk2dUILayout prefabItem;	
	public GameObject boxContainer;
	tk2dUILayout[] boxItemsArray;
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
		// Closing the popup hands control back to the event manager's popup chain when the event
		// manager opened this one.
		if (EventManager.inst.isOpenedByEventManager) {
			EventManager.inst.CallNextPopup();
		}
	}
	
	void Start ()
	{
		// The template itself stays hidden, so only the clones show.
		prefabItem.transform.gameObject.SetActive(false);

		// Slot i holds the clone that is filled with roulette entry i+1.
		boxItemsArray = new tk2dUILayout[GlobalVar.attendanceRewardTotal];
		
		float curPosX = 0f;
		float curPosY = 0f;

		float itemWidth = 151f;

		float itemHeight = -151f;

		for(int i=0; i<GlobalVar.attendanceRewardTotal; ++i)
		{			
			tk2dUILayout layoutItem = Instantiate(prefabItem) as tk2dUILayout;
			boxItemsArray[i] = layoutItem;
			layoutItem.transform.SetParent(boxContainer.transform,false);	
			layoutItem.transform.gameObject.SetActive(true);
			// Slots 0 to 3 form the top row at x 0, 151, 302 and 453. Slot 4 resets x to 0 on the
			// second row at y -151, and later slots continue right from there.
			if(i<4)
				layoutItem.transform.localPosition = new Vector3(curPosX,0f,0f);
			else if(i==4)
			{
					curPosX = 0f;
					layoutItem.transform.localPosition = new Vector3(curPosX,itemHeight,0f);
			}
			else if(i>4)
			{
				layoutItem.transform.localPosition = new Vector3(curPosX,itemHeight,0f);
			}
			
			curPosX = curPosX + itemWidth;

			boxItemsArray[i].GetComponent<BoxItemTemplate>().InitBoxItem((i+1));
						
		}
	}
	
	void OnClickPush ()
	{
		NativeCall_TapJoy.Instance.trackEventAttendance();
		rouletteAnimation.OnClickButton();
	}
	
	void Update ()
	{
	}
}
