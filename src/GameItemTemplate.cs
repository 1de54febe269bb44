/*
 * Drives one item slot in the shop. It shows the item's sprite, cost icon, name and owned count,
 * and turns clicks into selecting, deselecting or buying. Selection is written to the item's
 * config in GameItemManager, and RefreshImageState reads it back from there. The owning shop is
 * reached through the GameItemShopDelegate passed to Init. The music choice slot also opens the
 * song picker and shows the chosen song's album art.
 */
using System.Xml.Serialization;
using UnityEngine;
using System;
using BRIVONOR;
using BRIVONOR.Util;
using LitJson;

public class GameItemTemplate : MonoBehaviour
{
    private GameItemShopDelegate _delegate;
    /// <summary>
    /// Set only by Disable; once it is true, RefreshImageState and RefreshItemCount leave the slot
    /// unchanged.
    /// </summary>
    private bool _isDiabled;
    private bool _isSelected;

    public UnityEngine.UI.Text txtItemName;
    public UnityEngine.UI.Text txtPurchaseValue;
    public UnityEngine.UI.Text txtItemCount;

    public eGameItemType idx;
    public int itemCount;

    public string strItemName;
    /// <summary>
    /// Base sprite name of the background; RefreshImageState appends "_select" to it and to
    /// strItemName.
    /// </summary>
    public string strItemBG;

    public tk2dSprite _purchaseType;
    public tk2dSprite _itemBG;
    public tk2dSprite _itemImage;
    public tk2dSprite _musicAlbumImage;

    public tk2dButton btn;

    public void Init(GameItemShopDelegate __delegate, eGameItemType __idx)
    {
        _delegate = __delegate;

        GameItemManager inst = GameItemManager.inst;
        if (inst != null)
        {
            strItemName = GameItemManager.inst.getItemSpriteName(__idx);
        }
        else
        {
            strItemName = string.Empty;
        }
        strItemBG = _itemBG.CurrentSprite.name;

        string purchaseResourceType;
        GameItemManager.GameItemConfig config = GameItemManager.inst.GetItemConfigFromIdx(__idx);

        if (config == null)
        {
            purchaseResourceType = "Top_gold";
        }
        else
        {
            // NONE, GOLD and any unlisted cost type all show the gold icon; RUBY and TICKET each
            // get their own.
            switch (config.costType)
            {
                case eGameMoneyType.NONE: purchaseResourceType = "Top_gold"; break;
                case eGameMoneyType.RUBY: purchaseResourceType = "Top_ruby"; break;
                case eGameMoneyType.GOLD: purchaseResourceType = "Top_gold"; break;
                case eGameMoneyType.TICKET: purchaseResourceType = "Top_heart"; break;
                default: purchaseResourceType = "Top_gold"; break;
            }

            string ItemName = config.itemName;
            // Spaces in the config name become underscores to form the text key, so "A B" is
            // looked up as "A_B".
            ItemName = ItemName.Replace(" ", "_");
            string ItemNameText = TextManager.GetText(ItemName);
            txtItemName.text = ItemNameText;
        }

        // Music choice always starts unselected, so a song must be picked again each time the slot
        // is set up.
        if(config != null && config.itemType == eGameItemType.MUSIC_CHOICE)
        {
            config.isSelected = false;
        }

        _isSelected = config != null && config.isSelected;

        _purchaseType.SetSprite(purchaseResourceType);
        _itemImage.SetSprite(strItemName);
    }

    /// <summary>
    /// Used for slots whose item has no config. It tints the background 0.7 grey, disables the
    /// button, and hides the images and texts.
    /// </summary>
    public void Disable()
    {
        _isDiabled = true;

        btn.enabled = false;

        _itemBG.color = new UnityEngine.Color(0.7f, 0.7f, 0.7f, 1.0f);

        _itemImage.gameObject.SetActive(false);
        _purchaseType.gameObject.SetActive(false);

        txtItemName.enabled = false;
        txtPurchaseValue.enabled = false;
        txtItemCount.enabled = false;
    }

    public bool getSelectState()
    {
        return _isSelected;
    }

    #region OnClickedItemBox
    public void OnClickedItemBox()
    {
        // 선택 상태이면 선택 상태 제거후 리턴
        if (_isSelected == true)
        {
            SwapSelectedState(false);
            return;
        }

        
        // 구매 팝업
        GameItemManager.GameItemInfo curInfo = GameItemManager.inst.GetItemInfoFromIdx(idx);
        if (curInfo == null)
        {
            Debug.LogError("curInfo is NUll");
            SwapSelectedState(false);
            return;
        }

        // 보유중 상태에서 선택하려는 아이템의 수량이 0 일 경우
        if (curInfo.amount <= 0)
        {
            // With none owned, the gold booster goes straight to the buy question with index 0 and
            // refreshes this slot afterwards; other items open the shop's buy popup.
            if (curInfo.item_idx == eGameItemType.GOLD_BOOSTER)
            {
                GameItemManager.inst.QuestionToBuy(curInfo.item_idx, 0, RefreshState);
            }
            else
            {
                _delegate.OnOpenItemBuyPopup(curInfo.item_idx);
            }
        }
        else
        {
            // 보유중 상태, 보유량 정상일 경우 선택상태 스왑
            SwapSelectedState(true);
        }
    }
    #endregion


    void RefreshState()
    {
        RefreshImageState();
        RefreshItemCount();
    }
    /// <summary>
    /// Asks the shop to refresh costs only after a completed purchase.
    /// </summary>
    private void OpenItemBuyPopupCloseCallBack(bool __isBuy)
    {
        if (__isBuy)
        {
            _delegate.RefreshCost();
        }
    }

    #region 아이템 선택, 선택 해제
    /// <summary>
    /// Flips the flag and applies the new state through the overload below.
    /// </summary>
    public void SwapSelectedState()
    {
        _isSelected = !_isSelected;
        SwapSelectedState(_isSelected);
    }

    public void SwapSelectedState(bool __isSelected)
    {
        _isSelected = __isSelected;
        // RefreshImageState and the start packet both read the config flag, so setting the local
        // field alone would not stick.
        GameItemManager.inst.GetItemConfigFromIdx(idx).isSelected = __isSelected;
        _delegate.setItemDescribed(idx);
        RefreshImageState();

        if (idx == eGameItemType.MUSIC_CHOICE)
        {
            if (__isSelected == true)
            {
                _delegate.OpenMusicChoicePopup();
            }
            else
            {
                // Deselecting music choice destroys any album art and clears the player-chosen
                // song flag.
                if (_musicAlbumImage)
                {
                    Destroy(_musicAlbumImage.gameObject);
                }
                GlobalVar.isMusicSelectEnabled = false;
            }
        }
    }

    /// <summary>
    /// Marks the slot selected without calling SwapSelectedState, so the song picker is not
    /// reopened. It then builds album art for GlobalVar.musicMessageIndex.
    /// </summary>
    public void ShowMusicAlbum()
    {
        _isSelected = true;
        GameItemManager.inst.GetItemConfigFromIdx(idx).isSelected = true;
        _delegate.setItemDescribed(idx);
        RefreshImageState();

        string _folder = gpGlobalPath.__Dir__Thumbnail__Music;
        string _fileName = ReceivedData.inst.gameConfig.getMusic(GlobalVar.musicMessageIndex).image_asset;

        _musicAlbumImage = ThumbnailMgr.GetThumbnail(_folder + _fileName, 60, 60);

        _musicAlbumImage.gameObject.layer = LayerMask.NameToLayer("Popup");
        _musicAlbumImage.transform.position = _itemImage.transform.position;
        // Places the art 5 units below the item image and 1 unit lower in z, then scales it to
        // 0.18.
        _musicAlbumImage.transform.position = new Vector3(_musicAlbumImage.transform.position.x, _musicAlbumImage.transform.position.y - 5.0f, _musicAlbumImage.transform.position.z - 1.0f);
        _musicAlbumImage.transform.localScale = new Vector3(0.18f, 0.18f, 1.0f);
        _musicAlbumImage.transform.parent = _itemImage.transform.parent;

        _musicAlbumImage.gameObject.SetActive(true);
        // Moves the sprite collection object under the album, so destroying the album destroys
        // that object with it.
        _musicAlbumImage.gameObject.GetComponent<tk2dSprite>().Collection.gameObject.transform.parent = _musicAlbumImage.gameObject.transform;
    }

    public void RefreshImageState()
    {
        if (_isDiabled == false && GameItemManager.inst != null
            && GameItemManager.inst.GetItemInfoFromIdx(idx) != null)
        {
            // The check uses the info entry, but the state comes from the config flag; a selected
            // slot whose item sprite is "x" shows sprite "x_select".
            _isSelected = GameItemManager.inst.GetItemConfigFromIdx(idx).isSelected;
            string state;
            if (_isSelected)
            {
                state = "_select";
            }
            else
            {
                state = string.Empty;
            }

            _itemImage.SetSprite(strItemName + state);
            _itemBG.SetSprite(strItemBG + state);
        }
        else
        {
            Debug.LogWarning("Refresh return : " + idx);
        }
    }
    #endregion

    #region RefreshItemCount
    public void RefreshItemCount()
    {
        if (_isDiabled || GameItemManager.inst == null
            || GameItemManager.inst.GetItemInfoFromIdx(idx) == null)
        {
            return;
        }


        // The count shown is the owned amount from GameItemManager's info entry.
        itemCount = GameItemManager.inst.GetItemInfoFromIdx(idx).amount;
        txtItemCount.text = itemCount.ToString();
    }
    #endregion
}
