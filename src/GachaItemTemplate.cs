using UnityEngine;

// 사용하지 않는 클래스로 보임
public class GachaItemTemplate : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
