/*
 * Shows the superband package offer as one PackageTemplate card at Y -194, using the first shop
 * package whose product id matches EventManager's superband id. With no match, Start logs an error
 * and leaves the background empty. When disabled after EventManager opened it, the next popup is
 * requested; no timestamp is saved here.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
// 이벤트 팝업
public class SuperbandPackagePopup : MonoBehaviour {

    public tk2dUILayout 	packageTemplatePrefab;
    public tk2dSlicedSprite backgroundSprite;

    // 패키지 아이템 템플릿
    private tk2dUILayout packageItemLayout;

    // 구입 가능한 하나의 패키지 데이터 
    private ShopPackageItemInfo packageInfo;
    
    void OnEnable() {
    }

    /// <summary>
    /// Runs on any disable or destroy, so both the close button and outside removal continue the
    /// chain.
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
            if ( shopPackageItemInfoList [ i ].product_id.Equals( EventManager.inst.superbandPackageProductID ) ) {
                packageInfo = shopPackageItemInfoList [ i ];
                break;
            }
        }

        if ( packageInfo == null ) {
            Debug.LogError( "packageInfo == null" );
            return;
        }

        packageItemLayout = Instantiate(packageTemplatePrefab) as tk2dUILayout;
        packageItemLayout.transform.parent = backgroundSprite.transform;
        packageItemLayout.transform.localPosition = new Vector3(0, -194, -1);
        packageItemLayout.transform.localScale = new Vector3(1, 1, 1);
        packageItemLayout.transform.gameObject.SetActive(true);

        // The card's own transform serves as contentRoot, and index 0 goes to its buy button.
        packageItemLayout.GetComponent<PackageTemplate>().Init(packageItemLayout.transform, packageInfo, 0);
    }

	void OnClickClose(){
		
		Debug.Log("OnClickClose() called");
		
		MainSystemManager.RemovePrefab( MainSystemManager.PREFAB_INDEX.SUPERBAND_PACKAGE_POPUP );
	}
}
