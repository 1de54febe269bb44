using UnityEngine;

/// <summary>
/// View references for one decoration entry in the scroll list.
/// </summary>
public class DecoItemTemplate : MonoBehaviour {
    public tk2dSlicedSprite alphaBGSprite;               // 반투명으로 만들 배경 스프라이트
    public tk2dSprite decoSprite;                        // 탈의실 데코 스프라이트
    public tk2dSprite decoCenterSprite;                  // 탈의실 선택 스프라이트
    public TextMesh nameText;                            // 데코 이름 
    /// <summary>
    /// Grade N shows the first N sprites; other grades show none.
    /// </summary>
    public tk2dSprite[] gradeSprite = new tk2dSprite[3]; // 등급 표시 스프라이트 (0: 레벨1, 1: 레벨2, 2: 레벨3)

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
