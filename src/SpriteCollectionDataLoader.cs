using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * <Comment in Korean>
 * 
 * AssetBundle을 다운받아서 tk2dSpriteCollectionData를 가져옵니다.
 * 
 * minimap.assetbundle을 다운로드 받을때 이 스크립트를 컴포넌트로 가진 Object에서
 * 
 * Load(0, "RendererImage/minimap.assetbundle", "Minimap_SpriteCollection");
 * StartDownload();
 * 
 * 이런식으로 다운받습니다.
 */
[RequireComponent(typeof(AssetBundlesLoader))]
public class SpriteCollectionDataLoader : MonoBehaviour , AssetBundlesLoaderDelegate {

    private AssetBundlesLoader assetBundleLoader;   //다운로드를 담당하는 스크립트.

    public delegate void delegateProgress(int _ID, float _Progress);                    //delegate Function Type
    public delegate void delegateError(int _ID, string _ErrorMsg);                      //delegate Function Type
    public delegate void delegateComplete(int _ID, tk2dSpriteCollectionData _spriteCollectionData);  //delegate Function Type

    public delegateProgress ProgressHandler;                        //Download 중일때 대리자
    public delegateError ErrorHandler;                              //Download 실패했을때 대리자
    public delegateComplete CompleteHandler;                        //Download 완료했을때 대리자

    /// <summary>
    /// When false, MakeFilePath returns null for every entry.
    /// </summary>
    public bool isThePathStreamingAssets = true;                    //경로가 StreamingAssets일때

    private class LoaderInfo
    {
        public int ID;                                              //구분 할 ID
        public string filePath;                                     //다운로드 경로
        public string spriteCollectionDataName;                     //SpriteCollectionData 의 이름
    }

    /// <summary>
    /// Queue. Index 0 is the entry being downloaded, until FinishDownload removes it.
    /// </summary>
    private List<LoaderInfo> loaderInfoList = new List<LoaderInfo>();   //로드할 아이디 리스트
    private bool isDownloading;                                         //다운로드중일때


    void Awake()
    {
        // Handlers are cleared here, so owners must assign them later, e.g. in Start.
        CompleteHandler = null;
        ErrorHandler = null;
        ProgressHandler = null;
        loaderInfoList.Clear();
        assetBundleLoader = GetComponent<AssetBundlesLoader>();
        if (assetBundleLoader == null)
        {
            Debug.LogError("Failed to getComponent AssetBundleLoader");
        }
    }

    /*
     * <Comment in Korean>
     * 
     * 다운로드 대기열에 올림
     */
    public void Load(int _ID, string _assetBundleName, string _spriteCollectionDataName)
    {
        LoaderInfo info = new LoaderInfo();

        info.ID = _ID;
        info.filePath = MakeFilePath(_assetBundleName);
        info.spriteCollectionDataName = _spriteCollectionDataName;

        loaderInfoList.Add(info);
    }

    /*
     * <Comment in Korean>
     * 
     * 다운로드 시작
     */
    public void StartDownload()
    {
        // Only one download at a time. Calls while busy do nothing; the next entry starts from
        // FinishDownload.
        if (isDownloading)
        {
            return;
        }

        if (loaderInfoList.Count <= 0)
        {
            return;
        }

        isDownloading = true;

        // Only the head entry is requested.
        assetBundleLoader.LoadAssetBundles(loaderInfoList[0].ID, loaderInfoList[0].filePath, this);
    }

    /*
     * <Comment in Korean>
     * 
     * 다운의 마무리를 짓는다.
     * 
     * Complete에서 자동으로 Call 된다. 
     */
    public void FinishDownload(int _ID)
    {
        // Cleared first so that StartDownload below can start the next entry. With duplicate IDs
        // the earliest entry is removed; with an unknown ID nothing is removed and the head is
        // requested again.
        isDownloading = false;

        for (int i = 0; i < loaderInfoList.Count; i++)
        {
            if (loaderInfoList[i].ID == _ID)
            {
                loaderInfoList.RemoveAt(i);
                break;
            }
        }

        StartDownload();
    }

    private string MakeFilePath(string _assetBundleName)
    {
        // File 경로 설정
        if (isThePathStreamingAssets == true)
        {
            // On Android, Application.dataPath is the .apk, so this points into its assets folder.
            return string.Format("jar:file://{0}!/assets/{1}", Application.dataPath, _assetBundleName);
        }
        else
        {
            return null;
        }
    }
    // ProgressHandler 안해도 curl로 다운로드 하기 때문에 총 진행률을 볼수 없음
    public void OnProgressInAssetBundles(int id, WWW www)
    {
        if (ProgressHandler != null)
        {
            ProgressHandler.Invoke(id,www.progress);
        }
    }
    // 에러가 났을때
    public void OnFailedInAssetBundles(int id, string error)
    {
        // Nothing is dequeued here. ErrorHandler has to call FinishDownload to move the queue on.
        if(ErrorHandler != null)
        {
            ErrorHandler.Invoke(id, error);
        }
    }

    // 다운로드가 완료되었을때
    public void OnCompletedInAssetBundles(int id, WWW www)
    {
        // Uses the head entry, not id, because the head is the one being downloaded. The
        // collection data is read from a GameObject in the bundle.
        GameObject go = www.assetBundle.Load(loaderInfoList[0].spriteCollectionDataName, typeof(GameObject)) as GameObject;

        tk2dSpriteCollectionData spriteData = go != null ? go.GetComponent<tk2dSpriteCollectionData>() : null;

        // Without collection data no handler runs, but the head entry is still removed below, so
        // the queue moves on.
        if (spriteData == null)
        {
            Debug.LogError("is null");
        }
        else if (CompleteHandler != null)
        {
            CompleteHandler.Invoke(loaderInfoList[0].ID, spriteData);
        }

        www.assetBundle.Unload(false);

        // Removal waits for the end of the frame, so the head entry stays in place after the
        // handler has run.
        StartCoroutine("OnWaitEndFrame");
    }
    IEnumerator OnWaitEndFrame()
    {
        yield return new WaitForEndOfFrame();
        // Removes the head entry and starts the next one in the queue.
        FinishDownload(loaderInfoList[0].ID);
    }
}
