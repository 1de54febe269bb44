// Data record of the server packets, written from its callers.
using System;

[Serializable]
public class L_MyVisitor
{
	public int visitor_idx;
	public int level;
}
