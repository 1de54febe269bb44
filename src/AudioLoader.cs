/*
 * Loads audio clips in two ways and hands them to an AudioLoaderDelegate keyed by integer index.
 * The asset-bundle path loads every clip from one AssetBundle inside a coroutine, reports once,
 * then unloads the bundle. The file-list path issues one AssetBundlesLoader request per sound file
 * with id 2, receives the results through the AssetBundlesLoaderDelegate callbacks, and counts
 * them against the number of requests issued. The result is reported once issuing has ended and
 * every request has answered, whichever of the two happens last.
 */
using System;
using System.Collections;
using System.Security;

using UnityEngine;
using System.Collections.Generic;

public class AudioLoader : MonoBehaviour, AssetBundlesLoaderDelegate
{
    /// <summary>
    /// Receiver of progress and results; replaced on every LoadAudio call, and when it is null
    /// reports are dropped.
    /// </summary>
    private AudioLoaderDelegate _delegate;
    /// <summary>
    /// Clips gathered by the file-list path, keyed by the index from dicAudioName; recreated at the
    /// start of each file-list run.
    /// </summary>
    private Dictionary<int, AudioClip> dicAudio;
    private Dictionary<string, AudioClip> dicAudioByName;
    /// <summary>
    /// Index-to-file-name map from the caller; used to match finished downloads back to indices and
    /// to pad missing indices with null.
    /// </summary>
    private Dictionary<int, string> dicAudioName;
    /// <summary>
    /// Requests issued in the current file-list run; loadingAudioCount counts callbacks, success or
    /// failure, and equality of the two marks completion.
    /// </summary>
    private int loadingAudioNum;
    private int loadingAudioCount;
    /// <summary>
    /// True while the file-list coroutine is still issuing, so callbacks arriving meanwhile do not
    /// report early.
    /// </summary>
    private bool isIssuingAudio;
    private AssetBundlesLoader _assetBundlesLoader = null;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// All of the loading and the report happen before the first yield, so the delegate is called
    /// on the frame the coroutine starts.
    /// </summary>
    IEnumerator Loading(AssetBundle assetBundle, Dictionary<string, int> dicAudio)
    {
        string __error = string.Empty;
        Dictionary<int, AudioClip> audioClips = new Dictionary<int, AudioClip>();

        Debug.Log("loading audio");

        try
        {
            foreach (var item in dicAudio)
            {
                AudioClip audioClip = null;
                // Empty keys and none.wav still get a null clip under their index, so every entry
                // of the input appears in the result.
                if (item.Key.Length > 0 && !item.Key.Equals("none.wav"))
                {
                    // The segment before the last dot is the asset name: "song.wav" gives "song",
                    // "a.b.wav" gives "b", and "song" stays "song".
                    string[] key_name = item.Key.Split(new char[] { '.' });
                    string file_name = null;
                    if (key_name.Length >= 2)
                    {
                        file_name = key_name[key_name.Length - 2];
                    }
                    else if (key_name.Length == 1)
                    {
                        file_name = key_name[0];
                    }
                    else
                    {
                        Debug.LogError("error - audio name: " + item.Key);
                    }

                    if (file_name != null)
                    {
                        audioClip = assetBundle.Load(file_name, typeof(AudioClip)) as AudioClip;
                        if (audioClip != null)
                        {
                            Debug.Log("Succeed to load audio - " + file_name);
                        }
                        else
                        {
                            Debug.LogError("Failed to load audio - " + file_name);
                        }
                    }
                }
                else
                {
                    Debug.Log("Failed to load audio - " + item.Key);
                }
                audioClips.Add(item.Value, audioClip);
            }

            Debug.Log("success loading audio");

            // The result code is "0" for a finished pass and "-1" when a UnityException was
            // caught.
            __error = "0";
        }
        catch (UnityException e)
        {
            print(e);

            __error = "-1";
        }
        finally
        {
            // Reports and unloads even after an error, passing whatever clips were gathered;
            // Unload(false) releases the bundle but keeps clips already loaded from it.
            if (_delegate != null)
            {
                _delegate.OnResultAudioLoader(__error, audioClips);
            }
            assetBundle.Unload(false);
        }

        yield return new WaitForSeconds(0.1f);
    }

    public void LoadAudio(AssetBundle assetBundle, Dictionary<string, int> dicAudio, AudioLoaderDelegate __delegate)
    {
        _delegate = __delegate;
        StartCoroutine(Loading(assetBundle, dicAudio));
    }

    /// <summary>
    /// Issues requests 0.1 seconds apart. The first .mp3 entry is loaded from the fixed file
    /// Temp.mp3 and later .mp3 entries are skipped; .wav names are used as given unless they
    /// contain none.wav, and any other name issues nothing.
    /// </summary>
    IEnumerator Loading(List<string> listFileName, Dictionary<int, string> dicAudioName)
    {
        Debug.Log("loading audio");

        dicAudio = new Dictionary<int, AudioClip>();
        dicAudioByName = new Dictionary<string, AudioClip>();

        bool isMp3 = false;
        for (int i = 0; i < listFileName.Count; i++)
        {
            string audioName = null;
            if (!isMp3)
            {
                if (listFileName[i].Contains(".mp3"))
                {
                    audioName = "Temp.mp3";
                    isMp3 = true;
                }
                else if (listFileName[i].Contains(".wav") && !listFileName[i].Contains("none.wav"))
                {
                    audioName = listFileName[i];
                }
            }
            else if (listFileName[i].Contains(".wav") && !listFileName[i].Contains("none.wav"))
            {
                audioName = listFileName[i];
            }

            if (audioName != null)
            {
                string audioPath = PBX_Text.GetPathForDocumentsFile(gpGlobalPath.__Dir_Music + audioName);
                string audioUrl = "file://" + audioPath;
                // The AssetBundlesLoader component is added once and reused by later runs on this
                // object.
                if (_assetBundlesLoader == null)
                {
                    _assetBundlesLoader = gameObject.AddComponent<AssetBundlesLoader>();
                }
                _assetBundlesLoader.LoadAssetBundles(2, audioUrl, this);

                loadingAudioNum++;
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Callbacks that arrived during the loop could not report, so if they already match the
        // issued count the report is made here; otherwise the last callback makes it.
        isIssuingAudio = false;

        // With nothing issued no callback will come, so "-1" is reported here with the empty
        // dictionary.
        if (loadingAudioNum == 0)
        {
            Debug.LogError("none audio");

            if (_delegate != null)
            {
                _delegate.OnResultAudioLoader("-1", dicAudio);
            }
        }
        else if (loadingAudioCount == loadingAudioNum)
        {
            ReportAudioResult();
        }
    }

    public void OnProgressInAssetBundles(int id, WWW www)
    {
        if (id == 2 && _delegate != null && www.url.Contains(".mp3"))
        {
            _delegate.OnProgressAudioLoader(www.progress);
        }
    }

    public void OnFailedInAssetBundles(int id, string error)
    {
        if (id == 2)
        {
            // A failure still counts toward completion, and the result is reported if it is the
            // last callback.
            loadingAudioCount++;
            if (!isIssuingAudio && loadingAudioCount == loadingAudioNum)
            {
                ReportAudioResult();
            }
        }

        Debug.Log("Failed to load a asset bundle");
    }

    /// <summary>
    /// Pads dicAudio with null for each index of dicAudioName that got no clip, so indices 0,1,2
    /// with only 1 loaded give {0:null, 1:clip, 2:null}; the code sent is always "0".
    /// </summary>
    private void ReportAudioResult()
    {
        foreach (KeyValuePair<int, string> item in dicAudioName)
        {
            if (!dicAudio.ContainsKey(item.Key))
            {
                dicAudio.Add(item.Key, null);
            }
        }

        if (_delegate != null)
        {
            dicAudioByName.Clear();

            _delegate.OnResultAudioLoader("0", dicAudio);
        }
    }

    /// <summary>
    /// Counts the callback, names the clip after the URL's last path segment and stores it under
    /// the index whose file name matches exactly.
    /// </summary>
    public void OnCompletedInAssetBundles(int id, WWW www)
    {
        if (id == 2)
        {
            loadingAudioCount++;

            AudioClip audioClip = www.audioClip;

            string name = null;

            // The file name is taken after the last backslash or slash.
            string[] nameSplit = www.url.Split(new char[] {'\\', '/'});
            if (nameSplit.Length > 0)
            {
                name = nameSplit[nameSplit.Length - 1];
            }

            if (name == null || name.Length <= 0)
            {
                nameSplit = www.url.Split(new char[] {'/'});
                if (nameSplit.Length > 0)
                {
                    name = nameSplit[nameSplit.Length - 1];
                }
            }

            // An empty name returns after the callback was counted but before the completion
            // check.
            if (name == null || name.Length <= 0)
            {
                Debug.LogError("error - none name");
                return;
            }

            int index = -1;
            foreach (KeyValuePair<int, string> item in dicAudioName)
            {
                if (name.Equals(item.Value))
                {
                    index = item.Key;
                    break;
                }
            }

            if (index >= 0)
            {
                audioClip.name = name;
                dicAudio.Add(index, audioClip);

                dicAudioByName.Add(name, audioClip);

                // The downloaded file is deleted through FileManager once its clip is stored.
                FileManager.Instance.Delete(name);
            }
            else
            {
                // An unmatched URL is treated as the Temp.mp3 download and stored under the first
                // index whose name contains .mp3.
                foreach (KeyValuePair<int, string> item in dicAudioName)
                {
                    if (item.Value.Contains(".mp3"))
                    {
                        Debug.Log("It is completed to load a audio clip - index: " + item.Key + ", name: Temp.mp3");
                        audioClip.name = "Temp.mp3";
                        dicAudio.Add(item.Key, audioClip);

                        dicAudioByName.Add("Temp.mp3", audioClip);

                        FileManager.Instance.Delete("Temp.mp3");
                        break;
                    }
                }
            }

            if (!isIssuingAudio && loadingAudioCount == loadingAudioNum)
            {
                audioClip = null;
                foreach (KeyValuePair<int, AudioClip> item in dicAudio)
                {
                    if (item.Value.name.Contains(".mp3"))
                    {
                        audioClip = item.Value;
                        break;
                    }
                }

                ReportAudioResult();
            }
        }
    }

    /// <summary>
    /// Resets both counters and raises isIssuingAudio before the coroutine starts, so this run's
    /// callbacks are measured against fresh counts.
    /// </summary>
    public void LoadAudio(List<string> listFileName, Dictionary<int, string> _dicAudioName, AudioLoaderDelegate __delegate)
    {
        _delegate = __delegate;
        dicAudioName = _dicAudioName;
        loadingAudioNum = 0;
        loadingAudioCount = 0;
        isIssuingAudio = true;
        StartCoroutine(Loading(listFileName, dicAudioName));
    }
}
