using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Told by the friends list scroller when its rows are built.
/// </summary>
public interface FriendsScrollDelegate
{
	void FinishCreateList(List<Transform> trs);
}
