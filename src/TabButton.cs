using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity shows and saves these fields in the inspector.
/// </summary>
[Serializable]
public class TabButton{
	public GameObject HeartTab;
	public GameObject GoldTab;
	public GameObject DiamondTab;
	public GameObject PackageTab;
}
