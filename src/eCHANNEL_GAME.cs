// Written from its callers: AudioSystem.ads_efts channel indexes passed as int (same index space as SoundType).

public static class eCHANNEL_GAME
{
	public const int EFFECT = 0;
	public const int STOVE = 1;
}
