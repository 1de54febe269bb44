/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class BuildAssetbundle : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
