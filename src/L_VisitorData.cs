// Data record of the server packets and the downloaded config XML (XmlSerializer), written from its callers.
using System;

[Serializable]
public class L_VisitorData
{
	public int visitor_idx;
	public int skill_start;
	public float skill_multiple;
	public int grade;
	public string name;
	public string image_asset;
	public float gold_delay;
	public float gold_value;
}
