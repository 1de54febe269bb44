/*
 * Waits for this object's animation to stop, then switches to the result prefab once; the flag
 * blocks repeat switches.
 */
using UnityEngine;

public class GameOver : MonoBehaviour 
{
    private bool isExcuted = false;

    void Update()
    {
        if (!gameObject.GetComponent<Animation>().isPlaying && !isExcuted)
        {
            MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.RESULT);
            isExcuted = true;
        }
    }   
}
