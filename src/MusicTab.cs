using UnityEngine;

/*************************************************************************************
 *  프로그램명 : Landmark
 * 
 *  프로그램 설명 : 상점 메뉴 창, 음악 버튼을 눌렀을 때 등장하는 음악 테마 컨텐츠
 **************************************************************************************/

public class MusicTab : MonoBehaviour
{
	/// <summary>
	/// Empty: this component holds no logic, so the carousel behaviour lives in
	/// MusicTabScrollController.
	/// </summary>
	void Start ()
    {
	    
	}	
}
