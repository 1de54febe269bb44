/*
 * Wraps one gauge segment: shows or hides its sprite object, plays its animation, or on stop sets
 * frame nIndex first so it rests on that frame.
 */
using UnityEngine;

public class FeverBox : MonoBehaviour
{
    public tk2dSprite feverBox;
    public tk2dSpriteAnimator spriteAnimator;
    public int nIndex;

    public void DoActive()
    {
        feverBox.gameObject.SetActive(true);
    }

    public void DoDeactive()
    {
        feverBox.gameObject.SetActive(false);
    }

    public void DoFeverStart()
    {
        spriteAnimator.Play();
    }

    public void DoFeverStop()
    {
        spriteAnimator.SetFrame(nIndex);
        spriteAnimator.Stop();
    }
}
