/*
 * Builds the scrolling grid of decorations for the selected theme, four per row, and fills the
 * collection-percentage and gold-per-second labels. Start counts the theme's items, calls
 * SetStructNames to fill two parallel lists pairing each item with the struct it belongs to, then
 * clones one row per four items and lets CustomizeListObject fill each row's slots.
 * CustomizeListObject raises haveCount for each owned item, so SetDecoPercentAndGold has to run
 * after every row is built. Owned items are drawn in white; unowned ones are grayed out and show
 * the collect label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/*************************************************************************************
 *  프로그램명 : Landmark
 * 
 *  프로그램 설명 : 도감 스크롤 생성
 **************************************************************************************/
public class DecoBookScrollController : tk2dUIBaseDemoController
{
    public tk2dUILayout prefabItem;
    public tk2dUIScrollableArea scrollableArea;

    public Text totalDecoText;
    public Text decoNumberText;
    public Text goldAmountText;
    public tk2dSprite titleIconSprite;

    private int itemCount;
    private int haveCount;
    /// <summary>
    /// Slots per row; slots are found by child names DecoSprite0 to DecoSprite3 and VisitorNumber0
    /// to VisitorNumber3, so the row prefab needs that many of each.
    /// </summary>
    private int column = 4;
    /// <summary>
    /// Target edge length handed to ImageResizing before each decoration sprite is scaled to fit
    /// its slot.
    /// </summary>
    private float fixedImageSizeNone = 96;
    /// <summary>
    /// Filled together by SetStructNames, so entry n of this list and entry n of structDataList
    /// describe the same item.
    /// </summary>
    private List<L_StructInfo> structNameList = new List<L_StructInfo>();
    private List<L_StructData> structDataList = new List<L_StructData>();

    private void CustomizeListObject(Transform contentRoot, int index)
    {
        for (int i = 0; i < column; i++)
        {
            // index is the first item of the row, so index + i at or past itemCount marks a blank
            // slot; with 10 items, the row starting at 8 shows slots for items 8 and 9 and hides
            // the other two.
            if (index + i >= itemCount) // 보유하지 않는 데코를 표시할 때.
            {
                contentRoot.Find("DecoSprite" + i).GetComponent<tk2dSprite>().gameObject.SetActive(false);
                contentRoot.Find("VisitorNumber" + i).gameObject.SetActive(false);
            }
            else
            {   // 보유하는 데코일 때.
                // An item counts as owned when the player's data returns a struct for this struct
                // index and item index.
                var structInfo = ReceivedData.inst.myData.getMyStruct(structDataList[index + i].struct_idx, (int)structNameList[index + i].item_idx);
                if (structInfo != null)
                    haveCount++;

                /* 데코 이미지 입력 및 부모의 크기를 설정한 이미지의 크기로 변형 */
                string imgAsset = structNameList[index + i].image_asset;
                contentRoot.Find("DecoSprite" + i).GetComponent<tk2dSprite>().SetSprite(AssetLoadManager.inst.loaderAtlas.collectionData_BG_ITEM[1], imgAsset);
                tk2dSprite decoSprite = contentRoot.Find("DecoSprite" + i).GetComponent<tk2dSprite>();
                ImageResizing.inst.Init(fixedImageSizeNone, fixedImageSizeNone);
                // The sprite's scale comes from its current bounds measured against the 96 by 96
                // target set just above.
                decoSprite.transform.localScale = ImageResizing.inst.CalculateSize(decoSprite.GetBounds().size.x, decoSprite.GetBounds().size.y);
                ImageResizing.inst.SetObjectAnchor(ref decoSprite);

                contentRoot.Find("VisitorNumber" + i).gameObject.SetActive(true);
                VisitorData visitorData;
                // The visitor icon is chosen by the item's grade, and its label reads x followed
                // by the item's visitor_count.
                visitorData = ReceivedData.inst.gameConfig.getVisitor(structNameList[index + i].grade);

                string imgAssetVisitor = visitorData.image_asset;
                contentRoot.Find("VisitorNumber" + i + "/VisitorSprite").GetComponent<tk2dSprite>().SetSprite(AssetLoadManager.inst.loaderVisitor.collectionData_Visitors, imgAssetVisitor);
                contentRoot.Find("VisitorNumber" + i + "/txtDecoVisitorNumber" + i).GetComponent<Text>().text = "x" + structNameList[index + i].visitor_count;
                // 보유하지 않은 데코는 회색으로.
                if (structInfo == null)
                {
                    contentRoot.Find("DecoSprite" + i).GetComponent<tk2dSprite>().color = Color.gray;
                    contentRoot.Find("VisitorNumber" + i + "/VisitorSprite").GetComponent<tk2dSprite>().color = Color.gray;
                    contentRoot.Find("VisitorNumber" + i + "/VisitorBackground").GetComponent<tk2dSlicedSprite>().color = Color.gray;
                    contentRoot.Find("VisitorNumber" + i + "/txtDecoCollectDeco").GetComponent<Text>().gameObject.SetActive(true);
                    continue;
                }
                else
                {
                    contentRoot.Find("DecoSprite" + i).GetComponent<tk2dSprite>().color = Color.white;
                    contentRoot.Find("VisitorNumber" + i + "/VisitorSprite").GetComponent<tk2dSprite>().color = Color.white;
                    contentRoot.Find("VisitorNumber" + i + "/VisitorBackground").GetComponent<tk2dSlicedSprite>().color = Color.white;
                    contentRoot.Find("VisitorNumber" + i + "/txtDecoCollectDeco").GetComponent<Text>().gameObject.SetActive(false);
                }
            }
        }
    }

    // Use this for initialization
	void Start ()
    {
		// The template is detached and hidden so it serves only as the source for cloned rows.
		prefabItem.transform.parent = null;
		DoSetActive(prefabItem.transform, false);

        float position = 0;
		// Row height from the template's bounds; each new row is placed this far below the
		// previous one.
		float y = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;

        // 현재 테마 데코 갯수.
        List<Struct_Datas> struct_dataSet;
        struct_dataSet = ReceivedData.inst.gameConfig.struct_dataSet;
        // 전체 데코 광더 안에 있는 테마들.
        for (int i = 0; i < struct_dataSet.Count; i++) {
            // 선택한 테마에서 클릭한 테마와.
            if (struct_dataSet[i].themeIdx == DataManager.inst.themeIdx) {
                for (int j = 0; j < struct_dataSet[i].structDatas.Count; j++) {
                    // Sums the items of every struct in each theme entry whose index matches the
                    // selected theme.
                    itemCount += struct_dataSet[i].structDatas[j].item_info.Count;
                }
            }
        }
        // 데코 갯수를 행당 데코 갯수(column)로 나눈다.
        int num = itemCount/column;
        SetStructNames();           // 데코 이름 저장.
		// num + 1 rows cover a partial last row; 10 items give 3 rows, and 8 items also give 3
		// rows, the third made of blank slots only.
		for (int i = 0; i < num + 1; i++)  
		{
			tk2dUILayout layout = Instantiate(prefabItem) as tk2dUILayout;
			layout.transform.parent = scrollableArea.contentContainer.transform;
			layout.transform.localPosition = new Vector3(0, position, 0);
			DoSetActive(layout.transform, true);
			// Row i starts at item i * 4, matching the index CustomizeListObject expects.
			CustomizeListObject(layout.transform, i * column);

			// position only decreases, so after the loop its negation is the total height of all
			// rows.
			position -= y;
		}

        // ContentLength is set to the summed row height.
        scrollableArea.ContentLength = -position;
        // Called once every row is customized, when haveCount holds its final value.
        SetDecoPercentAndGold();
        // The title icon name is built from the selected theme index through
        // RetroUtil.GetTimeNumberToString.
        titleIconSprite.SetSprite(AssetLoadManager.inst.loaderCommonUI.collectionData, "gacha_icon_" + RetroUtil.GetTimeNumberToString(DataManager.inst.themeIdx));
	}

    void SetDecoPercentAndGold()
    {
        string strDecoNumber = TextManager.GetText("txtDecoBookDecoNumber");
        // The percentage is truncated, not rounded: 7 owned of 30 gives 0.2333, shown as 23.
        float pf = (float)haveCount / (float) itemCount;
        int i = (int) (pf*100f);
        strDecoNumber = string.Format(strDecoNumber, i);
        decoNumberText.text = strDecoNumber;

        string strGoldAmount = TextManager.GetText("txtDecoBookGoldAmount");
        // The gold value arrives as a string from DataManager and is inserted into the localized
        // template as is.
        string goldPerSec = DataManager.inst.GoldPerSeconds();
        strGoldAmount = string.Format(strGoldAmount, goldPerSec);
        goldAmountText.text = strGoldAmount;
    }

    /// <summary>
    /// 데이터에서 예비 데코 이름들을 가져와 저장.
    /// </summary>
    void SetStructNames()
    {
        List<Struct_Datas> struct_dataSet;
        struct_dataSet = ReceivedData.inst.gameConfig.struct_dataSet;

        // 선택한 테마 찾기.
        Struct_Datas struct_data = null;
        // Stops at the first theme entry whose index matches the selected theme.
        for (int i = 0; i < struct_dataSet.Count; i++) {
            // 선택한 테마 보간 이므로 -> 선택한 테마에 한해서.
            if (struct_dataSet[i].themeIdx == DataManager.inst.themeIdx) {
                struct_data = struct_dataSet[i];
                break;
            }
        }

        // 선택한 테마가 없음.
        if (struct_data == null) {
            Debug.LogError("ERROR");
            return;
        }

        // 구역 정보 담기.
        StructData localData = null;
        // Adding to both lists in the same step keeps them aligned; items follow struct order,
        // then item order within each struct.
        for (int i = 0; i < struct_data.structDatas.Count; i++) {
            localData = struct_data.structDatas[i];
            // 각 구역에 담겨져 있는 아이템 정보를 for문 돌려서 빼내오고.
            for (int k = 0; k < localData.item_info.Count; k++) {
                structNameList.Add(localData.item_info[k]);
                structDataList.Add(localData);
            }
        }
    }
}
