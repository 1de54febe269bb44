using UnityEngine;

/// <summary>
/// Holds the price text and both currency icons.
/// </summary>
public class DecoBuyButton : MonoBehaviour {
    public TextMesh amountText;         // 가격양
    public tk2dSprite rubySprite;        // 루비 아이콘
    public tk2dSprite goldSprite;        // 골드 아이콘

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
