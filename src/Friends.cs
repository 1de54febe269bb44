using UnityEngine;

/// <summary>
/// The friends popup (FRIENDS_POPUP): four tabs, one shown at a time. Init opens the friend list;
/// the tab buttons switch tabs and the close button removes the popup.
/// </summary>
public class Friends : MonoBehaviour
{
	public FriendsList friendsList;
	public FriendsRequest friendsRequest;
	public FriendsSearch friendsSearch;
	public FriendsReward friendsReward;

	public int curTab { get; private set; }

	private FriendsTab[] tabs;

	public void Init()
	{
		// The cached lists outlive the popup, whose rows go with it: a new popup builds its rows again.
		foreach (StoveManager.FriendStatus.FriendList cached in StoveManager.inst.friendStatus.friendsDatas)
			cached.isInitialized = false;
		tabs = new FriendsTab[] { friendsList, friendsRequest, friendsSearch, friendsReward };
		curTab = -1;
		ShowTab(0);
	}

	/// <summary>Hides the shown tab and shows tab index (0 list, 1 requests, 2 search, 3 reward).</summary>
	public void ShowTab(int index)
	{
		if (tabs == null || index < 0 || index >= tabs.Length || index == curTab)
			return;

		if (curTab >= 0 && tabs[curTab] != null)
			tabs[curTab].DoDective();
		curTab = index;
		if (tabs[curTab] != null)
			tabs[curTab].DoActive();
	}

	void OnClickFriendsList()
	{
		ShowTab(0);
	}

	void OnClickFriendsRequest()
	{
		ShowTab(1);
	}

	void OnClickFriendsSearch()
	{
		ShowTab(2);
	}

	void OnClickFriendsReward()
	{
		ShowTab(3);
	}

	void OnClickClose()
	{
		MainSystemManager.Instance.PlayEffect_Back();
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.FRIENDS_POPUP);
	}
}
