/*
 * A rating popup that plays fireworks at Start. The rate button saves the clicked flag, opens the
 * platform's store page and closes the popup.
 */
using UnityEngine;

public class RatePopup : MonoBehaviour
{
    public FireworkManager manager;

    void Start()
    {
        manager.OnInitialize();

        manager.OnPlay();
    }

    void OnClickRate()
    {
        GameInfo.Instance.isClickedRate = true;
        // The flag is saved before the store page opens, so it persists even if the app is left.
        GameInfo.Save();

        if (GlobalVar.isIPhonePlatform)
        {
            Application.OpenURL("https://itunes.apple.com/app/id<APP_STORE_ID>");
        }
        else if (GlobalVar.isAndroidPlatform)
        {
            Application.OpenURL("market://details?id=<ANDROID_PACKAGE_ID>");
        }
        else
        {
            // Platforms that are neither iPhone nor Android open the same page as iPhone.
            Application.OpenURL("https://itunes.apple.com/app/id<APP_STORE_ID>");
        }
        
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.RATE_POPUP);
    }

    void OnClickCloseButton()
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.RATE_POPUP);
    }
}
