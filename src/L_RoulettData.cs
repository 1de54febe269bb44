// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_RoulettData
{
	public int roulett_idx;
	public eRewardType reward_type;
	public int reward_value;
	public float win_percent;
	public int data;
}
