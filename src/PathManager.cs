public class PathManager
{
    const string _FOLDER_NAME_XML_DATAS= "";
    const string _EXTANTION_XML = ".xml";
    const string _DICE_DATA_THEME_ID = "DiceDatas.xml";
    const string _USER_DATA = "UserData.xml";
    const string _ITEM_DATA = "ItemData.xml";
    const string _THEME_INFO = "ThemeInfo.xml";
    const string _USER_DATA_2 = "UserData2";
    const string _USER_DATA_ENCRYPT = "UserDataEncrypt";
    const string _INGAME_ANIMATION = "Animations/InGame/{0}";

    static PathManager _inst;

    public bool isThePathStreamingAssets = true;

    public PathManager()
    {
    }

    /// <summary>
    /// Created on first read. Later reads get the same object, so `isThePathStreamingAssets` is
    /// shared state.
    /// </summary>
    public static PathManager inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new PathManager();
            }
            return _inst;
        }
    }

    public string Dice
    {
        get
        {
            return _DICE_DATA_THEME_ID;
        }
    }

    public string UserData
    {
        get
        {
            return _USER_DATA;
        }
    }

    public string ItemData
    {
        get
        {
            return _ITEM_DATA;
        }
    }

    public string ThemeInfo
	{
        get
        {
            return _THEME_INFO;
        }
    }


    public string UserData2
    {
        get
        {
            return _USER_DATA_2;
        }
    }

    public string UserDataEncrypt
    {
        get
        {
            return _USER_DATA_ENCRYPT;
        }
    }

    /// <summary>
    /// Returns a format template. Callers fill `{0}` with string.Format, so "Jump" becomes
    /// "Animations/InGame/Jump".
    /// </summary>
    public string InGame_Animation
    {
        get
        {
            return _INGAME_ANIMATION;
        }
    }

    public static string getCacheDirPath(bool isFile)
    {
        if (isFile)
        {
            UnityEngine.Debug.LogError("Path: file://" + UnityEngine.Application.persistentDataPath + "/TTD/Cache");
            return "file://" + UnityEngine.Application.persistentDataPath + "/TTD/Cache";
        }

        UnityEngine.Debug.LogError("Path: " + string.Format(UnityEngine.Application.persistentDataPath + "/TTD/Cache", new object[0]));

        return UnityEngine.Application.persistentDataPath + "/TTD/Cache";
    }
}
