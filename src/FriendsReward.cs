/*
 * Reward tab that only shows and hides its body and fills a count text with the cached my-friends
 * count and the max text.
 */
using UnityEngine;

public class FriendsReward : FriendsTab {

    public GameObject objBody;
    public UnityEngine.UI.Text txtFriendsCount;

    public override void DoActive()
    {
        base.DoActive();

        objBody.SetActive(true);

        SetFriendsCount();
    }

    public override void DoDective()
    {
        base.DoDective();
        objBody.SetActive(false);
        // Refreshes the count text 0.01 s after the tab is hidden.
        Invoke("SetFriendsCount", 0.01f);
    }

    public override void DoCreateList()
    {
        base.DoCreateList();
    }

    void SetFriendsCount()
    {
        // Uses the request tab's format key with the my-friends count and the max text.
        string format = TextManager.GetText("txtFriendsREQUEST_Body_1");

        string curFriendsSize = "0";
        System.Collections.Generic.List<L_FriendProfileInfo> list = StoveManager.inst.friendStatus.getFriendsFromType(StoveManager.FriendStatus.E_FriendsType._1_MyFriends).list;
        if (list != null)
            curFriendsSize = list.Count.ToString();

        string maxFriendsSize = TextManager.GetText("txtFriendsMAX_COUNT");

        txtFriendsCount.text = string.Format(format, curFriendsSize, maxFriendsSize);
    }

    public override void DoRefresh()
    {
        base.DoRefresh();
    }
}
