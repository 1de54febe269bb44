// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_langData
{
	public string filename;
	public short version;
}
