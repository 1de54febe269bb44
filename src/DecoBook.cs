using UnityEngine;

/*************************************************************************************
 *  프로그램명 : Landmark
 * 
 *  프로그램 설명 : 콤보 버튼을 누르면 나타나는 "역핏 도감" 모음창에서 사용되는 프리팹.
 **************************************************************************************/
public class DecoBook : MonoBehaviour
{
    #region callback delegate.

    /// <summary>
    /// Closing removes the book prefab through the main system manager rather than destroying this
    /// object directly.
    /// </summary>
    private void OnClickCloseButton()
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.DECO_BOOK);
    }

    private void OnClickPreview()
    {
    }

    #endregion
}
