/// <summary>
/// What a GameItemTemplate slot asks of its shop.
/// </summary>
public interface GameItemShopDelegate
{
	void OnOpenItemBuyPopup(eGameItemType __idx);
	void OpenMusicChoicePopup();
	void RefreshCost();
	void setItemDescribed(eGameItemType idx);
}
