// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_MyTheme
{
	public int theme_idx;
	public string theme_slot;
}
