// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_priceTag
{
	public int amount;
	public int value;
}
