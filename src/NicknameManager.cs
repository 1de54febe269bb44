/*
 * Init opens the nickname popup prefab; the other callbacks do nothing.
 */
using UnityEngine;

public class NicknameManager : MonoBehaviour {
	
	void OnEnable () 
	{
		
	}
	
	void OnDisable()
	{

	}
	
	public void Init()
	{
		MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.NICKNAME_POPUP);
	}

	void Start () {
	}
}
