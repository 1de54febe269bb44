// Written from its callers: mode the server selects (G2C_RequestGameConfigAck.selected_mode).

public enum eModeType
{
	QA = 0,
	LIVE,
}
