// Written from its callers: server result codes; the four success names are one value.

public enum eResultCode
{
	SUCCESS = 0,
	RESULT_SUCCESS = 0,
	RESULT_OK = 0,
	R_OK = 0,
	INVALID_ERROR = 1,
	VERSION_NOT_MATCHED = 2,
	INVALID_COUNTRY = 3,
	STILL_GET_COOL_TIME = 4,
	N_ENOUGH_GOLD = 5,
	N_ENOUGH_RUBY = 6,
	N_ENOUGH_TICKET = 7,
	ALREADY_REGISTED = 8,
	DELETED_FRIEND = 9,
	INVALID_MAIL = 10,
}
