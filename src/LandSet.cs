/*
 * Holds the normal and fever Land references and, when copied from another LandSet, makes every
 * Land recount its dots.
 */
using UnityEngine;

/** 
 * Land 정보를 가진 클래스
 */
[System.Serializable]
public class LandSet : MonoBehaviour
{
	#region MEMBERS
	public Land[]	lands_normal;
	public Land land_fever;
	#endregion

	/** 
	 * 강제로 Land 할당
	 */
	public void SetData (LandSet __landSet)
	{
		lands_normal	= __landSet.lands_normal;
		land_fever	= __landSet.land_fever;


		for (int i = 0; i < lands_normal.Length; i++)
		{
			lands_normal[i].SetTotalNumberOfDots();
		}
		
		land_fever.SetTotalNumberOfDots();
	}
} 
