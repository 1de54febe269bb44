/*
 * Shows the won reward. On Start it clones the cell template into a fixed spot and fills it
 * through BoxItemTemplate for rewardNum. It then plays the cell's picture animation and writes a
 * localized caption that includes the formatted amount.
 */
using UnityEngine;

public class ResultReward : MonoBehaviour
{
	public tk2dUILayout prefabItem;	
	public UnityEngine.UI.Text rewardText;

	tk2dUILayout rewardItem;

	/// <summary>
	/// This is a 1-based roulette entry. RouletteAnimation sets it right after activating this
	/// object, which is before Start runs Init.
	/// </summary>
	public int rewardNum;
	
	void Init()
	{
		tk2dUILayout layoutItem = Instantiate(prefabItem) as tk2dUILayout;
		rewardItem = layoutItem;
		layoutItem.transform.SetParent(transform,false);	
		layoutItem.transform.gameObject.SetActive(true);
		layoutItem.transform.localPosition = new Vector3(222f,-63f,-12f);

		rewardItem.GetComponent<BoxItemTemplate>().InitBoxItem(rewardNum);

		// InitBoxItem stops this animation, so it has to be started after that call.
		rewardItem.GetComponent<BoxItemTemplate>().rewardSprite.GetComponent<Animation>().Play();
		RouletteData rouletteData = ReceivedData.inst.gameConfig.GetRouletteData(rewardNum);
		string rewardtext;
		// Only RUBY and ITEM_CODE have their own caption keys. Every other type, NONE included,
		// uses the gold caption.
		switch(rouletteData.reward_type){
		case eRewardType.GOLD:
			rewardtext = TextManager.GetText("txtAttendanceResultReward1_gold");
			break;
		case eRewardType.RUBY:
			rewardtext = TextManager.GetText("txtAttendanceResultReward1_dia");
			break;
		case eRewardType.ITEM_CODE:
			rewardtext = TextManager.GetText("txtAttendanceResultReward1_coffee");
			break;
		case eRewardType.NONE:
			rewardtext = TextManager.GetText("txtAttendanceResultReward1_gold");
			break;
		case eRewardType.ITEM:
			rewardtext = TextManager.GetText("txtAttendanceResultReward1_gold");
			break;
		case eRewardType.ETC:
			rewardtext = TextManager.GetText("txtAttendanceResultReward1_gold");
			break;
		default:
			rewardtext = TextManager.GetText("txtAttendanceResultReward1_gold");
			break;
		}
		// The comma-formatted amount goes into the caption's {0} placeholder through
		// string.Format.
		rewardtext = string.Format(rewardtext,RetroUtil.inst.numberTransform.GetCommaNumber__ToString(rouletteData.reward_value));
		rewardText.text = rewardtext;
	}
	
	void Start ()
	{
		Init();
	}
	
	void Update ()
	{
	}
}
