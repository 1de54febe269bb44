/*
 * Fills one reward cell from the roulette table. InitBoxItem looks up the entry by its 1-based
 * index and shows either a formatted amount or a fixed coffee label. It then picks a small
 * currency icon by reward type and a larger picture by amount tier. Attendance calls it for every
 * slot, and ResultReward calls it for the won slot.
 */
using UnityEngine;

public class BoxItemTemplate : MonoBehaviour
{
	public tk2dSprite rewardSprite;		//보상 스프라이트 
	public tk2dSprite rewardTypeSprite;	//보상 타입 스프라이트 
	public UnityEngine.UI.Text amountNumber;		//보상 수량 
	public UnityEngine.UI.Text menuNumber;		//메뉴 번호 
	public UnityEngine.UI.Text coffeeText;
	
	public void InitBoxItem(int index)
	{
		// The animation is stopped so a freshly filled cell is still. ResultReward starts it again
		// after calling InitBoxItem.
		rewardSprite.GetComponent<Animation>().Stop();
		RouletteData rouletteData = ReceivedData.inst.gameConfig.GetRouletteData(index);
		// The menu number comes from the entry's own roulett_idx, not from the index argument.
		menuNumber.text = rouletteData.roulett_idx.ToString();
		if(rouletteData.reward_type == eRewardType.ITEM_CODE)
		{
			coffeeText.gameObject.SetActive(true);
			coffeeText.text = TextManager.GetText("txtAttendanceCoffee");
			amountNumber.gameObject.SetActive(false);
		} else {
			coffeeText.gameObject.SetActive(false);
			amountNumber.text = RetroUtil.inst.numberTransform.GetCommaNumber__ToString(rouletteData.reward_value);
		}

		// GOLD, ITEM, ETC and unknown types share the gold icon. ITEM_CODE hides the icon, and
		// NONE leaves whatever sprite the prefab had.
		switch(rouletteData.reward_type)
		{
		case eRewardType.NONE:
			break;
		case eRewardType.GOLD:
			rewardTypeSprite.SetSprite("Top_gold");
			break;
		case eRewardType.RUBY:
			rewardTypeSprite.SetSprite("Top_ruby");			
			break;
		case eRewardType.ITEM:
			rewardTypeSprite.SetSprite("Top_gold");
			break;
		case eRewardType.ITEM_CODE:
			rewardTypeSprite.gameObject.SetActive(false);
			break;
		case eRewardType.ETC:
			rewardTypeSprite.SetSprite("Top_gold");
			break;
		default:
			rewardTypeSprite.SetSprite("Top_gold");
			break;
		}

		// Tiers use half-open ranges. For gold, 7000 falls in (5000, 10000] and gets picture 2.
		// For rubies, 60 falls in (50, 100] and gets picture 4. A value of zero or below matches
		// no tier and keeps the prefab's picture.
		int rewardValue = rouletteData.reward_value;
		if(rouletteData.reward_type == eRewardType.GOLD)
		{
			if(0 < rewardValue && rewardValue <= 5000)
			{
							rewardSprite.SetSprite("shop_product_gold_1");	
			}
			else if(5000 < rewardValue && rewardValue <= 10000)
			{
							rewardSprite.SetSprite("shop_product_gold_2");	
			}
			else if(10000 < rewardValue && rewardValue <= 30000)
			{
							rewardSprite.SetSprite("shop_product_gold_3");	
			}
			else if(30000 < rewardValue && rewardValue <= 50000)
			{
							rewardSprite.SetSprite("shop_product_gold_4");	
			}
			else if(50000 < rewardValue)
			{
							rewardSprite.SetSprite("shop_product_gold_5");	
			}
		}
		else if(rouletteData.reward_type == eRewardType.RUBY)
		{
			if(0 < rewardValue && rewardValue <= 5)
			{
							rewardSprite.SetSprite("shop_product_ruby_1");	
			}
			else if(5 < rewardValue && rewardValue <= 10)
			{
							rewardSprite.SetSprite("shop_product_ruby_2");	
			}
			else if(10 < rewardValue && rewardValue <= 50)
			{
							rewardSprite.SetSprite("shop_product_ruby_3");	
			}
			else if(50 < rewardValue && rewardValue <= 100)
			{
							rewardSprite.SetSprite("shop_product_ruby_4");	
			}
			else if(100 < rewardValue && rewardValue <= 300)
			{
							rewardSprite.SetSprite("shop_product_ruby_5");	
			}
			else if(300 < rewardValue )
			{
							rewardSprite.SetSprite("shop_product_ruby_6");	
			}
		}
		else if(rouletteData.reward_type == eRewardType.ITEM_CODE)
		{
			rewardSprite.SetSprite("reward_vallevan_coffee");
		}
	}
}
