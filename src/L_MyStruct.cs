// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_MyStruct
{
	public int struct_idx;
	public int item_idx;
	public int level;
}
