/*
 * Holds where one downloadable file lives on the server and in the local cache, plus its name,
 * extension, directory and encryption flag. SetData overwrites all six fields in one call, with
 * encryption off unless asked for.
 */
using UnityEngine;

using System;

using ICSharpCode.SharpZipLib.Zip;

// DownloadStatus download status 정보를 정리한 class 이고
[Serializable]
public class DownloadStatus {

    public string Name;
    public string Extension;
    public string Dir;

    public string ServerPath;
    public string CachePath;

    public bool NeedEncrypt;

    public void SetData ( 
        string __name,
        string __extension, 
        string __dir,
        string __serverPath, 
        string __cachePath,
        bool __needEncrypt = false ) 
    {

        this.Name = __name;
        this.Extension = __extension;
        this.Dir = __dir;
        
        this.ServerPath = __serverPath;
        this.CachePath = __cachePath;

        this.NeedEncrypt = __needEncrypt;
    }
}
