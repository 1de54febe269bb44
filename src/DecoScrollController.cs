using BRIVONOR;
using UnityEngine;

/// <summary>
/// Horizontal decoration list that snaps the container to whole local x units and handles purchase
/// acks from the server.
/// </summary>
public class DecoScrollController : tk2dUIBaseDemoController
{
    public tk2dUILayout prefabItem;                                       // 테마(배경) 아이템 스프라이트 프리팹
    public tk2dUIScrollableArea scrollableArea;                           // 리스트
    public tk2dButton decoBuyButton;                                      // 데코 구매 버튼
    public tk2dButton decoMountButton;                                    // 데코 장착 버튼
    public tk2dButton decoUnmountButton;                                  // 데코 제거 버튼
    
    int decoItemNum;                                                     // 아이템 개수
    tk2dUILayout[] decoItemArray;                                        // 아이템 Template 배열
    public tk2dSprite centerSprite;                                       // 항상 가운데 보이는 스프라이트
    public tk2dSprite buttonDisableSprite;                                // 버튼 Disable

    public delegate void DelegateActiveSelectedItem(int itemIdx);                                   // 선택된 아이템을 적용시키기 위한 델리게이트 핸들러
    public DelegateActiveSelectedItem _delegateActiveSelectedItemHandler;                           // 선택된 아이템을 적용시키기 위한 델리게이트 핸들러
    public delegate void DelegateBuyItem(int itemIdx);                                              // 아이템 구매 시 적용시키기 위한 델리게이트 핸들러
    public DelegateBuyItem _delegateBuyItemHandler;                                                 // 아이템 구매 시 적용시키기 위한 델리게이트 핸들러
    public delegate void DelegateMountItem(int itemIdx, bool isMount);                              // 아이템 장착/해제 시 적용시키기 위한 델리게이트 핸들러
    public DelegateMountItem _delegateMountItemHandler;                                             // 아이템 장착/해제 시 적용시키기 위한 델리게이트 핸들러

    private bool _isInitialize = false;                                                             // Awake()에서 초기화를 했는가?
    public bool _useAutoScrolling = true;                                                           // 자동 스크롤링 여부

    /// <summary>
    /// Per-frame movement below this counts as the scroll having settled.
    /// </summary>
    private float StartAutoScrollTime = 0.01f;                                                      // 자동 스크롤
    /// <summary>
    /// Starts at -10 so the first frame sees a change and runs the snap check.
    /// </summary>
    private float prevContainerLocalPosX = -10;                                                     // 이전 스크롤바 위치
    private float clickedContainerLocalPosX;                                                        // 클릭시 스크롤바 위치
    private float HandsUpContainerLocalPosX;                                                        // 손 땠을 시 스크롤바 위치
    private bool isHandsUp = false;                                                                 // 손을 뗐는가?
    private bool isRightPositioning = false;                                                        // 우측으로 이동하는 중인가?
    private float percentOne;                                                                       // 스크롤바 위치의 %값이 1인지
    Vector3 vec3 = Vector3.zero;                                                                    // 스크롤바 위치


    private bool isAutoPositioning = false;                                                         // 자동으로 이동하는 중
    public bool isSuccess = true;                                                                  // 아이템 하나하나의 이동이 성공적으로 끝났는지

    /// <summary>
    /// 클래스 Enable 시 함수 초기화
    /// </summary>
    void OnEnable()
    {
        // 데코장착을 결과에 따라 클라의 값을 변경시켜준다.
        Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestThemeSlotSetAck>(G2C_RequestThemeSlotSetAckHandler);

        // 데코구매를 결과에 따라 클라의 값을 변경시켜준다.
        Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchaseStructAck>(G2C_RequestPurchaseStructAckHandler);
    }

    /// <summary>
    /// 클래스 Disable 시 함수 초기화
    /// </summary>
    void OnDisable()
    {
        // The slot-set handler is not removed here; it removes itself when its ack arrives.
        Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseStructAck>(G2C_RequestPurchaseStructAckHandler);
    }

    /// <summary>
    /// 네트워크 이벤트 : 선택한 테마(배경)의 착용 결과 수신 시 실행
    /// </summary>
    /// <param name="packet">G2C_RequestThemeSlotSetAck</param>
    void G2C_RequestThemeSlotSetAckHandler(G2C_RequestThemeSlotSetAck packet)
    {
        // One-shot: unregisters on its first ack, so a later ack needs OnEnable to register it
        // again.
        Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestThemeSlotSetAck>(G2C_RequestThemeSlotSetAckHandler);
    }

    /// <summary>
    /// 네트워크 이벤트 : 테마(배경)의 구매 성공 시 실행
    /// </summary>
    /// <param name="packet">G2C_RequestPurchaseStructAck</param>
    void G2C_RequestPurchaseStructAckHandler(G2C_RequestPurchaseStructAck packet)
    {
        // Only success updates local gold and ruby; failures leave the balances unchanged.
        if (packet.result_code == eResultCode.SUCCESS)
        {
            ReceivedData.inst.myData.gold = packet.result_gold;
            ReceivedData.inst.myData.ruby = packet.result_ruby;
        }
    }

    /// <summary>
    /// 아이템을 선택하면 해당 아이템을 적용시키기위한 Handle 함수 갱신
    /// </summary>
    /// <param name="selectItemHandler">아이템을 선택했을 때 호출될 함수</param>
    /// <param name="buyItemHandler">아이템을 구매했을 때 호출될 함수</param>
    /// <param name="mountItemHandler">아이템을 장착/해제했을 때 호출될 함수</param>
    public void SetSelectItemHandler(DelegateActiveSelectedItem selectItemHandler, DelegateBuyItem buyItemHandler, DelegateMountItem mountItemHandler)
    {
        _delegateActiveSelectedItemHandler = selectItemHandler;
        _delegateBuyItemHandler = buyItemHandler;
        _delegateMountItemHandler = mountItemHandler;
    }

    /// <summary>
    /// 스크롤바의 컨텐츠들 셋팅
    /// </summary>
    /// <param name="contentRoot">아이템 프리팹</param>
    /// <param name="index">선택한 아이템</param>
    void CustomizeListObject(Transform contentRoot, int index)
    {
        // Loops over all sets but only acts on the one at themeAddress; this picks the set by
        // themeAddress, while Init counts items with themeIdx - 1.
        for (int i = 0; i < ReceivedData.inst.gameConfig.struct_dataSet.Count; i++)
        {
            if (i == DataManager.inst.themeAddress)
            {
                StructData themeData = ReceivedData.inst.gameConfig.struct_dataSet[i].structDatas[index];

                // Each pass overwrites the same sprite, name and grade, so the last item_info
                // entry wins.
                for (int x = 0; x < themeData.item_info.Count; x++)
                {
                    L_StructInfo itemInfo = themeData.item_info[x];
                    string atlasThemeKey = itemInfo.image_asset;

                    // The image_asset string is both the sprite key and the text key.
                    decoItemArray[index].GetComponent<DecoItemTemplate>().decoSprite.SetSprite(AssetLoadManager.inst.loaderAtlas.collectionData_BG_ITEM[1], atlasThemeKey);
                    string itemName = TextManager.GetText(itemInfo.image_asset);
                    if (string.IsNullOrEmpty(itemName))
                    {
                        // Placeholder when the text table has no entry for the key.
                        itemName = "item name";
                    }
                    decoItemArray[index].GetComponent<DecoItemTemplate>().nameText.text = itemName;

                    int grade = itemInfo.grade;
                    if (grade == 1)
                    {
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[0].gameObject.SetActive(true);
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[1].gameObject.SetActive(false);
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[2].gameObject.SetActive(false);
                    }
                    else if (grade == 2)
                    {
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[0].gameObject.SetActive(true);
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[1].gameObject.SetActive(true);
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[2].gameObject.SetActive(false);
                    }
                    else if (grade == 3)
                    {
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[0].gameObject.SetActive(true);
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[1].gameObject.SetActive(true);
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[2].gameObject.SetActive(true);
                    }
                    else
                    {
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[0].gameObject.SetActive(false);
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[1].gameObject.SetActive(false);
                        decoItemArray[index].GetComponent<DecoItemTemplate>().gradeSprite[2].gameObject.SetActive(false);
                    }

                    // 테마 번호 숨기고 csv에 지정되지 않은 키 값으로 활용
                    int structIndex = (ReceivedData.inst.gameConfig.struct_dataSet[i].structDatas[index].struct_idx);
                    // Struct index is stored in a hidden text object so it can later be read back
                    // as the item key.
                    contentRoot.Find("IndexText").GetComponent<TextMesh>().text = structIndex.ToString();
                }
            }
        }
    }

    /// <summary>
    /// 프리팹에서 아이템들 생성
    /// </summary>
    public void Init()
    {
        // Runs once; later calls keep the items already built.
        if (_isInitialize)
            return;

        _isInitialize = true;
        // The template is hidden so only its clones show.
        DoSetActive(prefabItem.transform, false);

        // Item count comes from the set at themeIdx - 1, so themeIdx is 1-based here.
        decoItemNum = ReceivedData.inst.gameConfig.struct_dataSet[DataManager.inst.themeIdx - 1].structDatas.Count;

        // Allocate and store item
        decoItemArray = new tk2dUILayout[decoItemNum];
        float xPos = 0;

        float itemWidth;

        // Spacing is the template's layout width, so each item fills one step of the container.
        Vector3 itemSize = prefabItem.GetMaxBounds() - prefabItem.GetMinBounds();
        itemWidth = itemSize.x;
        for (int i = 0; i < decoItemNum; ++i)
        {
            tk2dUILayout item = Instantiate(prefabItem) as tk2dUILayout;
            decoItemArray[i] = item;

            item.transform.parent = scrollableArea.contentContainer.transform;
            // Items sit at 1, 1+w, 1+2w, and so on; the 1f offset lines them up with the snap
            // points.
            item.transform.localPosition = new Vector3(xPos + 1f, 0.0f, 0.0f);            // 1.0f : 데코스크롤 위치 조정
            DoSetActive(item.transform, true);
            CustomizeListObject(item.transform, i);
            
            xPos += itemWidth;

        }

        // Scroll length equals the summed item widths, e.g. 5 items of width 1 give 5.
        scrollableArea.ContentLength = xPos;
        // Resets the scroll to the first item, keeping y and z.
        scrollableArea.contentContainer.transform.localPosition = new Vector3(0.0f, scrollableArea.contentContainer.transform.localPosition.y, scrollableArea.contentContainer.transform.localPosition.z);
    }

    void Update()
    {
        UpdateAutoScroll();
        UpdateItems();
    }

    /// <summary>
    /// 스크롤 시 현재 선택한 테마가 표시되게 자동 스크롤
    /// </summary>
    void UpdateAutoScroll()
    {
        if (!_useAutoScrolling)
            return;

        // A press cancels any snap under way and records where the drag started.
        if (Input.GetMouseButtonDown(0))     // 클릭 시
        {
            isHandsUp = false;
            isSuccess = false;
            clickedContainerLocalPosX = scrollableArea.contentContainer.transform.localPosition.x;
            isAutoPositioning = false;
            return;
        }
        else if (Input.GetMouseButton(0))    // 클릭 시 해당 위치에서 멈춤
        {
            // While held, snapping is skipped so the user drag wins.
            return;
        }
        if (Input.GetMouseButtonUp(0))       // 손 뗐을 때
        {
            HandsUpContainerLocalPosX = scrollableArea.contentContainer.transform.localPosition.x;
            isHandsUp = true;
        }
        // Snap logic runs only on frames where the container actually moved.
        if (prevContainerLocalPosX != scrollableArea.contentContainer.transform.localPosition.x)
        {
            float curScrollPos = Mathf.Abs(scrollableArea.contentContainer.transform.localPosition.x - prevContainerLocalPosX);
            prevContainerLocalPosX = scrollableArea.contentContainer.transform.localPosition.x;

            // Snaps when movement has nearly stopped, or right after release if no snap has
            // finished since the press.
            if (curScrollPos < StartAutoScrollTime || (!isSuccess && !isAutoPositioning && isHandsUp))
            {
                // 스크롤만 빠르게 넘겼을 경우 더 넘어가지 않도록 설정
                if (curScrollPos < StartAutoScrollTime)
                {
                    // Kills swipe momentum so a fast flick does not carry past the next item.
                    scrollableArea.StopSwipeScroll();
                }

                // 아이템 하나씩 정중앙에 위치하도록
                percentOne = scrollableArea.contentContainer.transform.localPosition.x - (int)scrollableArea.contentContainer.transform.localPosition.x;

                if (percentOne != 0)
                {
                    // 정중앙에서 벗어나 있으면 자동으로 들어감
                    if (HandsUpContainerLocalPosX > clickedContainerLocalPosX)      // 손떼는 위치(손뗏을 때만)
                    {
                        if (percentOne >= -0.8f)
                        {
                            // Moves toward the truncated position, e.g. -2.3 goes to -2.
                            ContainerMove(false, (int)scrollableArea.contentContainer.transform.localPosition.x, 0);
                        }
                        else            // 왼쪽으로 스크롤
                        {
                            // Moves toward the next whole unit to the left, e.g. -2.9 goes to -3.
                            ContainerMove(true, (int)scrollableArea.contentContainer.transform.localPosition.x, -1);
                        }
                    }
                    else
                    {
                        if (percentOne >= -0.2f)
                        {
                            ContainerMove(false, (int)scrollableArea.contentContainer.transform.localPosition.x, 0);
                        }
                        else            // 오른쪽으로 스크롤
                        {
                            ContainerMove(true, (int)scrollableArea.contentContainer.transform.localPosition.x, -1);
                        }
                    }
                }
            }
            else if (isAutoPositioning)
            {
                // Continues a snap already under way, in the same direction, on each later frame.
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
            // Release counts only for the first moving frame after it.
            isHandsUp = false;
        }
    }

    /// <summary>
    /// 정중앙으로 이동(left/right) / MovePrevPage : 오른쪽 이동 (true) or 왼쪽 이동(false) / curIndex : 현재 container[myIndex] / addPos : 더해줄 위치 값
    /// </summary>
    /// <param name="MovePrevPage">오른쪽 이동 (true) or 왼쪽 이동 (false)</param>
    /// <param name="curIndex">현재 container[myIndex] </param>
    /// <param name="addPos">더해줄 위치 값 </param>
    void ContainerMove(bool MovePrevPage, int curIndex, int addPos)
    {
        // Steps 3 units per second toward curIndex + addPos and clamps on arrival, setting
        // isSuccess when done.
        vec3 = scrollableArea.contentContainer.transform.localPosition;

        if (MovePrevPage)                   // contentContainer가 왼쪽으로 이동
        {
            isRightPositioning = true;
            if (vec3.x - curIndex > addPos)
            {
                // The step is per frame, so it may pass the target; the check below clamps it
                // back.
                vec3 = new Vector3(vec3.x - (3 * Time.deltaTime * 1f), vec3.y, vec3.z);
                isAutoPositioning = true;
            }
            else
            {
                vec3.x = curIndex + addPos;
                isAutoPositioning = false;
                isSuccess = true;
            }
            // Checked again after the step so an overshoot snaps exactly onto the target the same
            // frame.
            if (!(vec3.x - curIndex > addPos))
            {
                vec3.x = curIndex + addPos;
                isAutoPositioning = false;
                isSuccess = true;
            }
        }
        else                                // contentContainer가 오른쪽으로 이동   
        {
            isRightPositioning = false;
            if (vec3.x - curIndex < addPos)
            {
                vec3 = new Vector3(vec3.x + (3 * Time.deltaTime * 1f), vec3.y, vec3.z);
                isAutoPositioning = true;
            }
            else
            {
                vec3.x = curIndex + addPos;
                isAutoPositioning = false;
                isSuccess = true;
            }
            if (!(vec3.x - curIndex < addPos))
            {
                vec3.x = curIndex + addPos;
                isAutoPositioning = false;
                isSuccess = true;
            }
        }

        scrollableArea.contentContainer.transform.localPosition = vec3;
        // Reset because the field is shared between calls.
        vec3 = Vector3.zero;
    }

    /// <summary>
    /// 아이템 업데이트
    /// </summary>
    public void UpdateItems()
    {
    }

    #region DecoClickEvents
    /// <summary>
    /// 데코 구매 클릭
    /// </summary>
    public void OnClickDecoBuyButton()
    {

    }

    /// <summary>
    /// 데코 장착 클릭
    /// </summary>
    public void OnClickDecoMountButton()
    {

    }

    /// <summary>
    /// 데코 해제 클릭
    /// </summary>
    public void OnClickDecoUnmountButton()
    {

    }
    #endregion
}
