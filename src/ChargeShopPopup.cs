/*
 * Shows one of four charge shop pages and mirrors the choice on the TabButton highlights.
 * currentTabType is the shared state: Init or a tab click sets it and toggles the page objects,
 * then TapButtonAction turns off all four highlights and turns on the one that matches. Start
 * calls TapButtonAction so the highlights follow the tab set by Init. A close callback passed to
 * Init runs whenever the component is disabled.
 */
using UnityEngine;

public class ChargeShopPopup : MonoBehaviour
{
	public delegate void delegateOnCloseButton();

	public GameObject diamondTab;
	public GameObject goldTab;
	public GameObject heartTab;
	public GameObject packageTab;
	private GameObject popupCamera;
	
	private eChargeTabType currentTabType;

	private delegateOnCloseButton OnCloseButtonHandler;

	public TabButton tabBtn;

	/// <summary>
	/// Clearing all four highlights first means a tab type outside the four cases leaves none of
	/// them lit.
	/// </summary>
	public void TapButtonAction()
	{
		tabBtn.GoldTab.SetActive(false);
		tabBtn.DiamondTab.SetActive(false);
		tabBtn.HeartTab.SetActive(false);
		tabBtn.PackageTab.SetActive(false);

		switch(currentTabType)
		{
		case eChargeTabType.HEART_TAB:

			tabBtn.HeartTab.SetActive(true);

			break;
			
		case eChargeTabType.GOLD_TAB:

			tabBtn.GoldTab.SetActive(true);

			break;
			
		case eChargeTabType.DIAMOND_TAB:

			tabBtn.DiamondTab.SetActive(true);

			break;
			
		case eChargeTabType.PACKAGE_TAB:

			tabBtn.PackageTab.SetActive(true);

			break;

		default:
			break;
		}
	}

	private void Start()
	{
		TapButtonAction();
	}
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
		// This runs on every disable, not only after the close button. The handler stays stored
		// afterward, so it runs again on each later disable.
		if(OnCloseButtonHandler != null)
		{
			OnCloseButtonHandler();
		}
	}
	
	/// <summary>
	/// The default case hides all four pages. A null callback keeps any handler set by an earlier
	/// Init rather than clearing it. The method returns true on every path.
	/// </summary>
	public bool Init(eChargeTabType tabType, delegateOnCloseButton function = null)
	{
		currentTabType = tabType;
		
		switch(currentTabType)
		{
		case eChargeTabType.HEART_TAB:
			diamondTab.SetActive(false);
			goldTab.SetActive(false);
			heartTab.SetActive(true);
			packageTab.SetActive(false);
			break;
			
		case eChargeTabType.GOLD_TAB:
			diamondTab.SetActive(false);
			goldTab.SetActive(true);
			heartTab.SetActive(false);
			packageTab.SetActive(false);
			break;
			
		case eChargeTabType.DIAMOND_TAB:
			diamondTab.SetActive(true);
			goldTab.SetActive(false);
			heartTab.SetActive(false);
			packageTab.SetActive(false);
			break;

		case eChargeTabType.PACKAGE_TAB:
			diamondTab.SetActive(false);
			goldTab.SetActive(false);
			heartTab.SetActive(false);
			packageTab.SetActive(true);
			break;
			
		default:
			diamondTab.SetActive(false);
			goldTab.SetActive(false);
			heartTab.SetActive(false);
			packageTab.SetActive(false);
			break;
		}

		if(function != null)
		{
			OnCloseButtonHandler = function;
		}
		
		return true;
	}
	
	/// <summary>
	/// 정보팝업 닫기 버튼 선택.
	/// </summary>
	public void OnClickCloseButton()
	{
		// The close handler is not called here; it runs from OnDisable.
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.CHARGE_SHOP_POPUP);
	}
	
	/// <summary>
	/// 다이아 탭 선택.
	/// </summary>
	public void OnClickDiamondTab()
	{
		diamondTab.SetActive(true);
		goldTab.SetActive(false);
		heartTab.SetActive(false);
		packageTab.SetActive(false);
		// currentTabType must be set before TapButtonAction runs, because that method reads it to
		// choose the highlight.
		currentTabType = eChargeTabType.DIAMOND_TAB;
		TapButtonAction();
	}
	
	/// <summary>
	/// 골드 탭 선택.
	/// </summary>
	public void OnClickGoldTab()
	{
		diamondTab.SetActive(false);
		goldTab.SetActive(true);
		heartTab.SetActive(false);
		packageTab.SetActive(false);
		currentTabType = eChargeTabType.GOLD_TAB;
		TapButtonAction();
	}
	
	/// <summary>
	/// 하트 탭 선택.
	/// </summary>
	public void OnClickHeartTab()
	{
		diamondTab.SetActive(false);
		goldTab.SetActive(false);
		heartTab.SetActive(true);
		packageTab.SetActive(false);
		currentTabType = eChargeTabType.HEART_TAB;
		TapButtonAction();
	}

	/// <summary>
	/// 패키지 탭 선택.
	/// </summary>
	public void OnClickPackageTab()
	{
		diamondTab.SetActive(false);
		goldTab.SetActive(false);
		heartTab.SetActive(false);
		packageTab.SetActive(true);
		currentTabType = eChargeTabType.PACKAGE_TAB;
		TapButtonAction();
	}
}
