using UnityEngine;

/// <summary>
/// Spawns the coins and rubies that fly out of the pig: a copy of the coin or ruby template at this
/// object's position, removed after LIFE_SECONDS.
/// </summary>
public class PigCoinLoader : MonoBehaviour
{
	const float LIFE_SECONDS = 1f;

	public GameObject coinPrefab;
	public GameObject rubyPrefab;

	public int coinCount { get; private set; }
	public int rubyCount { get; private set; }

	public void CreateNewCoin()
	{
		if (Create(coinPrefab))
			coinCount++;
	}

	public void CreateNewRuby()
	{
		if (Create(rubyPrefab))
			rubyCount++;
	}

	private bool Create(GameObject template)
	{
		if (template == null)
			return false;

		GameObject obj = Instantiate(template, transform.position, transform.rotation) as GameObject;
		obj.transform.parent = transform;
		obj.SetActive(true);
		Destroy(obj, LIFE_SECONDS);
		return true;
	}
}
