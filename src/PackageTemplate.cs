/*
 * Fills one shop package card from a ShopPackageItemInfo whose first package entry serves as the
 * thumbnail. Init picks the title from the first theme entry or from the product id. It shows the
 * thumbnail sprite or theme mascot through SetFirstMoneyTypeSprite. It then clones a hidden row
 * prefab for each later non-theme entry and stacks the rows downward, and finally gives the buy
 * button its index and price text. Pressing buy closes the three package popups and opens the
 * charge shop on its package tab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// 이벤트 팝업

/// <summary>
/// 패키지 템플릿 스크립트 입니다.
/// </summary>
public class PackageTemplate : MonoBehaviour {

    /// <summary>
    /// Hidden template row; Init clones it once per listed entry after the first.
    /// </summary>
    public tk2dUILayout singleItemPrefab;

	public Text         packageNameText;
    public tk2dSprite   firstMoneyTypeSprite;
    public Text         firstItemNameAndAmountText;
    public tk2dButton   buyButton;
    public Text         buyAmountText;


    /// <summary>
    /// Rows created by Init, in package-data order.
    /// </summary>
    public List <tk2dUILayout> singleItems = new List<tk2dUILayout>( );

    private ShopPackageItemInfo packageInfo;

    public tk2dSprite   themeMascotSprite;
    public Transform    themeMascotTransform;

    // Use this for initialization
    public void Init(Transform contentRoot, ShopPackageItemInfo _packageInfo, int index) {
        // Stored first because the theme branch of SetFirstMoneyTypeSprite reads the full list
        // from this field.
        this.packageInfo = _packageInfo;

        bool hasThemeData = false;
        PackageData themePackageData = null;

        // package data 중 theme 데이터가 존재하면 true, 없으면 false
        for ( int i = 0; i < packageInfo.package_data_list.Count; i++ ) {
            if ( packageInfo.package_data_list [ i ].type == eGameMoneyType.THEME ) {
                hasThemeData = true;
                themePackageData = packageInfo.package_data_list [ i ];
                break;
            }
        }

        if ( hasThemeData ) {
            if ( themePackageData == null ) {
                Debug.LogError( "themePackageData == null" );
            }
            // A theme package is titled by the localized asset name of the theme whose index is
            // that entry's data.
            ThemeData themeData = ReceivedData.inst.gameConfig.getThemeFromIdx(themePackageData.data);
            string key = TextManager.GetText( themeData.asset_name );
            packageNameText.text = key;
        } else if(!hasThemeData){
            // Otherwise the product id itself is the text key for the title.
            string key = TextManager.GetText(packageInfo.product_id);
            packageNameText.text = key;
        }

        // 이미테이션 1개 thumbnail package를 디자인에 맞게 하기 위해서 첫번째 package data를 thumbnail로 색용한다.
        if ( packageInfo.package_data_list [ 0 ] == null ) {
            Debug.LogError( "packageItemInfo.package_data_list[ 0 ] == null" );
        }
        // Index 0 is read without a count check, so the list must hold at least one entry.
        SetFirstMoneyTypeSprite( packageInfo.package_data_list [0].type, packageInfo.package_data_list [0].data );
        
        if ( hasThemeData ) {
            // Theme packages show a fixed open-theme line instead of a name and amount.
            firstItemNameAndAmountText.text = TextManager.GetText( "txtThemeOpen" );
        } else if(!hasThemeData){
            string nameAndAmount = TextManager.GetText("txtPackagePopupFirstItemNameAndAmount");
            // package data의 첫번째 데이터를 thumbnail로 사용하기 위해 index 0
            string themeName = RetroUtil.GetGameMoneyName ( packageInfo.package_data_list [0].type );
            string amount = RetroUtil.inst.numberTransform.GetCommaNumber__ToString( packageInfo.package_data_list [0].data );     // 10,000 형식으로 리턴

            // Fills the localized template's placeholders with the money name and the
            // comma-formatted amount.
            nameAndAmount = string.Format(nameAndAmount, themeName, amount);
            firstItemNameAndAmountText.text = nameAndAmount;
        }


        // single item create
        // create prefab 하나를 숨긴 상태로 가지고 있고 이걸 인스턴스로 만들고
        // contentRoot를 그 인스턴스의 부모로 설정하는데 contentRoot의 위치를 
        // 변경하여 single item의 여러 아이템을 한 item으로 설정할 수 있다.
        singleItemPrefab.transform.gameObject.SetActive( false );

        // Count loop
        int loopCount = 0;
        // loopCount ends as the entry count minus one (zero for an empty list), and it counts
        // theme entries even though they get no row.
        for ( int i = 1; i < packageInfo.package_data_list.Count; i++ ) {
            loopCount++;
        }

        int startPositionY = 0;

        // The top row's Y rises by 30 per extra entry, starting at 204; counts above four leave it
        // at 0.
        if ( loopCount == 0 ) startPositionY = 0;
        else if ( loopCount == 1 ) startPositionY = 204;
        else if ( loopCount == 2 ) startPositionY = 234;
        else if ( loopCount == 3 ) startPositionY = 264;
        else if ( loopCount == 4 ) startPositionY = 294;

        // Each placed row sits 61 units below the previous one; with three extra entries the rows
        // land at Y 264, 203 and 142.
        int offsetYbetweenTwoItems = 61;
        for ( int i = 1; i < packageInfo.package_data_list.Count; i++ ) {
            if ( packageInfo.package_data_list [ i ].type == eGameMoneyType.THEME ) {
                // Theme entries are skipped without moving startPositionY, so the next row takes
                // their slot.
                continue;
            }

            tk2dUILayout newSingleItem = Instantiate(singleItemPrefab) as tk2dUILayout;
            // Scale is set after parenting, so any scale change from reparenting is reset to 1.
            newSingleItem.transform.parent = contentRoot.gameObject.transform;
            newSingleItem.transform.localPosition = new Vector3(50, startPositionY, -2);
            newSingleItem.transform.localScale = new Vector3(1, 1, 1);
            newSingleItem.transform.gameObject.SetActive(true);

            newSingleItem.GetComponent<PackageSingleItem>().Init(packageInfo.package_data_list[i]);
            singleItems.Add(newSingleItem);
            startPositionY -= offsetYbetweenTwoItems;
        }

        // Reads the PackageTemplate on contentRoot; the popups here pass the card's own transform,
        // so this is the same component.
        contentRoot.gameObject.GetComponent< PackageTemplate >().buyButton.messageIndex = index;
        string currencyStr = RetroUtil.GetCurrencyAndAmount( packageInfo.currency_string, packageInfo.price );
        contentRoot.gameObject.GetComponent< PackageTemplate >().buyAmountText.text = currencyStr;
    }
    
    /// <summary>
    /// Chooses the thumbnail by money type and amount bracket; each bracket excludes its lower
    /// bound and includes its upper bound.
    /// </summary>
    private void SetFirstMoneyTypeSprite(eGameMoneyType type, int data) {
        int amount = data;
        string spriteName = string.Empty;
        if ( type == eGameMoneyType.GOLD ) {
            // For example, 75000 gold falls in the second bracket and shows shop_product_gold_1;
            // zero or less matches no bracket.
            if (0 < amount &&  amount <= 50000){
                spriteName = "shop_product_gold_0";
            } else if(50000 < amount && amount <= 100000){
                spriteName = "shop_product_gold_1";
            } else if(100000 < amount && amount <= 300000){
                spriteName = "shop_product_gold_2";
            } else if(300000 < amount && amount <= 500000){
                spriteName = "shop_product_gold_3";
            } else if (500000 < amount && amount <= 1000000) {
                spriteName = "shop_product_gold_4";
            } else if (1000000 < amount) {
                spriteName = "shop_product_gold_5";
            }
        } else if ( type == eGameMoneyType.RUBY ) {
            // For example, 45 rubies give shop_product_ruby_2.
            if(0 < amount && amount <= 11){
                spriteName = "shop_product_ruby_0";
            } else if(11 < amount && amount <= 33){
                spriteName = "shop_product_ruby_1";
            } else if(33 < amount && amount <= 60){
                spriteName = "shop_product_ruby_2";
            } else if(60 < amount && amount <= 130){
                spriteName = "shop_product_ruby_3";
            } else if(130 < amount && amount <= 280){
                spriteName = "shop_product_ruby_4";
            } else if(280 < amount && amount <= 750){
                spriteName = "shop_product_ruby_5";
            } else if(750 < amount){
                spriteName = "shop_product_ruby_6";
            }
        } else if ( type == eGameMoneyType.THEME ) {
            if ( packageInfo == null ) {
                Debug.LogError( "packageInfo == null" );
            }
            int themeIndex = 1;
            // The loop has no break, so the last theme entry's data is used; with no theme entry
            // the index stays 1.
            for (int i = 0; i < packageInfo.package_data_list.Count; i++ ) {
                if ( packageInfo.package_data_list [ i ].type == eGameMoneyType.THEME ) {
                    themeIndex = packageInfo.package_data_list [ i ].data;
                }
            }
            
            ThemeData themeData = ReceivedData.inst.gameConfig.getThemeFromIdx(themeIndex);
            SetThemeMascot( themeData );

            // themeMascotSprite now refers to the sprite SetThemeMascot just created, so this
            // shows the new mascot while the money sprite is hidden.
            themeMascotSprite.gameObject.SetActive( true );
            firstMoneyTypeSprite.gameObject.SetActive( false );

            // A name is still set on the hidden money sprite so the final SetSprite call has one.
            spriteName = "shop_product_gold_0";
        } else {
            Debug.LogError( "type error = " + type );
            spriteName = "shop_product_gold_0";
        }

        firstMoneyTypeSprite.SetSprite( spriteName );

    }

    private void SetThemeMascot( ThemeData themeData ) {
        // Loads the mascot thumbnail at 154 by 130 from the mascot directory, then puts it on
        // layer 16 under themeMascotTransform.
        string path = gpGlobalPath.__Dir__Thumbnail__Mascot + themeData.mascot_image;
        tk2dSprite mascotSprite = ThumbnailMgr.GetThumbnail( path, 154, 130 );

        mascotSprite.gameObject.layer = 16;

        mascotSprite.transform.parent = themeMascotTransform;
        mascotSprite.transform.localPosition = new Vector3( 0, 0, -1 );

        mascotSprite.gameObject.transform.localScale = new Vector3( 1f, 1f, 1f );

        // The transform scale stays 1 while the sprite's own scale halves its drawn size.
        mascotSprite.scale = new Vector3( 0.5f, 0.5f, 0.5f );

        // Replaces the serialized reference so the later SetActive calls act on this new sprite.
        this.themeMascotSprite = mascotSprite;
    }

    /// <summary>
    /// messageIndex is not read; any buy button opens the same package tab.
    /// </summary>
    void OnClickBuyButton(int messageIndex) {
        MainSystemManager.RemovePrefab( MainSystemManager.PREFAB_INDEX.SUPERBAND_PACKAGE_POPUP );
        MainSystemManager.RemovePrefab( MainSystemManager.PREFAB_INDEX.SPECIAL_PACKAGE_POPUP );
        MainSystemManager.RemovePrefab( MainSystemManager.PREFAB_INDEX.STARTER_PACKAGE_POPUP );
        
        GameObject chargeShopPopupGo = MainSystemManager.LoadPrefab( MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP );
        chargeShopPopupGo.GetComponent<ChargeShopPopup>().Init( eChargeTabType.PACKAGE_TAB, null );
    }
}
