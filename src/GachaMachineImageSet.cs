/*
 * Tints every sprite, sliced sprite and text of a gacha machine gray, or back to white. The two
 * methods walk the same three arrays; all three must be assigned, because each loop reads Length.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GachaMachineImageSet
{
	public tk2dSprite[] spriteImages;
	public tk2dSlicedSprite[] slicedImages;
	public Text[] texts;

	public void DoGrayColor()
	{
		int count;
		count = spriteImages.Length;
		for(int i = 0; i < count; i++)
		{
			spriteImages[i].color = Color.gray;
		}
		
		count = slicedImages.Length;
		for(int i = 0; i < count; i++)
		{
			slicedImages[i].color = Color.gray;
		}
		
		count = texts.Length;
		for(int i = 0; i < count; i++)
		{
			texts[i].color = Color.gray;
		}
	}
	
	public void DoOriginalColor()
	{
		int count;
		count = spriteImages.Length;
		for(int i = 0; i < count; i++)
		{
			// White is the neutral tint, so each element shows its own colors again.
			spriteImages[i].color = Color.white;
		}
		
		count = slicedImages.Length;
		for(int i = 0; i < count; i++)
		{
			slicedImages[i].color = Color.white;
		}
		
		count = texts.Length;
		for(int i = 0; i < count; i++)
		{
			texts[i].color = Color.white;
		}
	}
}
