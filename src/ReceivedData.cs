/*
 * Scene-wide holder, reached through the static inst property, for data received from the server:
 * game config, shop data and the player's own data. The static helpers read from inst.gameConfig
 * or inst.myData, so those fields must be filled before the helpers are called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReceivedData : MonoBehaviour {

	static ReceivedData _inst;

	public string fakeUserData = null;
	public string NickName = null;									// 닉네임
	public bool isTutorialMode = false;

	public delegate void StaticVoidHandler();
	public delegate void StaticBoolHandler(bool result);

	/// <summary>
	/// Callback slots with no argument or a bool result, for other code to attach and call.
	/// </summary>
	public StaticVoidHandler staticVoidHandler;
	public StaticBoolHandler staticBoodHandler;

	// DB Datas
	public ReceivedGameConfig gameConfig = null;					// GameConfig Loaded
	public ReceivedStove stove = null;								// Free, Big money, Small money...
	public string fakeStoveShopJSON = null;
	public SlotPositionInfo slotPositionInfo_item = null;
	public SlotPositionInfo slotPositionInfo_bg = null;
	public List<SlotInfo> fixingPositionInfo = null;
	public ReceivedMyData myData = null;							// Mystruct Datas
    
	// Static Function
	public static ReceivedData inst	{
		get {
			// The instance is found with FindObjectOfType and cached. If none exists, an error is
			// logged, null is returned, and the search runs again on the next access.
			if (_inst == null)
            {
                _inst = (ReceivedData)FindObjectOfType(typeof(ReceivedData));

                if (_inst != null)
                    return _inst;

                Debug.LogError("dont found ReceivedData");
                return null;
			}
			return _inst;			
		}
	}
    
    /// <summary>
    /// get Item StructData
    /// </summary>
    /// <returns></returns>
    public static StructData getStructData(int structIdx)
    {
        // Like the other static helpers, this throws NullReferenceException when there is no
        // instance or the field it reads is still null.
        return inst.gameConfig.getItemData(structIdx);
    }

    public static L_StructInfo getStructInfo(int structIdx, int itemIdx)
    {
        return inst.gameConfig.getItemInfo(structIdx, itemIdx);
    }
    /// <summary>
    /// get MyStruct Item StructData
    /// only for MyItem
    /// </summary>
    /// <returns></returns>
    public static MyStruct getMyStruct(int structIdx)
    {
        return inst.myData.getMyStruct(structIdx);
    }

    public static bool getThemeOpenState()
    {
        return inst.gameConfig.getThemeOpenState();
    }

    // for Test
    public bool __UseAllItem = false;

    public bool __UseTestUV = false;
}
