// The game's lobby animation director: after OnStartProduction each registered ProductionItems plays its bounce at its own time.
using System.Collections.Generic;
using UnityEngine;

public class ProductionManager : MonoBehaviour
{
	/// <summary>
	/// This cached instance is filled lazily by inst. Unity's null check makes a destroyed manager
	/// look null, so a later scene's manager is found again.
	/// </summary>
	static ProductionManager _inst;

	/// <summary>Scales every item's play time (ProductionItems.OnPlayAnim).</summary>
	public float ratio = 1f;

	readonly List<ProductionItems> items = new List<ProductionItems>();
	bool isPlaying;
	float curTime;

	public static ProductionManager inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = FindObjectOfType(typeof(ProductionManager)) as ProductionManager;
			}
			return _inst;
		}
	}

	public void AddItem(ProductionItems item)
	{
		// Duplicates are skipped so that an item plays only once per frame.
		if (!items.Contains(item))
		{
			items.Add(item);
		}
	}

	public void RemoveItem(ProductionItems item)
	{
		items.Remove(item);
	}

	public void OnStartProduction()
	{
		isPlaying = true;
		// Restart puts the shared clock back to 0 and resets every item, so starting again replays
		// from the beginning. OnStopProduction only freezes curTime.
		Restart();
	}

	public void OnStopProduction()
	{
		isPlaying = false;
	}

	void Restart()
	{
		curTime = 0f;
		foreach (ProductionItems item in items)
		{
			if (item != null)
			{
				item.OnInit();
			}
		}
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		curTime += Time.deltaTime;
		// Items can be destroyed without calling RemoveItem. Dropping those that Unity reports as
		// null keeps OnPlayAnim from reaching a destroyed object.
		items.RemoveAll(item => item == null);
		foreach (ProductionItems item in items)
		{
			item.OnPlayAnim(curTime, ratio);
		}
	}
}
