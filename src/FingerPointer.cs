/*
 * Plays a tutorial finger animation chosen from a vector's two components: equal means touch,
 * larger x means down, larger y means up, restarting any running clip.
 */
using UnityEngine;

public class FingerPointer : MonoBehaviour {
	public Animation anim;

	public FingerPointer() {
	}

	public void PlayAnim(Vector2 vec2) {
		float dir1 = vec2.x;
		float dir2 = vec2.y;
		string curDir = string.Empty;
		anim.clip = anim.GetClip("tuto_finger_"+curDir);
		
		if (dir1 == dir2) {
			curDir = "touch";
		} else if (dir1 > dir2) {
			curDir = "down";
		} else if (dir1 < dir2) {
			curDir = "up";
		}
		anim.clip = anim.GetClip("tuto_finger_"+curDir);
		
		if (anim.isPlaying) {
			anim.Stop();
		}
		anim.Play();
	}
}
