// Written from its callers: result code compared as int (FriendsSearch); success is 0 as in eResultCode.

public enum NET_CODE
{
	RESULT_SUCCESS = 0,
}
