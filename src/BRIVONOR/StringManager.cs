// The game's own library (missing from the first commit): base of string tables keyed by "group_id".
using System.Collections.Generic;

namespace BRIVONOR
{
	public class StringManager<T> : Singleton<T> where T : class, new()
	{
		protected Dictionary<string, string> strings;
	}
}
