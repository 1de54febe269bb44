// Stand-in for 2D Toolkit (headless): sprites keep their collection, sprite id or name, color, scale and size; nothing is drawn.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField]
	private tk2dSpriteCollectionData collection;
	[SerializeField]
	protected Color _color = Color.white;
	[SerializeField]
	protected Vector3 _scale = new Vector3(1f, 1f, 1f);
	[SerializeField]
	protected int _spriteId = 0;
	// The name last asked for, kept when the collection has no such sprite (a blank collection).
	[SerializeField]
	protected string _spriteName;

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set { collection = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public bool FlipX
	{
		get { return _scale.x < 0f; }
		set { _scale.x = value ? -Math.Abs(_scale.x) : Math.Abs(_scale.x); }
	}

	/// <summary>The current sprite's definition; for a sprite the collection does not hold, one that carries only its name.</summary>
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (collection != null && collection.IsValidSpriteId(_spriteId))
			{
				return collection.spriteDefinitions[_spriteId];
			}
			tk2dSpriteDefinition named = new tk2dSpriteDefinition();
			named.name = _spriteName;
			return named;
		}
	}

	public void SetSprite(int newSpriteId)
	{
		_spriteId = newSpriteId;
		_spriteName = (collection != null && collection.IsValidSpriteId(newSpriteId)) ? collection.spriteDefinitions[newSpriteId].name : null;
	}

	/// <summary>Looks the name up in the collection; a name it does not hold is kept as the current name and false is returned.</summary>
	public bool SetSprite(string spriteName)
	{
		int id = collection == null ? -1 : collection.GetSpriteIdByName(spriteName);
		if (id < 0)
		{
			if (collection != null && collection.Count > 0)
			{
				Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			}
			_spriteName = spriteName;
			return false;
		}
		SetSprite(id);
		return true;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		SetSprite(newSpriteId);
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		collection = newCollection;
		return SetSprite(spriteName);
	}

	/// <summary>Local bounds of the current sprite with the sprite's scale applied (empty when the collection does not hold it).</summary>
	public virtual Bounds GetBounds()
	{
		return ScaledBounds(CurrentSprite.boundsData);
	}

	public virtual Bounds GetUntrimmedBounds()
	{
		return ScaledBounds(CurrentSprite.untrimmedBoundsData);
	}

	protected Bounds ScaledBounds(Vector3[] data)
	{
		Vector3 center = data != null && data.Length > 0 ? data[0] : new Vector3(0f, 0f, 0f);
		Vector3 size = data != null && data.Length > 1 ? data[1] : new Vector3(0f, 0f, 0f);
		return new Bounds(
			new Vector3(center.x * _scale.x, center.y * _scale.y, center.z * _scale.z),
			new Vector3(Math.Abs(size.x * _scale.x), Math.Abs(size.y * _scale.y), Math.Abs(size.z * _scale.z)));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
	/// <summary>
	/// A new GameObject with a tk2dSprite showing the region of the texture, in a new one-sprite collection
	/// (on its own GameObject). anchor is in pixels from the region's top left corner.
	/// </summary>
	public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		float unit = 1f / size.pixelsPerMeter;
		tk2dSpriteDefinition definition = new tk2dSpriteDefinition();
		definition.name = texture != null ? texture.name : string.Empty;
		definition.boundsData[0] = new Vector3((region.width * 0.5f - anchor.x) * unit, (anchor.y - region.height * 0.5f) * unit, 0f);
		definition.boundsData[1] = new Vector3(region.width * unit, region.height * unit, 0f);
		definition.untrimmedBoundsData[0] = definition.boundsData[0];
		definition.untrimmedBoundsData[1] = definition.boundsData[1];

		GameObject collectionObject = new GameObject("SpriteFromTexture Collection");
		tk2dSpriteCollectionData data = collectionObject.AddComponent<tk2dSpriteCollectionData>();
		data.spriteDefinitions = new tk2dSpriteDefinition[] { definition };

		GameObject spriteObject = new GameObject("SpriteFromTexture");
		tk2dSprite sprite = spriteObject.AddComponent<tk2dSprite>();
		sprite.SetSprite(data, 0);
		return spriteObject;
	}
}

/// <summary>A sprite with a size of its own (dimensions, in pixels: one pixel is one unit here).</summary>
public abstract class tk2dDimensionedSprite : tk2dBaseSprite
{
	[SerializeField]
	private Vector2 _dimensions = new Vector2(50f, 50f);

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}

	public override Bounds GetBounds()
	{
		return ScaledBounds(new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(_dimensions.x, _dimensions.y, 0f) });
	}

	public override Bounds GetUntrimmedBounds()
	{
		return GetBounds();
	}
}

/// <summary>A sprite drawn at its dimensions.</summary>
public class tk2dSlicedSprite : tk2dDimensionedSprite
{
}

/// <summary>A sprite repeated over its dimensions.</summary>
public class tk2dTiledSprite : tk2dDimensionedSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
}
