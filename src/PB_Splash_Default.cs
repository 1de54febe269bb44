using UnityEngine;

/// <summary>
/// SplashScreen의 화면 비율이 가로세로의 핸드폰에 따라서 비율이 달라질 수 있으므로
/// SplashScreen 이미지는 가로와 세로의 길이 비율을 1 : 1로 맞추는 것이 좋다.
/// </summary>
[ExecuteInEditMode]
public class PB_Splash_Default : MonoBehaviour
{
    public Texture2D m_DefaultSplash = null;

    public bool m_bActive = true;

    /// <summary>
    /// Registers in Awake so the handler exists before BeginSplash. Because the editor runs it too,
    /// it can register again each time it wakes.
    /// </summary>
    void Awake()
    {
        PB_Splash.SetCallback(null, PBSplashIdle, null);
    }

    /// <summary>
    /// Hides the default splash once the first configured image reaches full alpha.
    /// </summary>
    public void PBSplashIdle(int _currentIndex)
    {
        if (_currentIndex == 0)
        {
            m_bActive = false;
        }
    }

    void OnGUI()
    {
        if (m_bActive == true && m_DefaultSplash != null)
        {
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), m_DefaultSplash, ScaleMode.ScaleAndCrop);
        }
    }
}
