// Stand-in for 2D Toolkit (headless): sprite collections, sprite definitions and the collection size of sprites made from textures.
using UnityEngine;

/// <summary>One sprite of a collection: its name and its bounds (center, size) in local units.</summary>
public class tk2dSpriteDefinition
{
	public string name;
	public Vector3[] boundsData = new Vector3[2];
	public Vector3[] untrimmedBoundsData = new Vector3[2];
}

/// <summary>A sprite collection. A blank one (no definitions) is what the absent assets give headless.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int Count
	{
		get { return spriteDefinitions == null ? 0 : spriteDefinitions.Length; }
	}

	public bool IsValidSpriteId(int id)
	{
		return id >= 0 && id < Count && spriteDefinitions[id] != null;
	}

	/// <summary>The id of the sprite with that name, or -1.</summary>
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < Count; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
			{
				return i;
			}
		}
		return -1;
	}
}

/// <summary>How many pixels of a texture make one world unit.</summary>
public class tk2dSpriteCollectionSize
{
	public float pixelsPerMeter = 1f;

	/// <summary>Pixel perfect for a tk2dCamera: one pixel is one unit.</summary>
	public static tk2dSpriteCollectionSize ForTk2dCamera()
	{
		tk2dSpriteCollectionSize size = new tk2dSpriteCollectionSize();
		size.pixelsPerMeter = 1f;
		return size;
	}
}
