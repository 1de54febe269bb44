/*
 * Serializable data for a theme's background: a theme id and a list of sprite entries. Each entry
 * stores sprite and collection names, a type, position, size, border insets, a manual depth flag
 * and animation settings. Vectors are kept as separate float fields.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ThemeDataBase
{
	public int themeID = 0;
	public List<ThemeBgItemInfo> themeBgItemInfos;
}

[Serializable]
public class ThemeBgItemInfo
{
	public string spriteName;
	public string collectionName;
	public int spriteType;

	public float vec3PosX;
	public float vec3PosY;
	public float vec3PosZ;

	public float vec2DimentionX;
	public float vec2DimentionY;

	public float vec4Border_Left;
	public float vec4Border_Right;
	public float vec4Border_Top;
	public float vec4Border_Bottom;

	public bool isManuallyDepth;

	public int animationType;
	public string animationName;
	public float AddPosition_Y;

	/// <summary>
	/// Copies values field by field from another entry, so the two do not share a reference.
	/// isManuallyDepth is not copied and keeps its old value.
	/// </summary>
	public void SetData(ThemeBgItemInfo bgItem)
	{
		this.spriteName = bgItem.spriteName;
		this.collectionName = bgItem.collectionName;
		this.spriteType = bgItem.spriteType;
		
		this.vec3PosX = bgItem.vec3PosX;
		this.vec3PosY = bgItem.vec3PosY;
		this.vec3PosZ = bgItem.vec3PosZ;

		this.vec2DimentionX = bgItem.vec2DimentionX;
		this.vec2DimentionY = bgItem.vec2DimentionY;

		this.vec4Border_Left = bgItem.vec4Border_Left;
		this.vec4Border_Right = bgItem.vec4Border_Right;
		this.vec4Border_Top = bgItem.vec4Border_Top;
		this.vec4Border_Bottom = bgItem.vec4Border_Bottom;
		this.animationType = bgItem.animationType;
		this.animationName = bgItem.animationName;
		this.AddPosition_Y = bgItem.AddPosition_Y;
	}
}
