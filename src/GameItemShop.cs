/*
 * Runs the pre-game item shop. It lays out three item slots, lets the player pick items, and
 * drives the server handshake that starts a game. Pressing play either sends a theme music
 * request, whose reply picks the song, or skips that request when the music choice item is
 * selected. Both paths end in a game start request; its success reply spends items locally,
 * updates hearts and loads the game scene. Network handlers are live only between OnEnable and
 * OnDisable, and selection state lives in GameItemManager's configs, which GameItemTemplate writes
 * and this class reads when it builds packets.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using BRIVONOR;
using BRIVONOR.Util;
using LitJson;
using UnityEngine.UI;

public class GameItemShop : MonoBehaviour, GameItemShopDelegate
{
    private const int MAX_ITEM_COUNT = 3;
    private const string GET_TEXT_SelectedItemDescribed = "txtSelectedItemDescribed_";
    private const string GET_TEXT_SelectedItemName = "txtSelectedItemName_";

    public delegate void PopupCloseDelegate(bool isSelected);
    public delegate void MusicSelectDelegate();

    /// <summary>
    /// Purchase popup shown over the shop; it is hidden on enable and opened for a specific item by
    /// OnOpenItemBuyPopup.
    /// </summary>
    public GameItemBuyPopup gameItemBuyPopup;

    /// <summary>
    /// Both delegates are bound in CreateItems to the music choice slot; PopupCloseDelegate binds
    /// to its SwapSelectedState(bool) overload, so CloseMusicChoicePopup deselects that slot.
    /// </summary>
    public PopupCloseDelegate popupCloseDelegate = null;
    public MusicSelectDelegate musicSelectDelegate = null;

    public GameItemTemplate itemTemplate;
    public GameObject itemBoxParents;
    public List<GameItemTemplate> items;
    public UnityEngine.UI.Text txtSelectedItemName;
    public UnityEngine.UI.Text txtSelectedItemDescribed;
    public UnityEngine.UI.Text txtCostGold;
    public UnityEngine.UI.Text txtCostHeart;

    /// <summary>
    /// Read by CheckCost; the heart cost is checked against the TICKET money type.
    /// </summary>
    private int purchaseCostGold;
    private int purchaseCostRuby;
    private int purchaseCostHeart;

    #region OnEnable
    private void OnEnable()
    {
        if (gameItemBuyPopup != null)
        {
            gameItemBuyPopup.gameObject.SetActive(false);

        }

        // Handlers registered here are removed in OnDisable, so replies that arrive while the shop
        // is inactive do not reach it.
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestThemeMusicSelectAck>(OnG2C_RequestThemeMusicSelectHandler);
        BRIVONOR.Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestGameStartAck>(OnG2C_RequestGameStartAckHandler);
    }
    #endregion

    /// <summary>
    /// Stays true unless Game() clears it just before switching to the game prefab; OnDisable uses
    /// it to tell entering a game apart from closing the shop.
    /// </summary>
    private bool _isCloseClick = true;
    #region OnDisable
    private void OnDisable()
    {
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestThemeMusicSelectAck>(OnG2C_RequestThemeMusicSelectHandler);
        BRIVONOR.Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestGameStartAck>(OnG2C_RequestGameStartAckHandler);

        // Closing the shop discards the music selection and replay state held in GlobalVar;
        // entering a game keeps that state.
        if (_isCloseClick)
        {
            UnityEngine.Debug.LogError("Click Close()");

            GlobalVar.musicLevel = 0;
            GlobalVar.musicMessageIndex = 0;
            GlobalVar.isMusicSelectEnabled = false;
            GlobalVar.isPlayAgain = false;
        }
        else
        {
            UnityEngine.Debug.LogError("Click Play()");
        }
    }
    #endregion

    #region Start
    private void Start()
    {
        if (itemTemplate == null)
        {
            UnityEngine.Debug.LogError("itemTemplate is Null");
            return;
        }

        // The indicator covers setup. SetAutoSelectOfAll runs before CreateItems so that each
        // slot's Init sees the resulting selection flags.
        Indicator.inst.View(null, true);

        GameItemManager.inst.SetAutoSelectOfAll();

        SetItemDescribed();

        CreateItems();

        Indicator.inst.Hide();
    }
    #endregion

    #region OnClickEscape
    public void OnClickEscape()
    {
        // Escape closes the buy popup first if it is open, and closes the shop only when no popup
        // is showing.
        if(gameItemBuyPopup.isActive)
        {
            gameItemBuyPopup.OnClickedClose();
            return;
        }

        OnClickCloseButton();
    }
    #endregion

    #region SetItemDescribed
    private void SetItemDescribed()
    {
        // Shows the text for key index 0 as the default, before any item is picked.
        txtSelectedItemName.text = TextManager.GetText(GET_TEXT_SelectedItemName + ((int)0));
        txtSelectedItemDescribed.text = TextManager.GetText(GET_TEXT_SelectedItemDescribed + ((int)0));
    }
    #endregion

    #region OpenMusicCloicePopup
    public void CloseMusicChoicePopup()
    {
        if (popupCloseDelegate != null)
        {
            popupCloseDelegate(false);
        }
    }

    public void SelectedMusic()
    {
        if (musicSelectDelegate != null)
        {
            musicSelectDelegate();
        }
    }
    #endregion

    #region OnOpenItemBuyPopup
    /// <summary>
    /// RefreshItemState is registered as the close callback before Init, so slot images and counts
    /// refresh after the popup closes.
    /// </summary>
    public void OnOpenItemBuyPopup(eGameItemType __idx)
    {
        // 팝업 오픈
        if (gameItemBuyPopup != null)
        {
            gameItemBuyPopup.gameObject.SetActive(true);
            gameItemBuyPopup.SetCloseCallBack(RefreshItemState);
            gameItemBuyPopup.Init(__idx);
        }
        else
        {
            Debug.LogError("gameItemBuyPopup is null.");
        }
    }
    #endregion

    #region OpenMusicChoicePopup
    public void OpenMusicChoicePopup()
    {
        GameObject musicChoicePopupObj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.MUSIC_CHOICE_POPUP);
        MusicChoicePopup musicChoicePopup = musicChoicePopupObj.GetComponent<MusicChoicePopup>();
        musicChoicePopup.Init(this);
    }
    #endregion

    #region RefreshCost
    public void RefreshCost()
    {
    }
    #endregion

    #region CheckCost
    public bool CheckCost()
    {
        // Returns false at the first currency that isn't enough; all three checks must pass.
        if (ReceivedData.inst.myData.CheckEnoughCost(eGameMoneyType.GOLD, purchaseCostGold) == false)
        {
            return false;
        }
        if (ReceivedData.inst.myData.CheckEnoughCost(eGameMoneyType.RUBY, purchaseCostRuby) == false)
        {
            return false;
        }
        if (ReceivedData.inst.myData.CheckEnoughCost(eGameMoneyType.TICKET, purchaseCostHeart) == false)
        {
            return false;
        }

        return true;
    }
    #endregion

    #region CreateItems
    public void CreateItems()
    {
        // Slots sit in one row 188 units apart. x runs -184, 4, 192 while y stays at 267, and z is
        // kept from the template.
        float objRange = 188;
        float objHeight = 207;
        float startOffsetX = -objRange + 4;
        float startOffsetY = objHeight + 60;
        float offsetX = startOffsetX;
        float offsetY = startOffsetY;
        for (int i = 0; i < MAX_ITEM_COUNT; i++)
        {
            GameItemTemplate itemObj = Instantiate(itemTemplate) as GameItemTemplate;
            itemObj.gameObject.transform.parent = itemBoxParents.transform;
            itemObj.gameObject.transform.localPosition = new Vector3(offsetX, offsetY, itemTemplate.gameObject.transform.localPosition.z);
            // Slot i shows item type i + 1, so the row covers types 1 to 3.
            GameItemManager.GameItemConfig config = GameItemManager.inst.GetItemConfigFromIdx((eGameItemType)(i + 1));

            // A missing config still produces a disabled slot and still advances x, so the
            // remaining slots keep their positions.
            if (config == null)
            {
                itemObj.Disable();
                items.Add(itemObj);
                offsetX += objRange;
                continue;
            }

            itemObj.idx = config.itemType;

            itemObj.Init(this, config.itemType);

            if(config.itemType == eGameItemType.MUSIC_CHOICE)
            {
                popupCloseDelegate = itemObj.SwapSelectedState;
                musicSelectDelegate = itemObj.ShowMusicAlbum;
            }

            items.Add(itemObj);
            offsetX += objRange;
        }
        // The template is hidden only after the loop, because each Instantiate copies the
        // template's active state.
        RefreshItemState();
        itemTemplate.gameObject.SetActive(false);
    }
    #endregion

    #region RefreshItemState
    private void RefreshItemState()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].RefreshImageState();
            items[i].RefreshItemCount();

            // A selected music choice slot with no album image has no song chosen yet, so the
            // music choice popup is opened again.
            if (items[i].getSelectState() == true
                && items[i].idx == eGameItemType.MUSIC_CHOICE
                && items[i]._musicAlbumImage == null)
            {
                OpenMusicChoicePopup();
            }
        }
    }
    #endregion

    #region setItemDescribed
    public void setItemDescribed(eGameItemType idx)
    {
        string selectedItemDescribed = TextManager.GetText(GET_TEXT_SelectedItemDescribed + ((int)idx).ToString());
        string selectedItemName = TextManager.GetText(GET_TEXT_SelectedItemName + ((int)idx).ToString());

        // An empty description clears only the description text and leaves the name as it was.
        if (string.IsNullOrEmpty(selectedItemDescribed))
        {
            txtSelectedItemDescribed.text = string.Empty;
            return;
        }

        if (string.IsNullOrEmpty(selectedItemName))
        {
            txtSelectedItemName.text = string.Empty;
        }

        txtSelectedItemName.text = selectedItemName;
        txtSelectedItemDescribed.text = selectedItemDescribed;
    }
    #endregion

    #region OnClickPlayButton
    void OnClickPlayButton()
    {
        SendPacket_C2G_RequestPurchaseGameItem();
    }
    #endregion

    #region SendPacket_C2G_RequestPurchaseGameItem
    private void SendPacket_C2G_RequestPurchaseGameItem()
    {
        // Gathers every selected config. Selecting the music choice item, alone or together with
        // other items, sets the flag.
        List<eGameItemType> useItemList = new List<eGameItemType>();
        bool onlyMusicChoiceItemUsed = false;
        for (int i = 0; i < GameItemManager.inst.gameItemConfigs.Count; ++i)
        {
            GameItemManager.GameItemConfig config = GameItemManager.inst.gameItemConfigs[i];
            if (config.isSelected)
            {
                if (config.itemType == eGameItemType.MUSIC_CHOICE)
                {
                    onlyMusicChoiceItemUsed = true;
                }

                Debug.LogWarning("장착한 아이템 idx : " + config.itemType);
                useItemList.Add(config.itemType);
            }
        }

        // With nothing selected, the server is asked to pick a song for the theme.
        if (useItemList == null || useItemList.Count == 0)
        {
            Debug.LogWarning("아이템을 장착하지 않고 시작합니다.");
            SendPacket_C2G_RequestThemeMusicSelect();
            return;
        }

        // The music choice path skips the server request. It uses the player's song from
        // GlobalVar.musicMessageIndex with half mode off, stores that song and mode as the
        // previous values for a replay, and then sends the start request.
        if (onlyMusicChoiceItemUsed)
        {
            GlobalVar.currMusicIndex = GlobalVar.musicMessageIndex;
            GlobalVar.prevMusicIndex = GlobalVar.currMusicIndex;

            KeySetting.isHalf = false;
            GlobalVar.prevKeySettingIsHalf = KeySetting.isHalf;
            KeySetting.SetDifficulty(GlobalVar.getGameDifficulty());

            Debug.LogWarning("KeySetting.isHalf = " + KeySetting.isHalf);

            SendPacket_G2C_RequestThemeMusicSelectCallBack();
        }
        else
        {
            SendPacket_C2G_RequestThemeMusicSelect();
        }
    }
    #endregion

    #region SendPacket_C2G_RequestThemeMusicSelect
    private void SendPacket_C2G_RequestThemeMusicSelect()
    {
        C2G_RequestThemeMusicSelect packet = new C2G_RequestThemeMusicSelect();

        packet.theme_idx = DataManager.inst.themeIdx;

        BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
        // The indicator stays up until OnG2C_RequestGameStartAckHandler hides it.
        Indicator.inst.View(null, true);


    }
    #endregion

    #region OnG2C_RequestThemeMusicSelectHandler
    private void OnG2C_RequestThemeMusicSelectHandler(G2C_RequestThemeMusicSelectAck packet)
    {
        UnityEngine.Debug.Log("OnG2C_RequestThemeMusicSelectHandler() - music_idx = " + packet.music_idx);

        // Without a player-chosen song, a replay restores the previous song and half mode.
        // Otherwise the server's music_idx and array_count set the song and difficulty, and half
        // mode is turned on.
        if (!GlobalVar.isMusicSelectEnabled)
        {
            if (GlobalVar.isPlayAgain)
            {
                GlobalVar.currMusicIndex = GlobalVar.prevMusicIndex;
                KeySetting.isHalf = GlobalVar.prevKeySettingIsHalf;
            }
            else if (!GlobalVar.isPlayAgain)
            {
                GlobalVar.currMusicIndex = packet.music_idx;
                KeySetting.SetDifficulty((KeySetting.E_Difficulty)packet.array_count);

                KeySetting.isHalf = true;
            }

            // The level is read for packet.music_idx even on a replay, with array_count as the
            // index into level; an array_count of 2 takes level[2].
            MusicData musicData = ReceivedData.inst.gameConfig.getMusic(packet.music_idx);

            if (musicData != null)
            {
                GlobalVar.musicLevel = (byte)musicData.level[(int)packet.array_count];
                Debug.LogWarning("TapJoy : setLevel CALL");
                NativeCall_TapJoy.Instance.setUserLevel(GlobalVar.musicLevel.ToString());
                Debug.LogWarning("TapJoy : setLevel END");
            }
            else
            {
                UnityEngine.Debug.LogError("뮤직데이터 level 에러. \narray_count" + packet.array_count);
                GlobalVar.musicLevel = 0;
                Debug.LogWarning("TapJoy : setLevel CALL");
                NativeCall_TapJoy.Instance.setUserLevel(string.Empty);
                Debug.LogWarning("TapJoy : setLevel END");
            }
        }
        else if (GlobalVar.isMusicSelectEnabled)
        {
            // A player-chosen song overrides the reply: its index and the GlobalVar difficulty are
            // used, with half mode off.
            GlobalVar.currMusicIndex = GlobalVar.musicMessageIndex;
            KeySetting.SetDifficulty(GlobalVar.getGameDifficulty());

            KeySetting.isHalf = false;
        }

        // Whatever was picked is saved so that a later replay can restore it.
        GlobalVar.prevMusicIndex = GlobalVar.currMusicIndex;
        GlobalVar.prevKeySettingIsHalf = KeySetting.isHalf;

        Debug.LogWarning("KeySetting.isHalf = " + KeySetting.isHalf);

        SendPacket_G2C_RequestThemeMusicSelectCallBack();
    }
    #endregion

    #region SendPacket_G2C_RequestThemeMusicSelectCallBack
    private void SendPacket_G2C_RequestThemeMusicSelectCallBack()
    {
        C2G_RequestGameStart packet = new C2G_RequestGameStart();

        List<GameItemManager.GameItemConfig> config = GameItemManager.inst.gameItemConfigs;
        packet.use_item_list = new List<eGameItemType>();

        // Ends up holding the itemName of the last selected config, which becomes the second value
        // of the theme tracking event.
        string _musicIndex = string.Empty;
        for (int i = 0; i < config.Count; i++)
        {
            if (config[i].isSelected)
            {
                Debug.Log("Selected item idx: " + config[i].itemType);
                packet.use_item_list.Add(config[i].itemType);

                _musicIndex = config[i].itemName;

                NativeCall_TapJoy.Instance.trackEventItem(((eGameItemType)config[i].itemType).ToString(), GlobalVar.currMusicIndex + "(" + GlobalVar.MusicTitleName + ")", config[i].itemName);
            }
        }

        // The start request carries the selected items, the replay flag, the song and the theme.
        packet.is_replay = GlobalVar.isPlayAgain;
        packet.music_idx = GlobalVar.currMusicIndex;
        packet.theme_idx = DataManager.inst.themeIdx;

        NativeCall_TapJoy.Instance.trackEventPlayMusic(GlobalVar.currMusicIndex + "(" + GlobalVar.MusicTitleName + ")", DataManager.inst.themeIdx + "(" + DataManager.inst.getThemeName() + ")", GlobalVar.currMusicIndex + "(" + GlobalVar.MusicTitleName + ")");
        NativeCall_TapJoy.Instance.trackEventTheme(DataManager.inst.themeIdx + "(" + DataManager.inst.getThemeName() + ")", _musicIndex, DataManager.inst.themeIdx + "(" + DataManager.inst.getThemeName() + ")");

        BRIVONOR.Singleton<Network>.Instance.SendPacket(packet);
    }
    #endregion

    #region OnG2C_RequestGameStartAckHandler
    private void OnG2C_RequestGameStartAckHandler(G2C_RequestGameStartAck packet)
    {
        UnityEngine.Debug.Log("OnG2C_RequestGameStartAckHandler() called");

        Indicator.inst.Hide();
        // Cleared on every reply, success or failure, so the next attempt starts without a
        // player-chosen song.
        GlobalVar.isMusicSelectEnabled = false;

        if (packet.result_code != eResultCode.SUCCESS)
        {
            Debug.LogWarning("packet.result_code:" + packet.result_code);

            // A failure with no tickets left loads the lack-of-key popup; any other failure shows
            // the generic not-enough popup for the result code.
            if (ReceivedData.inst.myData.ticket <= 0)
            {
                GameObject soonEndPopUpObject = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.LACK_OF_KEY_POPUP);
            }
            else
            {
                RetroUtil.inst.NotEnoughtPopup(packet.result_code);
            }
            return;
        }

        // The replay cost in rubies is taken from the local balance only once the server accepts
        // the start.
        if (GlobalVar.isPlayAgain)
        {
            GlobalVar.isPlayAgain = false;
            ReceivedData.inst.myData.AddReserves(eGameMoneyType.RUBY, -ReceivedData.inst.gameConfig.replay_cost);
        }

        Debug.Log("#######################################\n"
            + "packet.ticket: " + packet.ticket + "\n"
            + "packet.ticket_at: " + packet.ticket_at + "\n"
            + "packet.ticket_at_Sync: " + packet.ticket_at.Add(ReceivedData.inst.myData.tsServerTimeSync) + "\n"
            + "#######################################");

        Debug.LogWarning("==========================================="
         + "\npacket.gold:" + packet.gold
         + "\npacket.result_code:" + packet.result_code
         + "\n===========================================");

        HeartSystem.inst.SetRechargedTime(packet.ticket_at);

        Debug.Log("MusicFileAsset = " + GlobalVar.MusicFileAsset);
        Debug.Log("MusicImageAsset = " + GlobalVar.MusicImageAsset);
        Debug.Log("MusicTitleName = " + GlobalVar.MusicTitleName);

        HeartSystem.inst.SetHeart(packet.ticket);

        List<GameItemManager.GameItemConfig> config = GameItemManager.inst.gameItemConfigs;

        // Once the start succeeds, the local amount of each selected item drops by one.
        for (int i = 0; i < config.Count; i++)
        {

            if (config[i].isSelected)
            {
                Debug.Log("--item. idx: " + config[i].itemType);
                GameItemManager.inst.GetItemInfoFromIdx(config[i].itemType).amount--;
            }
        }

        // Game runs after the assets are cached.
        AssetLoadManager.inst.LoadCache(Game);
    }
    #endregion

    void Game()
    {
        // Cleared before ChangePrefab, so that OnDisable keeps the music and replay globals if it
        // runs during the switch.
        _isCloseClick = false;
        Indicator.inst.Hide();
        MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.GAME);
    }

    #region OnClickCloseButton
    void OnClickCloseButton()
    {
        // Set so that OnDisable resets the music and replay globals when the shop is disabled.
        _isCloseClick = true;

        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.GAME_ITEM_SHOP_POPUP);
    }
    #endregion
}
