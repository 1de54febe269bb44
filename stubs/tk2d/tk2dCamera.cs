// Stand-in for 2D Toolkit (headless): the tk2d camera's native resolution (one pixel a world unit), and tk2dSystem's resource lookup.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	private static tk2dCamera inst;

	// The game's screen size (Screen is 1280x720 headless).
	public int nativeResolutionWidth = 1280;
	public int nativeResolutionHeight = 720;

	/// <summary>The camera that woke last, else the first found.</summary>
	public static tk2dCamera Instance
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<tk2dCamera>();
			}
			return inst;
		}
	}

	void Awake()
	{
		inst = this;
		// The camera shows the native resolution one pixel a world unit.
		Camera cam = GetComponent<Camera>();
		if (cam != null)
		{
			cam.orthographic = true;
			cam.orthographicSize = nativeResolutionHeight / 2f;
		}
	}
}

public class tk2dSystem
{
	/// <summary>
	/// A tk2d resource by its name: a component T is taken from the prefab of that name under Resources,
	/// any other asset is Resources.Load(name, typeof(T)).
	/// </summary>
	public static T LoadResourceByName<T>(string name) where T : UnityEngine.Object
	{
		if (typeof(Component).IsAssignableFrom(typeof(T)))
		{
			GameObject prefab = Resources.Load(name, typeof(GameObject)) as GameObject;
			return prefab != null ? prefab.GetComponent(typeof(T)) as T : null;
		}
		return Resources.Load(name, typeof(T)) as T;
	}
}
