/*
 * Keeps animation clips in an array that can be searched by exact name, grown by one slot per
 * added clip, or emptied.
 */
using UnityEngine;

public class AnimManager : MonoBehaviour {
	public AnimationClip[] clip;

	public AnimationClip GetClip(string clipName)
	{
		for (int i = 0; i < clip.Length; ++i)
		{
			// The first match wins, so a later clip with the same name is never returned.
			if (clip[i].name == clipName)
			{
				return clip[i];
			}
		}
		
		return null;
	}

	public AnimationClip AddClip(AnimationClip addclip)
	{
		System.Array.Resize(ref clip, clip.Length + 1);
		
		clip[clip.Length - 1] = addclip;
		
		return clip[clip.Length - 1];
	}

	public void ClearClips(){
		System.Array.Resize(ref clip, 0);
	}
}
