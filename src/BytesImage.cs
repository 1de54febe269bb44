/*
 * Settings holder pairing a byte TextAsset with a target material and a filter mode.
 */
using UnityEngine;

public class BytesImage
{
	public LoadingType loadingType;
	public Material targetMaterial;
	public bool isSharedMaterial = true;
	public TextAsset bytesImage;
	public FilterMode filter = FilterMode.Bilinear;
}
