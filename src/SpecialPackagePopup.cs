/*
 * Shows the two event package offers whose product ids EventManager holds, one PackageTemplate
 * card each, stacked on the background. When the popup is disabled after EventManager opened it,
 * it asks EventManager to open the next popup.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

// 이벤트 팝업
public class SpecialPackagePopup : MonoBehaviour {

	public tk2dUILayout 	packageTemplatePrefab;
    public tk2dSlicedSprite backgroundSprite;
    
    /// <summary>
    /// Card instances created in Start, in the same order as packageInfoList.
    /// </summary>
    private List <tk2dUILayout> packageItemList = new List<tk2dUILayout>( );

    // 패키지 5000원 데이터 & 11000원 데이터
    private List <ShopPackageItemInfo> packageInfoList = new List<ShopPackageItemInfo>( );

    // Use this for initialization

    void OnEnable() {
    }

    /// <summary>
    /// OnDisable also runs when the object is destroyed, so removal by either path continues the
    /// EventManager chain.
    /// </summary>
    void OnDisable() {
        
        // 팝업 호출되어야 하는 다음 팝업 호출
        if ( EventManager.inst.isOpenedByEventManager ) {
            EventManager.inst.CallNextPopup();
        }
    }

    void Start () {
        packageTemplatePrefab.transform.gameObject.SetActive( false );

        List <ShopPackageItemInfo> shopPackageItemInfoList = ReceivedData.inst.gameConfig.shop_package_data;

        for ( int i = 0; i < shopPackageItemInfoList.Count; i++ ) {
            // Entries keep their shop_package_data order; every entry matching either id is added,
            // duplicates included.
            if ( shopPackageItemInfoList [ i ].product_id.Equals( EventManager.inst.fiveThousandPackageProductID ) ) {
                packageInfoList.Add( shopPackageItemInfoList [ i ] );
            } else if ( shopPackageItemInfoList [ i ].product_id.Equals( EventManager.inst.elevenThousandPackageProductID ) ) {
                packageInfoList.Add( shopPackageItemInfoList [ i ] );
            }
        }

        float templateBoxStartPosY = 27;
        // Cards step 444 units down from Y 27, so two cards sit at 27 and -417.
        float templateBoxDistanceBetweenTwoBoxY = 228 + 216;
        for ( int i = 0; i < packageInfoList.Count; i++ ) {
            tk2dUILayout newPackageTemplate = Instantiate(packageTemplatePrefab) as tk2dUILayout;
            packageItemList.Add( newPackageTemplate );

            newPackageTemplate.transform.parent = backgroundSprite.transform;
            newPackageTemplate.transform.localPosition = new Vector3(0, templateBoxStartPosY, -1);
            newPackageTemplate.transform.localScale = new Vector3(1, 1, 1);
            newPackageTemplate.transform.gameObject.SetActive(true);

            // The card's own transform is passed as contentRoot, and i becomes its buy button
            // index.
            newPackageTemplate.GetComponent<PackageTemplate>().Init(newPackageTemplate.transform, packageInfoList[i], i);
            templateBoxStartPosY = templateBoxStartPosY - templateBoxDistanceBetweenTwoBoxY;
        }
    }

	void OnClickClose(){
		
		Debug.Log("OnClickClose() called");	
		
        MainSystemManager.RemovePrefab( MainSystemManager.PREFAB_INDEX.SPECIAL_PACKAGE_POPUP );
	}
}
