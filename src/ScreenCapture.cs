using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenCapture : MonoBehaviour
{
    /// <summary>
    /// 처리과정 이벤트에 등록시킬 외부 델리게이트 핸들러
    /// </summary>
    public DelegateScreenShotFinishedHandler _delegateScreenShotFinishedHandler;
    // screencapture한 원본 텍스처
    private Texture2D _mainTexture;
    // 리사이징한 텍스처
    private Texture2D _resizeTexture;
    // 저장 시 추가되는 디렉토리 이름
    private string saveDir = "ScreenShot";

    /// <summary>
    /// Screen x pixel of this object's world position, not a texture width.
    /// </summary>
    private int width
    {
        get
        {
            return (int) Camera.main.WorldToScreenPoint(new Vector3((transform.position.x), transform.position.y,0)).x;
        }
    }
    
    private int height
    {
        get
        {
            return (int)Camera.main.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y, 0)).y;
        }
    }

    private int getWorldToScreen(float value)
    {
        return (int) Camera.main.WorldToScreenPoint(new Vector3(value, 0, 0)).x;
    }

    private int getScreenToWorld(float value)
    {
        return (int) Camera.main.ScreenToWorldPoint(new Vector3(value, 0, 0)).x;
    }
    
    /// <summary>
    /// 1. 화면을 캡쳐하고,
    /// 2. 리사이징한, 3. 저장합시다.
    /// </summary>
    public void OnCaptureProcess_InGame()
    {
        // Captures the full width and the top 37.5% of the screen, since ReadPixels starts at y =
        // height × (1 - ratio).
        OnScreenCapture(Resize_Create_Save,1f, 0.375f);
    }

    /// <summary>
    /// 정해진 가로, 세로 값으로 캡쳐 이미지를 리사이징하고 생성 및 저장 합니다.
    /// </summary>
    public void Resize_Create_Save()
    {
        // 1280 × 0.3375 gives about 432.00003, which the int cast below turns into 432. The height
        // is 320.
        float destWidth = 1280 * 0.3375f;           // 가로 432.00003 // 높이 320
        float destHeight = 1280 * 0.25f;
        OnScreenResizing((int)destWidth, (int)destHeight);                  // 리사이징
        OnCreateTk2dSprite(_resizeTexture);
        OnSaveTextureToFile(_resizeTexture);            // 파일 저장
    }

    public void OnCaptureProcess_Post()
    {
        OnScreenCapture(Resize_Create_Save_Post, 1f, 1f);
    }

    public void Resize_Create_Save_Post()
    {
        // The post capture keeps the full-size texture without resizing.
        OnCreateTk2dSprite(_mainTexture);
        OnSaveTextureToFile(_mainTexture);            // 파일 저장
    }

    /// <summary>
    /// 화면을 캡처합니다. 비율을 정해서 캡처할 수 있습니다.
    /// </summary>
    /// <param name="handler"> 캡쳐 처리 과정 이벤트에 등록시킬 델리게이트 핸들러 입니다.</param>
    /// <param name="ratioWidth"> 캡처 비율. 0.0f < ratioWidth <= 1.0f 값 입니다.</param>
    public void OnScreenCapture(DelegateScreenShotFinishedHandler handler = null, float ratioWidth = 1f, float ratioHeight = 1f)
    {
        // The capture must wait for end of frame, so it runs as a coroutine and the handler is
        // called later.
        StartCoroutine(coScreenCapture(handler, ratioWidth, ratioHeight));
    }

    /// <summary>
    /// 내부 멤버 변수의 텍스처 값을 리사이징 함
    /// </summary>
    public void OnScreenResizing()
    {
        print("Resizing");
        _resizeTexture = null;
        // Fixed 720 by 1280 target.
        _resizeTexture = ScaleTexture(_mainTexture, 720, 1280);
    }
    
    /// <summary>
    /// 내부 멤버 변수의 텍스처 값을 넘어오는 가로, 세로 값을 받아서 리사이징 하여 리사이징 된 텍스처를 리턴 
    /// </summary>
    /// <param name="destWidth"> 사용자의 입력으로 넘어오는, 리사이징 할 가로 값입니다.</param>
    /// <param name="destHeight"> 위와 동일하게, 세로 입니다.</param>
    /// <returns> 리사이징된 텍스처 입니다.</returns>
    public Texture2D OnScreenResizing(int destWidth, int destHeight)
    {
        print("OnScreenResizing\nwidth: " + destWidth + " height: " + destHeight);
        _resizeTexture = null;
        _resizeTexture = ScaleTexture(_mainTexture, (int) destWidth, (int) destHeight);

        return _resizeTexture;
    }

    /// <summary>
    /// 텍스쳐 파일을 tk2d 객체를 생성하여, 게임상에 출력합니다.
    /// </summary>
    public tk2dSprite OnCreateTk2dSprite(Texture2D texture)
    {
        print("OnCreateTk2dSprite");
        return ObjectCreate(texture);
    }
    

    /// <summary>
    /// 텍스처 파일을 파일로 저장합니다.
    /// </summary>
    public void OnSaveTextureToFile(Texture2D texture)
    {
        print("OnSaveTextureToFile");
        SaveTexture(texture);
    }
    #region 내부 구현
    /// <summary>
    /// 캡처를 처리하는 코루틴.
    /// DelegateScreenShotFinishedHandler는 내부 멤버변수에 저장되고,
    /// 캡처가 끝난 뒤에 실행된다.
    ///
    /// Texture2D [원본] ReadPixels
    /// Usage: Make a new texture and read the current render target into it.(대충 화면을 읽고 텍스처를 만든다는 말)
    /// </summary>
    /// <param name="handler"> 캡쳐 과정 이벤트에 등록시킬 델리게이트 핸들러 입니다.</param>
    /// <param name="ratioWidth"> 캡처 비율. 0.0f < ratioWidth <= 1.0f 값이여야 합니다.</param>
    /// <returns></returns>
    private IEnumerator coScreenCapture(DelegateScreenShotFinishedHandler handler, float ratioWidth = 1f, float ratioHeight = 1f)
    {
        print("coScreenCapture");
        if(handler != null)
        {
            _delegateScreenShotFinishedHandler = handler;
        }
        else
        {
            _delegateScreenShotFinishedHandler = null;
        }

        // ReadPixels can only read a finished frame, so the read waits until rendering ends.
        yield return new WaitForEndOfFrame();

        _mainTexture = null;
        // The texture size follows the ratios, for example 1080×1920 with ratios 1 and 0.375 gives
        // 1080×720.
        _mainTexture = new Texture2D((int)(Screen.width * ratioWidth), (int)(Screen.height * ratioHeight),
                                                                                     TextureFormat.RGB24, true);
                                                                                     // 스크린에 현재 랜더링 되고 있는 화면을 참조하라
        _mainTexture.ReadPixels(new Rect(Screen.width * (1f-ratioWidth), Screen.height * (1f-ratioHeight), 
                                                    Screen.width * ratioWidth, Screen.height * ratioHeight), 0, 0, true);
        _mainTexture.Apply(); // 만들어진 태스처를 적용.


        // The handler runs only after Apply, so it always sees the finished texture.
        if(_delegateScreenShotFinishedHandler != null)
            _delegateScreenShotFinishedHandler();
    }

    /// <summary>
    /// 텍스처를 targetWidth, targetHeight로 변환하여 리턴.
    /// 원본 텍스처가 Null일 경우 null을 리턴합니다.
    /// </summary>
    /// <param name="texture"> 리사이징 할 Texture2D 입니다.</param>
    /// <param name="targetWidth"> 리사이징 할 가로 길이 입니다.</param>
    /// <param name="targetHeight"> 리사이징 할 세로 길이 입니다.</param>
    /// <returns> 리사이징 된 Texture2D 입니다. 원본이 null일경우 null을 리턴합니다.</returns>
    public Texture2D ScaleTexture(Texture2D texture, int targetWidth, int targetHeight)
    {
        if(texture == null)
            return null;

        // Each output pixel samples the source bilinearly at normalised coordinates, so any aspect
        // change stretches the image.
        var scaled = new Texture2D(targetWidth, targetHeight, texture.format, true);
        var colors = scaled.GetPixels(0);

        var incX = (1.0f / targetWidth);
        var incY = (1.0f / targetHeight);

        for(int i = 0; i < colors.Length; ++i)
        {
            // Pixel i sits at row i / targetWidth and column i % targetWidth, with rows running
            // bottom to top.
            colors[i] = texture.GetPixelBilinear(incX * ((float)i % targetWidth), incY * Mathf.Floor(i / targetWidth));
        }

        scaled.SetPixels(colors, 0);
        scaled.Apply();

        return scaled;
    }

    /// <summary>
    /// texture를 텍스처로 가지고 있는 tk2dGameObject를 생성하여 리턴합니다.
    /// </summary>
    /// <param name="texture"> tk2dGameObject의 텍스처 입니다. null이 넘어올경우 null을 리턴합니다. </param>
    /// <returns> 생성된 tk2dGameObject를 리턴합니다.</returns>
    private tk2dSprite ObjectCreate(Texture texture)
    {
        if(texture == null)
            return null;
        
        tk2dSpriteCollectionSize UICameraSize = tk2dSpriteCollectionSize.ForTk2dCamera();
        GameObject shotGameObject = tk2dSprite.CreateFromTexture(texture, UICameraSize,
                                        new Rect(0, 0, texture.width, texture.height), new Vector2(texture.width/2, texture.height/2));
        tk2dSprite screenSprite = shotGameObject.GetComponent<tk2dSprite>();
        // 이오브젝트에 넣어줌으로써, 따로 레이어를 설정해 줄 필요가 없다는 거를 알게 됨.
        screenSprite.Collection.gameObject.transform.parent = shotGameObject.transform;
        // Layer 13 decides which camera renders the sprite.
        screenSprite.gameObject.layer = 13;
        // The z value of -55 places the sprite in front of the other scene objects.
        screenSprite.transform.position = new Vector3(0f, 25.2f, -55f); // z가 작아질수록 카메라와 가까워진다.

        return screenSprite;
    }

    /// <summary>
    /// texture를 byte로 변환 후 이미지 파일로 저장 합니다.
    /// </summary>
    /// <param name="texture"> 저장할 텍스처 입니다. </param>
    private void SaveTexture(Texture2D texture)
    {
        if(texture == null)
            return;

        byte[] _bytes = texture.EncodeToPNG();
        File.WriteAllBytes(getCaptureName(), _bytes);

        Debug.Log(string.Format("Capture Success: {0}", getCaptureName()));
    }

    /// <summary>
    /// 캡쳐 파일이 저장될 위치(경로)와 이름을 리턴 합니다.
    /// 가장 뒷 부분에 .png는 지우지 마세요. 반드시 붙어야 합니다.
    /// </summary>
    /// <returns> 캡쳐 파일이 저장될 위치와 이름입니다.</returns>
    private string getCaptureName()
    {
        string dir = Application.dataPath + "/" + saveDir;
        dir = Application.persistentDataPath;
        // The folder is created only when it is missing.
        if (!Directory.Exists(dir)) {
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(dir + ".nomedia");
        }

        // The file name is fixed, so every capture overwrites the previous one.
        return string.Format("{0}/capture_{1}.png", dir, "test.png");
    }

    // 처리가 끝났을 때에 이벤트 핸들러로 받아들일 void DelegateScreenShotFinishedHandler();
    public delegate void DelegateScreenShotFinishedHandler();
    #endregion
}
