using UnityEngine;

public class ThemeRewardPopup : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Only action is closing; no reward is granted here.
    /// </summary>
    public void OnClickConfirmButton()
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.THEME_REWARD_POPUP);
    }
}
