using System.Collections.Generic;
using UnityEngine;
using BRIVONOR;

public class GachaScrollController : tk2dUIBaseDemoController, TouchAndDrag.TouchAndDragInterface
{
	/// <summary>
	/// 컨탠츠 루트의 자식으로서 활성화 시킴.
	/// </summary>
	public tk2dUILayout prefabItem;
	/// <summary>
	/// 실사용하는 가챠 스펙을 관리하는 가챠매니저.
	/// </summary>
	public Gacha gacha;
	/// <summary>
	/// 스크롤리스트에서 관리하는 가챠기는 템플레이트만 보여주는 용도로만 사용.
	/// </summary>
	public GachaMachine gachaMachine; 
	/// <summary>
	/// 어드레스에 맞게 템플릿 프리팹을 관리함.
	/// </summary>
	public List<GachaMachineTemplate> templates;
	/// <summary>
	/// 스크롤 가능?
	/// </summary>
	public tk2dUIScrollableArea scrollableArea;
	public Transform trsContainer;
	/// <summary>
	/// 템플릿의 간격.
	/// </summary>
	public float space = 1f;
	/// <summary>
	/// 개수에 따른 파라미터 정의.
	/// </summary>
	public int _minimumAddress;
	public int _maximumAddress;
	public float _minimumX;
	public float _maximumX;	

	private GachaMachineTemplate prevTemplate;
	public float prevContainerX;
	public int curAddress;
	private Transform curTrs;
	public BoxCollider boxTouchArea;
	private TouchAndDrag touchAndDrag = new TouchAndDrag();
	private bool _isPause = true;
	private float itemStep = 1f;

	/// <summary>
	/// 동적으로 스프라이트를 적용한다.
	/// </summary>
	/// <param name="contentRoot">Content root.</param>
	/// <param name="__themeAddress">Theme address.</param>
	private void CustomizeListObject(Transform contentRoot, int __themeAddress)
	{
		GachaMachineTemplate template = contentRoot.GetComponent<GachaMachineTemplate>();
		template.DoZoomOut();
		template.SetDynamicSprite(__themeAddress);
		templates.Add(template);
	}

	public void Init()
	{
		// The prefab is switched on only while it is being cloned, so the copies start active. It
		// is switched off again once the list is built.
		DoSetActive(prefabItem.transform, true);

		curAddress = DataManager.inst.themeAddress;
		trsContainer = scrollableArea.contentContainer.transform;
		float position = 0;

		float max_x;

		// The width of one item comes from the layout bounds. Each item is placed at that width
		// times space, so with width 2 and space 1 the items sit at x = 0, 2, 4 and so on.
		max_x = prefabItem.GetMaxBounds().x - prefabItem.GetMinBounds().x;
		itemStep = max_x * space;

		int maxCount = ReceivedData.inst.gameConfig.theme_data.Count;

		for (int i = 0; i < maxCount; i++) 
		{
			tk2dUILayout item = Instantiate(prefabItem) as tk2dUILayout;
			item.transform.parent = scrollableArea.contentContainer.transform;
			item.transform.localPosition = new Vector3(position, 1.036f, 0);
			
			// The loop index doubles as the theme address, so templates[i] matches address i. This
			// only holds while templates starts empty.
			CustomizeListObject(item.transform, i);
			position += itemStep;
		}

		scrollableArea.ContentLength = position;

		DoSetActive(prefabItem.transform, false);

		// The container is offset by address times the item step (item width times space). The
		// centring and snapping below use the same step.
		trsContainer.localPosition =  
			new Vector3(-curAddress * itemStep, trsContainer.localPosition.y, trsContainer.localPosition.z);
		
		prevTemplate = templates[curAddress];
		prevContainerX = curAddress * itemStep;

		_minimumAddress = 0;
		// This is an exclusive upper bound. Valid addresses run from 0 to maxCount - 1.
		_maximumAddress = maxCount;
		_minimumX = 0;  
		_maximumX =  _maximumAddress * itemStep;

		curTrs = trsContainer;

		prevTemplate = templates[curAddress];
		prevTemplate.DoZoomIn();
		gachaMachine.SetDynamicSprite(curAddress);

		// When the gacha is cancelled, drag input resumes.
		gachaMachine.cancelHandler = this.PauseToResume;

		touchAndDrag.Init(this, boxTouchArea);
		// Drags shorter than 30 units are presumably treated as taps by TouchAndDrag.
		touchAndDrag.SetLimitMoveValue(30);
		touchAndDrag.thePause = false;

		_isPause = false;
	}

	/// <summary>
	/// Locks the scroll.
	/// </summary>
	/// <param name="__isLock">If set to <c>true</c> lock.</param>
	public void OnScrollLock(bool __isLock)
	{
		scrollableArea.isTouchLock = __isLock;
	}

	private void TouchAndDragTick()
	{
		if(GlobalVar.enableToTouchGacha)
		{
			touchAndDrag.Tick();
		}
	}

	/// <summary>
	/// 스크롤의 중심위치에 있는 가챠 머신을 활성화 시키고, 다른 머신들은 식별하기 어렵게 한다.
	/// </summary>
	void Update()
	{
		// Nothing runs before Init finishes, or while a draw animation plays, so the centred
		// machine cannot change mid-draw.
		if(_isPause)
		{
			return;
		}

		if(gachaMachine.isGachaPlaying)
		{
			return;
		}

		TouchAndDragTick();

		float x;
		Vector3 v = curTrs.localPosition;
		x = -v.x;

		// The scroll offset is clamped to the content range before it is compared with the snap
		// thresholds.
		if( x < _minimumX ) 
		{
			x = _minimumX;
		}	
		else if( x > _maximumX ) 
		{
			x = _maximumX;
		}

		//우측으로 움직인 경우
		if(curAddress < _maximumAddress - 1)
		{
			// The selection moves one item right once the drag passes within 0.38 of the next
			// slot. With a step of 1 and the previous slot at 2, that happens at x >= 2.62. Only one
			// step is taken per frame.
			if(prevContainerX + itemStep - 0.38f <= x)
			{
				prevContainerX += itemStep;

				prevTemplate.DoZoomOut();
				prevTemplate = templates[++curAddress];
				prevTemplate.DoZoomIn();
				x = prevTemplate.transform.localPosition.x;
				goto ACTIVE_ITEM;
			}
		}

		//좌측으로 움직인 경우
		if(curAddress > _minimumAddress)
		{
			// The leftward mirror of the check above. The address never drops below the minimum.
			if(prevContainerX - itemStep + 0.38f >= x)
			{
				prevContainerX -= itemStep;
				
				prevTemplate.DoZoomOut();
				prevTemplate = templates[--curAddress];
				prevTemplate.DoZoomIn();
				x = prevTemplate.transform.localPosition.x;
				goto ACTIVE_ITEM;
			}
		}

		// If no item changed, the shared machine's sprites are left alone.
		return;

		//변한 컨테이너 밸류에 맞게 이미지 활성화
		ACTIVE_ITEM:
		gachaMachine.SetDynamicSprite(curAddress);
	}

	public void OnMouseDown()
	{

	}

	public void OnMouseUp()
	{
		
	}

	public void OnMouseTouch()
	{
		// A tap stops any inertial scroll, so the machine under the tap stays centred.
		scrollableArea.StopSwipeScroll();

		if(ReceivedData.inst.isTutorialMode)
		{
			return;
		}

		if(!gachaMachine.isShowGachaPopup)
		{
			gachaMachine.ShowGachaPopup();
		}

		// Drag stays paused until the gacha calls back on either success or cancel.
		touchAndDrag.thePause = true;
		gacha.OnPlayGacha(this.PauseToResume, this.PauseToResume);
	}

	public void OnMouseMove()
	{
		
	}

	private void PauseToResume()
	{
		touchAndDrag.thePause = false;
	}
}
