/*
 * Drives the decoration shop screen, switching between a start view and the deco and visitor
 * category views by toggling GameObjects and buttons. The start view is the state where both
 * category roots are inactive, and the back button tests exactly that. Start gives bgRetro's
 * select, buy and mount methods to the scroll controller as its item handlers. Leaving the deco
 * view or starting the game sends the theme slot packet to the server first.
 */
using UnityEngine;

public class DecoShop : MonoBehaviour
{
    public GameObject deco;                                          // 데코 카테고리
    public GameObject visitor;                                       // 방문객 카테고리
    public GameObject levelUpPopup;                                  // 방문객 카테고리 레벨업 팝업
    public tk2dButton decoButton;                                    // 데코버튼(버튼) : 첫 화면으로 돌아가는 버튼
    public tk2dButton visitorButton;                                 // 방문객 버튼(버튼) : 첫 화면으로 돌아가는 버튼
    public tk2dButton startButton;                                   // 게임 시작(버튼) : 게임 시작하는 버튼
    public tk2dButton decoBuyButton;                                 // 선택 데코 구매버튼
    public tk2dButton decoMountButton;                               // 선택 데코 장착버튼
    public tk2dButton decoUnmountButton;                             // 선택 데코 해제버튼
    public tk2dButton visitorMountButton;                            // 선택 방문객 장착버튼
    public tk2dSlicedSprite visitorMountAlphaSprite;                 // 선택 방문객 장착버튼 비활성
    public tk2dButton visitorLevelUpButton;                          // 선택 방문객 레벨업버튼
    public tk2dSlicedSprite visitorLevelUpAlphaSprite;               // 선택 방문객 레벨업버튼 비활성
    public TextMesh visitorLevelUpMaxText;                           // 최대 방문객 레벨업 레벨 표시
    public tk2dSprite alphaBG;                                       // 배경 가리기

    public TextMesh txtThemeName;                                    // 현재 선택한 테마 이름
    public BG_Retro bgRetro;                                         // 테마배경 스크립트
    public DecoScrollController decoScrollController;                // 스크롤바 스크립트

    /// <summary>
    /// Puts the screen in the start view before any click can arrive: both categories are hidden
    /// and the dimming background is shown.
    /// </summary>
    void Awake()
    {
        deco.SetActive(false);
        visitor.SetActive(false);
        alphaBG.gameObject.SetActive(true);
    }

    /// <summary>
    /// The handlers are given to the controller here, but its item list is built later, on the
    /// first deco click.
    /// </summary>
    void Start()
    {
        decoScrollController.SetSelectItemHandler(bgRetro.SetActiveBySelectedItem, bgRetro.SetBuyItem, bgRetro.SetMountItem);
        txtThemeName.text = DataManager.inst.themeName;
    }

    #region BackButtonClickEvent
    /// <summary>
    /// 뒤로가기 버튼 클릭
    /// </summary>
    public void OnClickBackButton()
    {
        // 처음 화면 일때 : 로비화면으로
        if (deco.activeSelf == false && visitor.activeSelf == false)
        {
            // Back from the start view leaves for the lobby and plays bgRetro's deactivate
            // animation.
            MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOBBY);

            bgRetro.OnDeactiveAnim();
        }
        // 배치/방문객 화면일 때 : 처음 화면으로
        else
        {
            // 데코 화면인 경우
            if (deco.activeSelf == true && visitor.activeSelf == false)
            {
                {
                    //서버에 장착한 배경의 번호 송신
                    ReceivedData.inst.myData.SendPacket_C2G_RequestThemeSlotSet();
                    bgRetro.SetActiveBySelectedItem(-1);
                }
            }
            // Restores the start view. The visitor overlay sprites and the max-level text are left
            // as the visitor view set them.
            deco.SetActive(false);
            visitor.SetActive(false);
            decoButton.gameObject.SetActive(true);
            visitorButton.gameObject.SetActive(true);
            startButton.gameObject.SetActive(true);
            decoBuyButton.gameObject.SetActive(false);
            decoMountButton.gameObject.SetActive(false);
            decoUnmountButton.gameObject.SetActive(false);
            visitorMountButton.gameObject.SetActive(false);
            visitorLevelUpButton.gameObject.SetActive(false);
            alphaBG.gameObject.SetActive(true);
        }
    }
    #endregion

    #region CategoryClickEvents
    /// <summary>
    /// 단장 클릭
    /// </summary>
    public void OnClickDecoButton()
    {
        Debug.Log("DecoShop.OnClickDecoButton() called");

        deco.SetActive(true);
        // The controller's Init returns early after its first run, so reopening the deco view
        // reuses the items already built. The deco root is activated just before.
        decoScrollController.Init();
        visitor.SetActive(false);
        decoButton.gameObject.SetActive(false);
        visitorButton.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);

        decoBuyButton.gameObject.SetActive(true);
        decoMountButton.gameObject.SetActive(false);
        decoUnmountButton.gameObject.SetActive(false);
        visitorMountButton.gameObject.SetActive(false);
        visitorLevelUpButton.gameObject.SetActive(false);

        alphaBG.gameObject.SetActive(false);
        // Next runs after the buttons and background are set for the deco view.
        Next();

    }

    /// <summary>
    /// Setting isSuccess to true keeps the controller's auto-scroll from taking its snap-to-center
    /// path on the first frames after opening, since that path needs isSuccess false.
    /// </summary>
    void Next()
    {
        decoScrollController.isSuccess = true;
        decoScrollController.UpdateItems();
    }

    /// <summary>
    /// 방문객 클릭
    /// </summary>
    public void OnClickVisitorButton()
    {
        // The visitor view shows the mount and level-up buttons with their disabled overlays and
        // max-level text hidden. It keeps the dimming background on, unlike the deco view.
        deco.SetActive(false);
        visitor.SetActive(true);
        decoButton.gameObject.SetActive(false);
        visitorButton.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);

        decoBuyButton.gameObject.SetActive(false);
        decoMountButton.gameObject.SetActive(false);
        decoUnmountButton.gameObject.SetActive(false);
        visitorMountButton.gameObject.SetActive(true);
        visitorMountAlphaSprite.gameObject.SetActive(false);
        visitorLevelUpButton.gameObject.SetActive(true);
        visitorLevelUpAlphaSprite.gameObject.SetActive(false);
        visitorLevelUpMaxText.gameObject.SetActive(false);

        alphaBG.gameObject.SetActive(true);
    }

    public void OnClickVisitorLevelUpButton()
    {
        // levelUpPopup is already a GameObject, so .gameObject returns the same object.
        levelUpPopup.gameObject.SetActive(true);
    }

    public void OnClickPlayButton()
    {
    }

    /// <summary>
    /// 시작 클릭
    /// </summary>
    public void OnClickStartButton()
    {
        // The slot packet goes out before loading. Game is handed to LoadCache as a callback
        // instead of being called here, so the switch to the game prefab is left to the loader.
        ReceivedData.inst.myData.SendPacket_C2G_RequestThemeSlotSet();

        AssetLoadManager.inst.LoadCache(Game);

        bgRetro.OnDeactiveAnim();
    }

    void Game()
    {
        MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GAME);
    }


    #endregion
}
