// Written from its callers: cheat commands of C2G_RequestAdminOrder (AdminCheater).

public enum eAdminOrder
{
	ChangeGold,
	ChangeRuby,
	ChangeHeart,
	ChangePig,
	GetNextLevel,
	GetGacha,
	GetInGameItem,
	GetDummyMail,
	ClearMailBox,
	ResetFriendReward,
}
