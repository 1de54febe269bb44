/*
 * Lazily creates one shared instance whose two methods each forward a "vungle." command with no
 * arguments to NativeManager, one for initialisation and one for showing; it keeps no other state.
 */
using UnityEngine;

public class NativeCall_Vungle
{

    private static NativeCall_Vungle _Instance = null;
    public static NativeCall_Vungle Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new NativeCall_Vungle();
            }
            return _Instance;
        }
    }

    public void init()
    {
        NativeManager.Instance.Call("vungle.initalization");
    }

    public void show()
    {
        NativeManager.Instance.Call("vungle.show");
    }

}
