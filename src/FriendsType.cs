// Written from its callers: friend list position, mapped to E_FriendsType by StoveManager.getFriendsTypeIdx.

public enum FriendsType
{
	_0_MyFriends = 0,
	_1_RequestFriends = 1,
	_2_AdviceFriends = 2,
}
