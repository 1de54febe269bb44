/*
 * Copies a roulette entry's index, reward type and value, win chance and data from its packet.
 */
using System;
using UnityEngine;

[Serializable]
public class RouletteData : L_RoulettData
{
    public RouletteData()
    {
    }

    public void SetData(L_RoulettData packet)
    {
        roulett_idx = packet.roulett_idx;
        reward_type = packet.reward_type;
        reward_value = packet.reward_value;
        win_percent = packet.win_percent;
        data = packet.data;
    }
}
