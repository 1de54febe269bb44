/*
 * Switches tabs by deactivating every object in objs and activating the one at the given index.
 */
using UnityEngine;

public class MovingTAB : MonoBehaviour
{
	public GameObject[] objs;

	public void ReActive(int idx)
	{
		idx = RetroUtil.CheckInt(0, objs.Length, idx);

		for(int i = 0; i < objs.Length; i++)
		{
			objs[i].SetActive(false);
		}

		objs[idx].SetActive(true);
	}
}
