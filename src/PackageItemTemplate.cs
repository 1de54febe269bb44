/*
 * Holds the references of one package shop row and offers helpers on it. It can grey all of the
 * row's visuals, clone the not-available-month label into a given parent, and collect that label
 * and the single-item rows into a list ordered by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PackageItemTemplate : MonoBehaviour
{
	public tk2dUILayout singleItemPrefab;

	public tk2dSprite boxSprite;

	public tk2dSlicedSprite packageBoxBG0;

	public tk2dSlicedSprite packageBoxBG1;

	public tk2dButton buyButton;

	public tk2dSprite buyButtonSprite;

	public UnityEngine.UI.Text buyAmountText;

	public UnityEngine.UI.Text productNameText;

	public UnityEngine.UI.Text productDetailText;

	public tk2dSprite productTagSprite;

	public UnityEngine.UI.Text notAvailableMonthText;

	public UnityEngine.UI.Text newNotAvailableMonthText;

	public tk2dSprite eventSprite;

	/// <summary>
	/// Child rows; each must carry a PackageSingleItem for SetColorGray to reach it.
	/// </summary>
	public List<tk2dUILayout> singleItems = new List<tk2dUILayout>();

	private List<GameObject> gameObjectList = new List<GameObject>();

	public void SetColorGray()
	{
		boxSprite.color = UnityEngine.Color.gray;
		productNameText.color = UnityEngine.Color.gray;
		buyAmountText.color = UnityEngine.Color.gray;
		buyButtonSprite.color = UnityEngine.Color.gray;
		packageBoxBG1.color = UnityEngine.Color.gray;
		packageBoxBG0.color = UnityEngine.Color.gray;
		productDetailText.color = UnityEngine.Color.gray;
		eventSprite.color = UnityEngine.Color.gray;
		productTagSprite.color = UnityEngine.Color.gray;
		for (int i = 0; i < singleItems.Count; i++)
		{
			singleItems[i].GetComponent<PackageSingleItem>().SetColorGray();
		}
	}

	public void InstantiateText(Transform contentRoot)
	{
		UnityEngine.UI.Text text = UnityEngine.Object.Instantiate(notAvailableMonthText) as UnityEngine.UI.Text;
		// Drops the (Clone) suffix so the copy has the template's name.
		text.gameObject.name = text.gameObject.name.Replace("(Clone)", string.Empty);
		text.gameObject.SetActive(true);
		text.transform.parent = contentRoot.gameObject.transform;
		text.transform.localPosition = new Vector3(0f, 28.7f, -2f);
		// The clone is kept here, while notAvailableMonthText still points at the original.
		newNotAvailableMonthText = text;
	}

	public void SortGameObjects()
	{
		// The list is not cleared first, so each call adds these objects again before sorting.
		gameObjectList.Add(notAvailableMonthText.gameObject);
		for (int i = 0; i < singleItems.Count; i++)
		{
			gameObjectList.Add(singleItems[i].gameObject);
		}
		gameObjectList = gameObjectList.OrderBy((GameObject x) => x.gameObject.name).ToList();
	}
}
