using UnityEngine;

/// <summary>
/// PB_Set2DViewDepth.cs
/// Description : Image에 출력하는 계수 수정은 tk2dSprite에서 anchor(중앙, 좌측상단, 우측하단)로 설정할 수 있지만,
/// tk2dSprite이 아닌 Image으로 출력 되면 Image의 원점 좌표축에 대한 설정을 할 수 없다. 
/// Image 원점좌표를 world원점으로 이동한 다음 PB_Set2DViewDepth을 Image에 추가해서 실행 시키면
/// PB_Set2DViewDepth.ZDepthFromCamera 값을 변경해서 카메라와 가까이 하거나 멀게 배치 시켜 출력 시킬 수 있다.
/// </summary>
public class PB_Set2DViewDepth : MonoBehaviour
{
    public float ZDepthFromCamera = 0.0f;

    /// <summary>
    /// Runs in Awake, so the camera must already be set; otherwise the object stays where it is.
    /// The object takes the camera's x and y, offset only in z.
    /// </summary>
    void Awake()
    {
        if (PB_Display2D.Cam != null)
        {
            var pos = PB_Display2D.Cam.transform.position;
            pos.z += ZDepthFromCamera;

            transform.position = pos;
        }
    }
}
