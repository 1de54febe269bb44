/*
 * Holds the inspector-set texts, buy button and sprites of one heart shop row, which
 * HeartScrollController fills per product.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartItemTemplate : MonoBehaviour
{
	public UnityEngine.UI.Text amountText;

	public UnityEngine.UI.Text calculateText;

	public UnityEngine.UI.Text bonusText;

	public UnityEngine.UI.Text buyAmountText;

	public UnityEngine.UI.Text productNameText;

	public tk2dButton buyButton;

	public tk2dSprite heartSprite;

	public tk2dSprite saleTipSprite;

	public tk2dSprite eventSprite;
}
