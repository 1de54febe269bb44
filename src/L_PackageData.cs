// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_PackageData
{
	public eGameMoneyType type;
	public int data;
}
