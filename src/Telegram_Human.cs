// Written from its callers: telegram messages of Human (compared with the int Retro_Telegram.msg; keys 1/2 of Retro_FSM_test send 0/1).

public static class Telegram_Human
{
	public static class TELEGRAM_TYPE
	{
		public const int MOVE = 0;
		public const int DANCE = 1;
	}
}
