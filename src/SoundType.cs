// Written from its callers: AudioSystem.ads_efts channel indexes (effect 0, lobby 1, coin 2).

public enum SoundType
{
	effect = 0,
	lobby = 1,
	coin = 2,
}
