// Stand-in for 2D Toolkit (headless): the tk2dUI layout, mask, progress bar and scrollable area keep their values, and the demo controller base.
using System;
using UnityEngine;

/// <summary>A layout box, kept as its two local corners.</summary>
public class tk2dUILayout : MonoBehaviour
{
	public Vector3 bMin = new Vector3(0f, -1f, 0f);
	public Vector3 bMax = new Vector3(1f, 0f, 0f);

	public Vector3 GetMinBounds()
	{
		return new Vector3(Math.Min(bMin.x, bMax.x), Math.Min(bMin.y, bMax.y), Math.Min(bMin.z, bMax.z));
	}

	public Vector3 GetMaxBounds()
	{
		return new Vector3(Math.Max(bMin.x, bMax.x), Math.Max(bMin.y, bMax.y), Math.Max(bMin.z, bMax.z));
	}
}

public class tk2dUIMask : MonoBehaviour
{
	public Vector2 size = new Vector2(1f, 1f);

	/// <summary>Rebuilds the mask mesh in 2D Toolkit; nothing to build headless.</summary>
	public void Build()
	{
	}
}

public class tk2dUIProgressBar : MonoBehaviour
{
	[SerializeField]
	private float percent = 0f;

	/// <summary>The fill, 0 to 1 (clamped).</summary>
	public float Value
	{
		get { return percent; }
		set { percent = Math.Max(0f, Math.Min(1f, value)); }
	}
}

/// <summary>A scroll view. Nothing swipes headless, so isScrolling stays false unless set.</summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public bool allowSwipeScrolling = true;

	// Local changes to 2D Toolkit.
	public bool isScrolling = false;
	public bool isTouchLock = false;

	[SerializeField]
	private float contentLength = 1f;

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = value; }
	}

	/// <summary>Local change to 2D Toolkit: ends a swipe's coasting at once.</summary>
	public void StopSwipeScroll()
	{
		isScrolling = false;
	}
}

/// <summary>The base of the tk2dUI demo scroll lists.</summary>
public class tk2dUIBaseDemoController : MonoBehaviour
{
	protected void DoSetActive(Transform t, bool state)
	{
		t.gameObject.SetActive(state);
	}
}
