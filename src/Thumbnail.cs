// The game's thumbnail cache entry (ThumbnailMgr): the file name and the sprite made from it.
public class Thumbnail
{
	public string name;
	public tk2dSprite sprite;
}
