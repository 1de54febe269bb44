// Written from its callers: type of G2C_RequestGameResultAck.change_tier (no value is named).

public enum eChangeTier
{
}
