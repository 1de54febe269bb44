/*
 * Loads "<name>.png" through FileManager, decodes it into an RGBA32 texture and wraps it in a tk2d
 * sprite whose anchor is the texture centre. GetThumbnail builds a fresh sprite per call, while
 * AddThumbnail stores the sprite in a static list under its name, and GetThumbnailByList returns
 * clones of that stored sprite. The list is shared by all callers for the life of the program.
 */
using System;
using System.Collections.Generic;

public class ThumbnailMgr
{
    /// <summary>
    /// Cached name/sprite pairs, searched in insertion order, so with duplicate names the first
    /// added wins.
    /// </summary>
    private static List<Thumbnail> thumbnailList = new List<Thumbnail>();

    public static tk2dSprite GetThumbnail(string name)
	{
		return ThumbnailMgr.GetThumbnail(name, 320, 320);
	}

	public static tk2dSprite GetThumbnail(string name, int width, int height)
	{
		byte[] data = FileManager.Instance.LoadBytesFromFilePath(name + ".png");
		UnityEngine.Texture2D texture2D = new UnityEngine.Texture2D(width, height, UnityEngine.TextureFormat.RGBA32, false);
		// LoadImage resizes the texture to the decoded image, so the width and height passed in
		// only size the empty texture.
		texture2D.LoadImage(data);
		tk2dSpriteCollectionSize tk2dCameraCollectionSize = tk2dSpriteCollectionSize.ForTk2dCamera();
		// The anchor uses integer division: a 321-pixel-wide image gets an x anchor of 160, not
		// 160.5.
		UnityEngine.GameObject thumbObject = tk2dSprite.CreateFromTexture(texture2D, tk2dCameraCollectionSize, new UnityEngine.Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), new UnityEngine.Vector2((float)(texture2D.width / 2), (float)(texture2D.height / 2)));
		thumbObject.name = "musicSprite";
		texture2D = null;
		// Parenting the generated sprite collection under the sprite object makes it move and get
		// destroyed together with the sprite.
		thumbObject.GetComponent<tk2dSprite>().Collection.gameObject.transform.parent = thumbObject.transform;
		return thumbObject.GetComponent<tk2dSprite>();
	}

    // 리스트에 추가 했다가 받아 오는 부분
    public static void AddThumbnail(string name)
	{
		byte[] data = FileManager.Instance.LoadBytesFromFilePath(name + ".png");
		UnityEngine.Texture2D texture2D = new UnityEngine.Texture2D(320, 320, UnityEngine.TextureFormat.RGBA32, false);
		texture2D.LoadImage(data);
		tk2dSpriteCollectionSize tk2dCameraCollectionSize = tk2dSpriteCollectionSize.ForTk2dCamera();
		UnityEngine.GameObject thumbObject = tk2dSprite.CreateFromTexture(texture2D, tk2dCameraCollectionSize, new UnityEngine.Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), new UnityEngine.Vector2((float)(texture2D.width / 2), (float)(texture2D.height / 2)));
		thumbObject.name = "musicSprite";
		texture2D = null;
		thumbObject.GetComponent<tk2dSprite>().Collection.gameObject.transform.parent = thumbObject.transform;
        // The original sprite object stays in the scene as the template for later clones.
        Thumbnail thumb = new Thumbnail();
        thumb.name = name;
        thumb.sprite = thumbObject.GetComponent<tk2dSprite>();
        thumbnailList.Add(thumb);
	}

    public static tk2dSprite GetThumbnailByList(string name)
    {
        foreach (Thumbnail thumb in thumbnailList)
        {
            if (thumb.name == name)
            {
                // Each match yields a new clone placed at (0, -1500); the cached template itself
                // is never handed out.
                UnityEngine.GameObject tempThumb = UnityEngine.Object.Instantiate(thumb.sprite.gameObject, new UnityEngine.Vector3(0f, -1500f), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                return tempThumb.GetComponent<tk2dSprite>();
            }
        }

        // A name that was never added returns null, so callers must check.
        return null;
    }

    public static void ClearThumbnailByList()
    {
    }
}
