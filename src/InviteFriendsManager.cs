/*
 * Holds the current invite count and reward fields. On Start it appends three ruby reward tiers,
 * keyed by invite count, to the serialized reward list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InviteFriendsManager : MonoBehaviour
{

	[System.Serializable]
	public class InviteReward
	{
		public int inviteCount;
		public eGameMoneyType rewardType;
		public int rewardValue;
	}

	public int currentInviteCount;
	public int currentReward;

	public List<InviteReward> inviteRewardList = new List<InviteReward>();

	/// <summary>
	/// Adds the tiers in ascending invite count: 10 invites give 5 rubies, 20 give 20 and 30 give
	/// 50. It appends rather than replacing, so any entries set in the Inspector stay ahead of
	/// these three.
	/// </summary>
	void InitInviteReward()
	{
		InviteReward firstReward = new InviteReward();
		firstReward.inviteCount = 10;
		firstReward.rewardType = eGameMoneyType.RUBY;
		firstReward.rewardValue = 5;
		inviteRewardList.Add(firstReward);
		
		InviteReward secondReward = new InviteReward();
		secondReward.inviteCount = 20;
		secondReward.rewardType = eGameMoneyType.RUBY;
		secondReward.rewardValue = 20;
		inviteRewardList.Add(secondReward);
		
		InviteReward thirdReward = new InviteReward();
		thirdReward.inviteCount = 30;
		thirdReward.rewardType = eGameMoneyType.RUBY;
		thirdReward.rewardValue = 50;
		inviteRewardList.Add(thirdReward);

	}


	void Start ()
	{
		InitInviteReward();
	}

	bool CheckCondition()
	{

		return false;
	}

	void Update ()
	{

	}
}
