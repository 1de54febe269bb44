// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_FriendProfileInfo
{
	public UserProfileInfo userProfileInfo;
	public int status;
	public bool isAlreadySend;
}
