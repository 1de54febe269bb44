/*
 * Lazily creates one shared instance that passes a URL string unchanged to NativeManager as the
 * single argument of the "web.openURL" command.
 */
using UnityEngine;

public class NativeCall_Web
{
    private static NativeCall_Web _Instance = null; 
    public static NativeCall_Web Instance
    {
        get 
        {
            if (_Instance == null)
            {
                _Instance = new NativeCall_Web();
            }
            return _Instance;
        }      
    }

    public void openURL(string urlString)
    {
        NativeManager.Instance.Call("web.openURL", new object[] { urlString });
    }

} // end of NativeCall_Web class
