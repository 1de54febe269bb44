/*
 * Header of the key request popup. Close removes the prefab, and the select-all box flips a flag,
 * shows or hides its check sprite and passes the new state to the scroll list.
 */
using UnityEngine;
using UnityEngine.UI;
using MyJSON;

public class RequestKey : MonoBehaviour
{
	public tk2dSprite selectAllCheckBox;
	public KeyScrollController keyScrollController;

	/// <summary>
	/// Starts true, matching the scroll list, where every friend begins selected.
	/// </summary>
	private bool isSelectedAll = true;

	private void OnClickCloseButton()
	{
		
		MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.REQUEST_KEY);
	}
	
	private void OnClickSelectAllCheckBox()
	{
		Debug.Log("OnClickSelectAllCheckBox() called");
		isSelectedAll = !isSelectedAll;
		
		selectAllCheckBox.gameObject.SetActive(isSelectedAll);		// SpriteCheckBox Display On/Off
		
		keyScrollController.OnClickSelectAllCheckBox(isSelectedAll);
	}
}
