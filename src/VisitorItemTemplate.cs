using UnityEngine;

/// <summary>
/// View references for one visitor entry.
/// </summary>
public class VisitorItemTemplate : MonoBehaviour {
    public tk2dSprite alphaBGSprite;        // 반투명으로 만들 배경 스프라이트
    public tk2dSprite visitorSprite;        // 방문객 스프라이트
    public TextMesh nameText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
