// Written from its callers: login platform of C2L_Login.

public enum LoginPlattform
{
	PC = 0,
	Stove,
}
