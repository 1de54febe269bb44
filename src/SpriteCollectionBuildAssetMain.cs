/*
 * Test screen for SpriteCollectionDataLoader. Start hooks up the loader's callbacks, OnGUI buttons
 * queue one or two asset bundles and start the download, and Complete puts the first sprite of
 * each loaded collection on image.
 */
using UnityEngine;

public class SpriteCollectionBuildAssetMain : MonoBehaviour {

    public tk2dSprite image;
    public SpriteCollectionDataLoader loader;

    public string assetBundleName = "TEST1.assetbundle";
    public string spriteCollectionName = "TEST1_SpriteCollection";

	void Start () {
        
        loader.ProgressHandler = Progress;
        loader.ErrorHandler = Error;
        loader.CompleteHandler = Complete;

	}

    void Progress(int _id, float _progress)
    {

    }
    void Error(int _id, string _ErrorMsg)
    {
        // Finishing the failed ID removes it from the loader's queue, clears its downloading flag
        // and starts the next entry; without this the queue would stall.
        loader.FinishDownload(_id);
    }
    void Complete(int _id, tk2dSpriteCollectionData _data)
    {
        image.SetSprite(_data, 0);
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "load TEST1"))
        {
            assetBundleName = "TEST1.assetbundle";
            spriteCollectionName = "TEST1_SpriteCollection";

            loader.Load(0, assetBundleName, spriteCollectionName);
            loader.StartDownload();
        }
        if (GUI.Button(new Rect(0, 150, 100, 100), "load TEST2"))
        {
            assetBundleName = "TEST2.assetbundle";
            spriteCollectionName = "TEST2_SpriteCollection";

            loader.Load(0, assetBundleName, spriteCollectionName);
            loader.StartDownload();
        }
        if (GUI.Button(new Rect(150, 0, 100, 100), "load TEST1 TEST2"))
        {
            assetBundleName = "TEST10.assetbundle";
            spriteCollectionName = "TEST10_SpriteCollection";

            loader.Load(0, assetBundleName, spriteCollectionName);

            assetBundleName = "TEST2.assetbundle";
            spriteCollectionName = "TEST2_SpriteCollection";

            loader.Load(1, assetBundleName, spriteCollectionName);
            // Two entries are queued under IDs 0 and 1, and StartDownload fetches them one after
            // another. A press while a download is running only adds to the queue.
            loader.StartDownload();
        }
    }
}
