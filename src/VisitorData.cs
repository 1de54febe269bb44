/*
 * Copies a visitor's index, skill values, grade, name, image and gold settings from its packet.
 */
using System;
using UnityEngine;

[Serializable]
public class VisitorData : L_VisitorData
{
    public VisitorData()
    {
    }

    public void SetData(L_VisitorData packet)
    {
        visitor_idx = packet.visitor_idx;
        skill_start = packet.skill_start;
        skill_multiple = packet.skill_multiple;
        grade = packet.grade;
        name = packet.name;
        image_asset = packet.image_asset;
        gold_delay = packet.gold_delay;
        gold_value = packet.gold_value;
    }
}
