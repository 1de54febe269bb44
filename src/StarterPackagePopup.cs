/*
 * Shows the single starter package offer as one PackageTemplate card. Closing depends on who
 * opened it. When EventManager opened it, the current server time is saved as the viewed time and
 * the next popup is requested. Otherwise the close callback given to InitDelegate runs.
 */
using UnityEngine;

using System.Collections.Generic;

using System;
// 이벤트 팝업
public class StarterPackagePopup : MonoBehaviour {

    public delegate void delegateOnCloseButton();

    private delegateOnCloseButton OnCloseButtonHandler;

    public tk2dUILayout 	packageTemplatePrefab;
    public tk2dSlicedSprite backgroundSprite;

    // 패키지 아이템 템플릿
    private tk2dUILayout packageItemLayout;

    // 구입 가능한 하나의 패키지 데이터 
    private ShopPackageItemInfo packageInfo;
	
    void OnEnable() {
    }

    /// <summary>
    /// OnDisable also runs on destroy, so this handles every way the popup goes away, not only the
    /// close button.
    /// </summary>
    void OnDisable() {
        // 이벤트 매니저에 의해 팝업 창이 띄워진 경우
        if ( EventManager.inst.isOpenedByEventManager ) {
            // The timestamp is saved before the chain moves to the next popup.
            GameInfo.Instance.dtViewedStarterPack = ReceivedData.inst.myData.getCurrentTime().ToString();
            GameInfo.Save();
            // 팝업 호출되어야 하는 다음 팝업 호출
            EventManager.inst.CallNextPopup();
        } else if ( !EventManager.inst.isOpenedByEventManager && OnCloseButtonHandler != null ) {
            // 재화 패키지 구입 탭 팝업에서 팝업 창이 띄워진 경우
            OnCloseButtonHandler();
        }
    }
	
    void Start () {
        packageTemplatePrefab.transform.gameObject.SetActive( false );

        List <ShopPackageItemInfo> shopPackageItemInfoList = ReceivedData.inst.gameConfig.shop_package_data;
        // The first product matching the starter id is used; with none, Start logs an error and
        // builds no card.
        for ( int i = 0; i < shopPackageItemInfoList.Count; i++ ) {
            if ( shopPackageItemInfoList [ i ].product_id.Equals( EventManager.inst.starterPackageProductID ) ) {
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
        // One card fixed at Y -194, with index 0 for its buy button.
        packageItemLayout.transform.localPosition = new Vector3(0, -194, -1);
        packageItemLayout.transform.localScale = new Vector3(1, 1, 1);
        packageItemLayout.transform.gameObject.SetActive(true);

        packageItemLayout.GetComponent<PackageTemplate>().Init(packageItemLayout.transform, packageInfo, 0);
    }

    /// <summary>
    /// A null argument keeps any earlier handler.
    /// </summary>
    public void InitDelegate(delegateOnCloseButton function = null) {

        if ( function != null ) {
            OnCloseButtonHandler = function;
        }
    }

	void OnClickClose(){
		
		Debug.Log("OnClickClose() called");

        MainSystemManager.RemovePrefab( MainSystemManager.PREFAB_INDEX.STARTER_PACKAGE_POPUP );
    }
}
