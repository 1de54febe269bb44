/*
 * Renders the rdCam camera into an offscreen render texture, copies a region of it into a PNG,
 * writes the file to a documents screenshot folder, and hands the path to FacebookManager for
 * posting. OnPost starts the coroutine, which waits for the end of the frame, enables the camera
 * only for one render, then clears its target, disables it again and destroys the render texture.
 * If the written file cannot be found, staticBoodHandler is called with false instead of posting.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenshotRender: MonoBehaviour
{
	/// <summary>
	/// Created on the first capture; its defaults give a 640 by 490 read region.
	/// </summary>
	private TextureSize imgSize;
	public Camera rdCam;
	/// <summary>
	/// The render texture is 720 by 1280, while ReadPixels copies only the 640 by 490 region
	/// starting at 0, 0.
	/// </summary>
	private int sizeX = 720;
	private int sizeY = 1280;

    public void OnPost()
    {
        Debug.Log("Start Co");
        StartCoroutine(saveRenderTexture());
        Debug.Log("Ended Co");
    }

	private IEnumerator saveRenderTexture()
	{
        yield return new WaitForEndOfFrame();
        // 카메라에서 읽어올 이미지의 크기/해상도
        if (imgSize == null)
            imgSize = new TextureSize();
        RenderTexture rdTex = new RenderTexture(sizeX, sizeY, 16);
        // 이미지 정보/사이즈
        Texture2D screenShot = new Texture2D((int)(imgSize.width), (int)(imgSize.height), TextureFormat.ARGB32, true);
		rdCam.enabled = true;           // 카메라를 활성화.
        // 렌더 텍스처에 카메라 화면을 렌더링한다.
        rdCam.targetTexture = rdTex;
        rdCam.Render();
        // ReadPixels reads from the active render texture, so it is set here before the read and
        // cleared afterwards.
        RenderTexture.active = rdTex;
        Debug.Log("imgSize.width: " + imgSize.width + "\nimgSize.height: " + imgSize.height);
        // 카메라가 촬영한 화면을 텍스처에 저장
        screenShot.ReadPixels(new Rect(0, 0, imgSize.width, imgSize.height), 0, 0);
        screenShot.Apply();
        // 렌더 텍스처 연결 해제 및 카메라 비활성화.
        RenderTexture.active = null;
        rdCam.targetTexture = null;
		rdCam.enabled = false;
        // 연결된 RenderTexture의 메모리 삭제
        Destroy(rdTex);

        byte[] pngData = screenShot.EncodeToPNG();
        string dir = PBX_Text.GetDocumentsFilePath(gpGlobalPath.__Dir__Common__ScreenShot);
        // The file name is fixed, so each capture overwrites the previous one.
        string local = Path.Combine(dir, "capture.png");
        FileManager.Instance.CheckAndCreateDirectory(dir);
        File.WriteAllBytes(local, pngData);
        Debug.Log("SaveFin");

        Debug.Log(("Call To Native. Path: " + local));
        if (File.Exists(local))
        {
            FacebookManager.inst.ScreenShotPost(local);
        }
        else
        {
            Debug.LogError("file path is wrong. \nPath: " + local);
            ReceivedData.inst.staticBoodHandler(false);
        }
            
        yield return 0;
	}

    /// <summary>
    /// Wraps a texture in a new tk2d sprite pivoted at its center, parents the generated sprite
    /// collection under the sprite's object and puts it on layer 13.
    /// </summary>
    private tk2dSprite ObjectCreate(Texture texture)
    {
        if (texture == null)
            return null;

        tk2dSpriteCollectionSize UICameraSize = tk2dSpriteCollectionSize.ForTk2dCamera();
        GameObject shotGameObject = tk2dSprite.CreateFromTexture(texture, UICameraSize,
                                        new Rect(0, 0, texture.width, texture.height), new Vector2(texture.width / 2, texture.height / 2));
        tk2dSprite screenSprite = shotGameObject.GetComponent<tk2dSprite>();
        // 이오브젝트에 넣어줌으로써, 따로 레이어를 설정해 줄 필요가 없다는 거를 알게 됨.
        screenSprite.Collection.gameObject.transform.parent = shotGameObject.transform;
        screenSprite.gameObject.layer = 13;

        return screenSprite;
    }

    private class TextureSize
    {
        public int width;
        public int height;

        /// <summary>
        /// Default read region of 640 by 490 pixels, used for both the target texture size and the
        /// ReadPixels rectangle.
        /// </summary>
        public TextureSize()
        {
            width = 640;
            height = 490;
        }

        public void GetLog()
        {
            Debug.Log("width: " + width + "\nheight: " + height + "\n" + height);
        }
    }
}
