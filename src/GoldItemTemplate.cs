using UnityEngine;
using UnityEngine.UI;

public class GoldItemTemplate : MonoBehaviour
{
	public Text eventText;//이벤트
	/// <summary>
	/// The total gold granted.
	/// </summary>
	public Text amountText;// 실제 지급되는 골드 수치
	public Text calculateText;// 수식 표시
	public Text buyAmountText;// 실제 구매 금액
	/// <summary>
	/// The bonus or discount label, which can be hidden.
	/// </summary>
	public Text bonusText;//보너스, 할인율
	public Text productNameText;

	public tk2dButton buyButton;
	public tk2dSprite goldSprite;
	public tk2dSprite saleTipSprite; //보너스, 할인 팁 이미지
	public tk2dSprite eventSprite;
}
