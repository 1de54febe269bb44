// Written from its callers: server mode; the default (QA) is the one that shows the admin button (SettingPopup).

public enum eServerMode
{
	QA = 0,
	REVIEW,
	LIVE,
}
