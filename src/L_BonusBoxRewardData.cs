// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_BonusBoxRewardData
{
	public eGameMoneyType reward_type;
	public int reward_value;
}
