// The game's item/background slot of a theme: index, type and where it is drawn.
using System;
using UnityEngine;

[Serializable]
public class SlotInfo
{
	public int slotIdx;
	public int itemType;
	public Vector3 position;
	public Vector3 dimention;
	public Vector3[] multiPositions;
}
