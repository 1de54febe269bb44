/*
 * Drives a row of FeverBox gauge segments. Start sizes the state arrays to the segment count,
 * shows or hides every segment by HideOnStart and can start all animations. SetFever lights
 * segments in proportion to a score, and ToggleFever starts or stops every animation at once. The
 * guarded private helpers track per-segment state in isActive and isAnimating, which SetFever and
 * ToggleFever do not update.
 */
using UnityEngine;

public class FeverBoxController : MonoBehaviour
{
    public FeverBox[] feverBoxs;

    public bool HideOnStart;
    bool[] isActive;
    bool[] isAnimating;
    int nPool;
    public bool PlayOnStart = false;

    // Use this for initialization
    void Start()
    {
        nPool = feverBoxs.Length;
        isActive = new bool[nPool];
        isAnimating = new bool[nPool];
        for (int i = 0; i < nPool; i++)
        {
            if (!HideOnStart)
                feverBoxs[i].gameObject.SetActive(true);
            else
                feverBoxs[i].gameObject.SetActive(false);

            isActive[i] = false;
            isAnimating[i] = false;
        }

        if (PlayOnStart)
            ToggleFever(true);
    }

    /// <summary>
    /// Loops over nPool, which is set in Start, so it reaches segments only after Start has run.
    /// </summary>
    public void ToggleFever(bool fever)
    {
        if (fever)
        {
            for (int i = 0; i < nPool; i++)
            {
                feverBoxs[i].DoFeverStart();
            }
        }
        else
        {
            for (int i = 0; i < nPool; i++)
            {
                feverBoxs[i].DoFeverStop();
            }
        }
    }

    /// <summary>
    /// 게임의 피버 부분을 수정한다.<para/>
    /// 비우면 전부 비활성화
    /// </summary>
    public void SetFever(float feverScore = 0, bool isFever = false)
    {
        if (feverScore <= 0)
        {
            int i;
            for (i = 0; i < feverBoxs.Length; i++)
            {
                feverBoxs[i].DoDeactive();
            }
            return;
        }

        // The score becomes a segment position, score times count over 100: with 10 segments, 35
        // gives 3.5, so segments 0-2 are lit, segment 3 is lit and animating, and 4-9 are hidden;
        // 100 lights all 10 with no animated leading segment.
        float nMaxLength = feverBoxs.Length / 10f;
        feverScore = feverScore * nMaxLength;

        float percent = feverScore / 10;
        for (int i = 0; i < feverBoxs.Length; i++)
        {
            if (i == (int)percent)
            {
                feverBoxs[i].DoActive();
                feverBoxs[i].DoFeverStart();
            }
            else
            {
                if (i < (int)percent)
                {
                    feverBoxs[i].DoActive();
                    // Segments behind the leading one animate only while isFever is true.
                    if (isFever)
                        feverBoxs[i].DoFeverStart();
                    else
                        feverBoxs[i].DoFeverStop();
                }
                else
                {
                    feverBoxs[i].DoDeactive();
                }
            }
        }
    }

    /// <summary>
    /// Acts only on a change of state, so repeated calls do not re-trigger the segment.
    /// </summary>
    void SetFeverBox_DoActive(int nIndex)
    {
        if (isActive[nIndex]) return;

        isActive[nIndex] = true;
        feverBoxs[nIndex].DoActive();
    }

    void SetFeverBox_DoDeactive(int nIndex)
    {
        if (!isActive[nIndex]) return;
        isActive[nIndex] = false;
        feverBoxs[nIndex].DoDeactive();
    }

    void SetFeverBox_DoFeverStart(int nIndex)
    {
        if (isAnimating[nIndex]) return;
        isAnimating[nIndex] = true;
        feverBoxs[nIndex].DoFeverStart();
    }

    void SetFeverBox_DoFeverStop(int nIndex)
    {
        if (!isAnimating[nIndex]) return;
        isAnimating[nIndex] = false;
        feverBoxs[nIndex].DoFeverStop();
    }
}
