// Data record of the server packets and the downloaded config XML (XmlSerializer), written from its callers.
using System;
using System.Collections.Generic;

[Serializable]
public class L_StructData
{
	public int struct_idx;
	public int slot_number;
	public int need_slot;
	public int used_theme;
	public string base_name;
	public List<L_StructInfo> item_info;
}
