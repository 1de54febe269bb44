// Written from its callers: asset bundle ids passed as int to AssetBundlesLoader ("id is always 1 - music", NoteGame).

public static class AssetType
{
	public const int MUSIC = 1;
}
