using UnityEngine;

/// <summary>
/// Receives the progress and the outcome of an AssetBundlesLoader download (id tells the request apart).
/// </summary>
public interface AssetBundlesLoaderDelegate
{
	void OnProgressInAssetBundles(int id, WWW www);
	void OnFailedInAssetBundles(int id, string error);
	void OnCompletedInAssetBundles(int id, WWW www);
}
