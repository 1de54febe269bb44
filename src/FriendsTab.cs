using UnityEngine;

/// <summary>
/// One tab of the friends popup. Friends shows a tab with DoActive and hides it with DoDective;
/// DoCreateList builds its rows and DoRefresh builds them again. Subclasses add their own work.
/// </summary>
public class FriendsTab : MonoBehaviour
{
	public bool isActive { get; private set; }
	public bool isCreated { get; private set; }

	public virtual void DoActive()
	{
		isActive = true;
	}

	public virtual void DoDective()
	{
		isActive = false;
	}

	public virtual void DoCreateList()
	{
		isCreated = true;
	}

	public virtual void DoRefresh()
	{
		DoCreateList();
	}
}
