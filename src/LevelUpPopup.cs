using UnityEngine;

public class LevelUpPopup : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region ClickEvent
    /// <summary>
    /// Both buttons only close the popup; no level-up is applied here.
    /// </summary>
    public void OnClickYesButton()
    {
        Debug.Log("LevelUpPopup.OnClickYesButton()");
        this.gameObject.SetActive(false);
    }

    public void OnClickNoButton()
    {
        Debug.Log("LevelUpPopup.OnClickNoButton()");
        this.gameObject.SetActive(false);
    }
    #endregion
}
