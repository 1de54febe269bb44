/*
 * Captures the whole screen as a PNG, saves it as capture.png in the screenshot documents folder
 * and passes that path to the Facebook post call.
 */
using UnityEngine;
using System.Collections;
using System.IO;


public class FullSizeScreenShot : MonoBehaviour {
	public void OnFullSizeScreenShot() {
		StartCoroutine(corScreenShotAndPost());
	}

	IEnumerator corScreenShotAndPost() {
		// ReadPixels needs the finished frame, so the capture waits for end of frame.
		yield return new WaitForEndOfFrame();

		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		tex.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0,true);
		tex.Apply ();

		byte[] captureScreenShot;

		captureScreenShot = tex.EncodeToPNG();	//유니티상에서 캡쳐
		DestroyImmediate (tex);

		string dir = PBX_Text.GetDocumentsFilePath(gpGlobalPath.__Dir__Common__ScreenShot);
		string path = System.IO.Path.Combine(dir, "capture.png");

		FileManager.Instance.SaveBytes(path, captureScreenShot, true);

		NativeCall_FaceBook.Instance.screenshotPostURL(path);
		yield break;
	}
}
