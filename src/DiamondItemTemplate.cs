using UnityEngine;
using UnityEngine.UI;

public class DiamondItemTemplate : MonoBehaviour
{
	public Text eventText;//이벤트
	/// <summary>
	/// The amount shown is the base plus the bonus.
	/// </summary>
	public Text amountText;// 실제 지급되는 다이아 수치를 보여줌(제외 또는 더함)
	public Text calculateText;// 수식 표시
	/// <summary>
	/// Shows the bonus as a percentage of the base amount.
	/// </summary>
	public Text bonusText;// 할인율, 전체적인 회/아 금액 할인
	public Text buyAmountText;// 실제 구매 금액
	public Text productNameText;

	public tk2dButton buyButton;
	public tk2dSprite diamondSprite;
	public tk2dSprite saleTipSprite;
	public tk2dSprite eventSprite;
}
