// Data record of the server packets and the downloaded config XML (XmlSerializer), written from its callers.
using System;

[Serializable]
public class L_StructInfo
{
	public int item_idx;
	public int grade;
	public int visitor_count;
	public int animation_type;
	public int transform_type;
	public string name;
	public string image_asset;
}
