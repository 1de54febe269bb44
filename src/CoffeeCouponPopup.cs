using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a coupon code; ProcessUse fills codeText after loading the popup.
/// </summary>
public class CoffeeCouponPopup : MonoBehaviour {

    public Text codeText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClickCloseButton()
    {
        Debug.Log("OnClickCloseButton() called");
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.COFFEE_COUPON_POPUP);
    }
}
