using UnityEngine;

/*************************************************************************************
 *  프로그램명 : Landmark
 * 
 *  프로그램 설명 : 음악 테마 스크롤을 생성하고 스크롤을 터치할때 해당 음악이 플레이되도록 하기.
 **************************************************************************************/
public class MusicTabScrollController : tk2dUIBaseDemoController
{
    /// <summary>
    /// 인스턴스 화 할 프리팹.
    /// </summary>
    public tk2dUILayout prefabItem;
    
    /// <summary>
    /// 스크롤 컨테이너.
    /// </summary>
    public tk2dUIScrollableArea scrollableArea;

    /// <summary>
    /// 음악 테마가 담길 컨테이너.
    /// </summary>
    public GameObject content;

    /// <summary>
    /// 스크롤 인스턴스.
    /// </summary>
    public AutoScroll autoScroll = new AutoScroll();

    /// <summary>
    /// 테마아이템들이 담길 배열.
    /// </summary>
    private tk2dUILayout[] tabItemArray;

    /// <summary>
    /// 테마를 스크롤 할 때 나는 소리.
    /// </summary>
    public AudioClip themeScrollSoundClip_slide;

    /// <summary>
    /// 컨텐츠 컨테이너의 원본 크기.
    /// </summary>
    private Vector3 originScale =  new Vector3(1, 1, 1);

    /// <summary>
    /// 컨텐츠 컨테이너의 수정된 크기.
    /// </summary>
    private Vector3 resizedScale = new Vector3(0.6f, 0.6f, 0.6f);

    /// <summary>
    /// 컨텐츠 컨테이너의 위치.
    /// </summary>
    private Vector3 contentPos = new Vector3(1f, 0.0f, -0.05f);

    /// <summary>
    /// 탭에서 보여줄 테마의 개수.
    /// </summary>
    private int themeItemCount;

    /// <summary>
    /// 음악 스태틱 스크롤 컨트롤러.
    /// </summary>
    public MusicStaticScrollController musicScrollController;
    
    /// <summary>
    /// Lays the items out left to right, each one prefab-width apart, and makes the scroll length
    /// equal the summed widths.
    /// </summary>
    private void InitLayout()
    {
        // The array index matches the theme address, which UpdateItems uses directly as an index.
        tabItemArray = new tk2dUILayout[themeItemCount];

		// Detaching and hiding the prefab keeps the template from being shown or counted as a
		// carousel item.
		prefabItem.transform.parent = null;
		DoSetActive(prefabItem.transform, false);

		float position = 0.0f;
		// Item spacing is the prefab's layout width, so with 5 themes of width 2 the content
		// length is 10.
		float x = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;

        for (int index = 0; index < themeItemCount; index++)
        {
			tk2dUILayout layout = Instantiate(prefabItem) as tk2dUILayout;
            tabItemArray[index] = layout;
            
			layout.transform.parent = scrollableArea.contentContainer.transform;
			layout.transform.localPosition = new Vector3(position, 0, 0);

			DoSetActive(layout.transform, true);
			CustomizeListObject(layout.transform, index);

			position += x;
        }
        
        scrollableArea.ContentLength = position;
    }

	// Use this for initialization
	void Start () 
    {
        // Must be set before InitLayout, which sizes the item array from it.
        themeItemCount = ReceivedData.inst.gameConfig.theme_data.Count;

        // 테마 개수만큼 스크롤 생성.
        InitLayout();
        
        // 스크롤 초기화.
        autoScroll.Init(scrollableArea, themeScrollSoundClip_slide);
        
        // The success handler forwards the scroll direction to the music controller, and the
        // cancel handler does nothing.
        autoScroll.SetSuccessHandler(OnSuccessHandler, OnCancelHandler);

        autoScroll.UpdateAutoScroll();

        // 현재 테마 위치로 아이템들을 갱신하고 컨텐츠 위치를 맞춘다.
        UpdateItems(DataManager.inst.themeAddress);
        // Runs after UpdateItems so this position wins for the first frame.
        SetContentPosition();
    }

    /// <summary>
    /// 컨텐츠 컨테이너의 위치 지정.
    /// </summary>
    void SetContentPosition()
    {
        // When the music list bottom was clicked the content stays at 0, otherwise it shifts left
        // by one unit per theme address.
        int pos = 0;
        if (GlobalVar.isClickedMusicListBottom)
            pos = 0;
        else if (!GlobalVar.isClickedMusicListBottom)
            pos = -DataManager.inst.themeAddress;

        content.transform.localPosition = new Vector3(pos, 0, -0.05f);
    }

    /// <summary>
    /// 테마 아이템 위치.
    /// </summary>
    /// <param name="contentRoot"></param>
	private void CustomizeListObject (Transform contentRoot, int itemId)
	{
        // itemId -> 0,1,2...
        // 아이템아이디를 이용하여 저장해둔 테마인덱스 번호를 구한다.
        int themeIdx = ReceivedData.inst.gameConfig.getThemeFromAddress(itemId).theme_idx;
        // themeIdx = 1,2,3...
		// 아이템 초기화.
        tabItemArray[itemId].GetComponent<MusicTabItemTemplate>().Init(themeIdx);
	}

    /// <summary>
    /// The order matters: auto scroll settles first, then highlighting reads the resulting address,
    /// then button-driven movement is applied.
    /// </summary>
    void Update()
    {
        // 자동 스크롤 업데이트.
        autoScroll.UpdateAutoScroll();
        // 테마 위치 업데이트.
        UpdateItems(DataManager.inst.themeAddress);
        // 스크롤을 이동 시킬 때 스크롤 컨테이너도 같이 이동시키기 위함.
		UpdateContainerMove();
    }
    
	void OnClickLeft()
	{
        Debug.Log("OnClickLeft() called");
        // Ignores the click at the first theme so the address cannot drop below 0.
        if (DataManager.inst.themeAddress <= 0)
            return;
		autoScroll.isClickedButton = true;
		autoScroll.isRightPositioning = false;
		// A small nudge past the threshold lets the auto scroll pick up the movement and snap to
		// the neighbouring theme.
		scrollableArea.contentContainer.transform.localPosition += new Vector3 (0.01f, 0, 0);
	}

	void OnClickRight()
	{
        Debug.Log("OnClickRight() called");
        // The right click is ignored once the address reaches indexOfLastTheme - 1.
        if (DataManager.inst.themeAddress >= DataManager.inst.indexOfLastTheme - 1) {
            Debug.LogError("DataManager.inst.themeAddress: " + DataManager.inst.themeAddress);
            Debug.LogError(" ( DataManager.inst.indexOfLastTheme - 1 ): " + (DataManager.inst.indexOfLastTheme - 1));
            return;
        }
		autoScroll.isClickedButton = true;
		autoScroll.isRightPositioning = true;
		scrollableArea.contentContainer.transform.localPosition -= new Vector3 (0.01f, 0, 0);
	}

    /// <summary>
    /// 스크롤이 성공했을 때 호출되는 핸들러.
    /// 테마곡 업데이트
    /// </summary>
    private void OnSuccessHandler()
    {
        Debug.Log("OnSuccessHandler() called");
        musicScrollController.OnSuccessScrollHandler(autoScroll.isRightPositioning);
    }

    /// <summary>
    /// 오른쪽 이동만 활성화 되있어 오른쪽으로 스크롤이 되지 않았을 때 호출되는 핸들러.
    /// </summary>
    private void OnCancelHandler()
    {
    }
    
    /// <summary>
    /// 테마 아이템들을 업데이트 시킨다.
    /// </summary>
    /// <param name="_themeAddress"></param>
    private void UpdateItems(int _themeAddress)
    {
        // 테마위치가 바뀌었을 때만 업데이트.
        if (autoScroll.isSuccess)
        {
            // 해당 테마 크기와 투명도를 올린다.
            Color temp = tabItemArray[_themeAddress].GetComponent<MusicTabItemTemplate>().themeIconSprite.color;
            // The centred theme gets full opacity and scale 1, while the others are set to 0.8
            // alpha and 0.6 scale below.
            temp.a = 1.0f;
            tabItemArray[_themeAddress].GetComponent<MusicTabItemTemplate>().themeIconSprite.color = temp;
            tabItemArray[_themeAddress].GetComponent<MusicTabItemTemplate>().themeIconSprite.scale = originScale;

            // The content moves one unit left per address, matching SetContentPosition.
            contentPos.x = -_themeAddress;
            content.transform.localPosition = contentPos;


            // 다른 모든 테마들 크기를 줄이자.
            for (int i = 0; i < themeItemCount; i++) 
            {
                // 해당 테마는 제외.
                if (i == _themeAddress)
                    continue;

				Color tempColor = tabItemArray [i].GetComponent<MusicTabItemTemplate>().themeIconSprite.color;
				tempColor.a = 0.8f;
				tabItemArray [i].GetComponent<MusicTabItemTemplate>().themeIconSprite.color = tempColor;
                tabItemArray[i].GetComponent<MusicTabItemTemplate>().themeIconSprite.scale = resizedScale;
            }
        }
    }


    private void UpdateContainerMove()
    {
        if (!autoScroll.isClickedButton)
            return;
        if (autoScroll.isRightPositioning) {
            // The last ContainerMove argument is -1 for a right move and 0 for a left move, and
            // the position is cut to an int.
            autoScroll.ContainerMove(true, (int) (scrollableArea.contentContainer.transform.localPosition.x), -1);
        } else if (!autoScroll.isRightPositioning) {
            autoScroll.ContainerMove(false, (int) (scrollableArea.contentContainer.transform.localPosition.x), 0);
        }
    }
}
