/*
 * A popup that can close itself, or close itself and open the friends popup instead, calling Init
 * on that popup's Friends component.
 */
using UnityEngine;

public class GetKeyPopup : MonoBehaviour
{
    public GameObject btnRequest;
    public AudioClip wavComingSoon;

    public tk2dSlicedSprite imgBG;

    void Start()
    {
		btnRequest.SetActive(true);
    }

    void OnClickCloseButton()
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.GET_KEY_POPUP);
    }

    void OnClickRequest()
    {
        // Closes this popup before the friends prefab loads.
        OnClickCloseButton();

        Debug.LogWarning("친구 팝업 열고 하트 요청하기 탭 보여주자.");

        GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.FRIENDS_POPUP);
        obj.GetComponent<Friends>().Init();
    }
}
