/*
 * Receives result strings for initialization, login, logout, account, character, token, push,
 * purchase, UI, config and shop requests and turns each into calls on StoveManager, SelectServer
 * and other shared singletons. Each handler first drops null or empty input through IsStringError;
 * most then parse the text with MiniJSON as a dictionary and branch on its integer return_code.
 * Outcomes are mostly reported through StoveManager's OnSuccess, OnFailed or one of its message or
 * log failure variants, so the operation waiting there learns how the request ended. Some codes
 * first store data from the reply, such as user status, tokens, order ids, character data, server
 * hosts or shop data. The component itself keeps no state.
 */
using UnityEngine;
using System.Collections;
using BRIVONOR;

public class StoveAction : MonoBehaviour {
    /// <summary>
    /// Codes 0 and 39007 both report success. 39001 and 39999 set SelectServer's network error flag
    /// before reporting: the first through the retry variant, the second through the failing one.
    /// 39008 logs out with MoveFirstScene passed for both callback arguments, so the first scene is
    /// reached whichever callback runs. Any other code goes to OnLogAndFail with its raw number.
    /// </summary>
    public void InitializeCallBack(string result)
    {
        Debug.LogWarning("##InitializeCallBack##");
        if (IsStringError(result) ) return;
        //{"return_code":0,"return_message":""}
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        // MiniJSON yields integers as long, so this unboxing cast matches. A payload that is not a
        // JSON object, or that lacks return_code, throws here before the switch is reached.
        long return_code = (long)json["return_code"];
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            case 0:/* 앱 최신버전 확인 */
                StoveManager.inst.OnSuccess();
                break;
            case 39007:
                StoveManager.inst.OnSuccess();
                break;
            case 39001:
                SelectServer.inst.isNetworkError = true;
                StoveManager.inst.OnMessageAndRetry(return_code.ToString());
                break;
            case 39999:
                SelectServer.inst.isNetworkError = true;
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
            case 39008:
                StoveManager.inst.Logout(SelectServer.inst.MoveFirstScene, SelectServer.inst.MoveFirstScene);
                break;
            default:
                StoveManager.inst.OnLogAndFail(return_code);
                break;
        }
    }

    /// <summary>
    /// The payload is the bare text true or false, not JSON. Only an exact, case-sensitive "true"
    /// enables auto-login and anything else disables it. Success is reported either way.
    /// </summary>
    public void AutologinStatusCallBack(string result)
    {
        Debug.LogWarning("##AutologinStatusCallBack##");
        if (IsStringError(result) ) return;
        //result = "true" or "false"
        if(result.Equals("true"))
        {
            StoveManager.inst.SetAutoLoginStatus(true);
        }
        else
        {
            StoveManager.inst.SetAutoLoginStatus(false);
        }
        StoveManager.inst.OnSuccess();
    }

    /// <summary>
    /// Code 0 reports nothing directly; it only passes the whole parsed dictionary to SetUserStatus
    /// with false as the second argument, where registerCallBack passes true. 39008 succeeds only
    /// if a user status is already held, otherwise it logs out to the first scene. 39005 fails
    /// without a message, while 39004 and 39009 show one.
    /// </summary>
    public void LoginCallBack(string result)
    {
        Debug.LogWarning("##LoginCallBack##");
        if (IsStringError(result) ) return;
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            case 39004:
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
            case 0:/* 로그인 인증 성공 */
                StoveManager.inst.SetUserStatus(json, false);
                break;
            case 39005:/* 스토브계정 로그인 실패(유저취소) */
                StoveManager.inst.OnFailed();
                break;
            case 39008:/* 자동 로그인 성공 */
                if (StoveManager.inst.getUserStatus != null)
                {
                    StoveManager.inst.OnSuccess();
                }
                else
                {
                    StoveManager.inst.Logout(SelectServer.inst.MoveFirstScene, SelectServer.inst.MoveFirstScene);
                }
                break;
            case 39009:
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
            default:
                StoveManager.inst.OnLogAndFail(return_code);
                break;
        }
    }

    /// <summary>
    /// Follows LoginCallBack, except that 39005 and unknown codes show a message through
    /// OnMessageAndFail instead of failing silently or only being logged.
    /// </summary>
    public void GuestLoginCallBack(string result)
    {
        Debug.LogWarning("##GuestLoginCallBack##");
        if (IsStringError(result) ) return;
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            case 39004:
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
            case 39005:
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
            case 0:/* 로그인 인증 성공 */
                StoveManager.inst.SetUserStatus(json, false);
                break;
            case 39008:/* 자동 로그인 성공 */
                if (StoveManager.inst.getUserStatus != null)
                {
                    StoveManager.inst.OnSuccess();
                }
                else
                {
                    StoveManager.inst.Logout(SelectServer.inst.MoveFirstScene, SelectServer.inst.MoveFirstScene);
                }
                break;
            case 39009:
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
            default:
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
        }
    }

    /// <summary>
    /// On code 0 the user status is reset before moving to the first scene. 39006 moves there
    /// without resetting it. Other codes go to OnLogAndFail with no scene change.
    /// </summary>
    public void LogoutCallBack(string result)
    {
        Debug.LogWarning("##LogoutCallBack##");
        if (IsStringError(result) ) return;
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        Debug.LogWarning("return_code: " + return_code);
        //LOGOUT_SUCCESS = {"return_code":0,"return_message":"로그아웃 성공하였습니다."}
        //LOGOUT_STOVE_SERVICE_IS_INVALID = {"return_code":39006,"return_message":"서버서비스 유효성 체크 실패"}
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            case 0:/* 로그아웃 성공 */
                StoveManager.inst.setUserStatusInit();
                SelectServer.inst.MoveFirstScene();
                break;
            case 39006:/* 서버서비스 유효성 체크 실패 */
                SelectServer.inst.MoveFirstScene();
                break;
            default:
                StoveManager.inst.OnLogAndFail(return_code);
                break;
        }
    }

    /// <summary>
    /// On success the local user status is cleared first and SendPacketChangeAccountState runs
    /// afterwards. 39006 only returns to the first scene.
    /// </summary>
    public void UnregisterCallBack(string result)
    {
        Debug.LogWarning("##UnregisterCallBack##");
        if (IsStringError(result) ) return;

        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        //UNREGISTER_SUCCESS = {"return_code":0,"return_message":"탈퇴처리에 성공하였습니다."}
        //UNREGISTER_STOVE_SERVICE_IS_INVALID = {"return_code":39006,"return_message":"서버 서비스 유효성 체크 실패"}
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            case 0:/* 탈퇴처리 성공 */
                StoveManager.inst.setUserStatusInit();
                StoveManager.inst.SendPacketChangeAccountState();
                break;
            case 39006:/* 서버 서비스 유효성 체크 실패 */
                SelectServer.inst.MoveFirstScene();
                break;
            default:
                StoveManager.inst.OnLogAndFail(return_code);
                break;
        }
    }

    /// <summary>
    /// On code 0 the reply must hold character_name as a string and character_no as an integer; a
    /// non-integer number throws before success is reported. Both values are stored on StoveManager
    /// before OnSuccess runs.
    /// </summary>
    public void setCharacterCallBack(string result)
    {
        Debug.LogWarning("##setCharacterCallBack##");
        if (IsStringError(result) ) return;
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            case 0:
                StoveManager.inst.character_name = (string)json["character_name"];
                StoveManager.inst.character_no = (long)json["character_no"];
                StoveManager.inst.OnSuccess();
                break;
            case 39006:
                StoveManager.inst.OnFailed();
                break;
            default:
                StoveManager.inst.OnLogAndFail(return_code);
                break;
        }
    }

    /// <summary>
    /// Every code lands in the default branch. Code 0 stores the token on the current user status,
    /// which must already exist or the assignment throws; any other code goes to OnLogAndFail.
    /// </summary>
    public void GetGameTokenCallBack(string result)
    {
        Debug.LogWarning("##GetGameTokenCallBack##");
        if (IsStringError(result) ) return;
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            default:
                if (return_code == 0)
                {
                    StoveManager.inst.getUserStatus.login_info.game_access_token = (string)json["game_access_token"];
                    print("StoveManager.inst.getUserStatus.login_info.game_access_token received");
                    StoveManager.inst.OnSuccess();
                }
                else
                {
                    StoveManager.inst.OnLogAndFail(return_code);
                }
                break;
        }
    }

    public void getPushInfoCallBack(string result)
    {
        Debug.LogWarning("##getPushInfoCallBack##");
        if (IsStringError(result) ) return;

        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            case 38001:
                StoveManager.inst.OnLogAndFail(return_code);
                return;
        }
        // is_active is read for every return code except 38001, so those payloads must carry it
        // as a JSON boolean.
        bool is_active = (bool)json["is_active"];
        // True reports success and false reports failure, so a query that succeeded with push
        // turned off still reaches OnFailed.
        if (is_active)
        {
            StoveManager.inst.OnSuccess();
        }
        else
        {
            StoveManager.inst.OnFailed();
        }
    }

    /// <summary>
    /// Here 38001 is a silent OnFailed, whereas getPushInfoCallBack sends the same code to
    /// OnLogAndFail.
    /// </summary>
    public void setPushInfoCallBack(string result)
    {
        Debug.LogWarning("##setPushInfoCallBack##");
        if (IsStringError(result) ) return;

        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            case 0:
                StoveManager.inst.OnSuccess();
                break;
            case 38001:
                StoveManager.inst.OnFailed();
                break;
            default:
                StoveManager.inst.OnLogAndFail(return_code);
                break;
        }
    }

    //구매 성공, 취소 콜백
    public void BuyCallBack(string result)
    {
        Debug.LogWarning("##BuyCallBack##");
        if (IsStringError(result) ) return;
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        // order_id is read for every code but stored on StoveManager only on success. A missing
        // key gives null here rather than an exception.
        string order_id = (string)json["order_id"];
        string return_message = (string)json["return_message"];
        // Convert.ToInt32 accepts the long that MiniJSON produces, and a double as well, unlike
        // the direct long casts elsewhere. It throws OverflowException for values outside the int
        // range.
        int return_code = System.Convert.ToInt32(json["return_code"]);

        switch (return_code)
        {
            case 0:/* 결제성공 */
                StoveManager.inst.order_id = order_id;
                StoveManager.inst.OnSuccess();
                break;
            case 31105:/* 결제 취소 */
                // Cancel only hides the busy indicator and reports neither success nor failure. On
                // success the indicator is left as it is.
                IndicatorInfinite.inst.Hide();
                break;
            default:
                IndicatorInfinite.inst.Hide();
                StoveManager.inst.OnBuyMessageAndFail(return_code.ToString());
                break;
        }
    }

    //구매창 나가기 콜백
    public void BuyCancelCallBack(string result)
    {
        Debug.LogWarning("##BuyCancelCallBack##");
        if (IsStringError(result) ) return;

        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        string return_message = (string)json["return_message"];
        long return_code = (long)json["return_code"];
        Debug.LogWarning(json.ToString());

        // The indicator is hidden before the switch, so every parsed code clears it, including
        // 31001, which reports nothing further.
        IndicatorInfinite.inst.Hide();
        switch (return_code)
        {
            // 결제 취소(사용자 취소) va process finish
            case 31001:
                break;
            default:
                StoveManager.inst.OnBuyMessageAndFail(return_code.ToString());
                break;
        }
    }

    #region 스토브 UI 오픈 관련 콜백 함수(launchUI)
    public void launchUICallBack(string result)
    {
        Debug.LogWarning("##launchUICallBack##");
        if (IsStringError(result) ) return;
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;

        // ui_num must be present as an integer in every reply. A missing or non-integer value
        // throws before any result is reported.
        long uiType = (long)json["ui_num"];

        long return_code = (long)json["return_code"];//api 실행 성공여부(ui종료 정상과 ui종료 프로세스처리 관계없음)
        Debug.LogWarning(json.ToString());

        if (return_code != 0)
        {
            StoveManager.inst.OnFailed();
            return;

        }
        else
        {
            StoveManager.inst.OnSuccess();
        }
    }
    #endregion

    #region 콜백 시스템 관련
    /// <summary>
    /// On code 0 the nested config_info object must be present; otherwise the as-cast gives null
    /// and indexing it throws. GAME_DNS becomes SelectServer's CONNECT_HOST and CDN_DNS its
    /// FTP_HOST, and both are set before OnSuccess runs.
    /// </summary>
    public void getConfigCallBack(string result)
    {
        Debug.LogWarning("##getConfigCallBack##");
        if (IsStringError(result) ) return;
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;

        long resultCode = (long)json["return_code"];
        string resultMessage = (string)json["return_message"];
        //성공
        if (resultCode == 0)
        {
            Debug.LogWarning("GetConfig Success()");
            var config_info = json["config_info"] as System.Collections.IDictionary;
            string GAME_DNS = (string)config_info["GAME_DNS"]; //string
            // The cast requires GAME_PORT to arrive as a JSON string. A numeric value would come
            // back as a long and throw here.
            string GAME_PORT = (string)config_info["GAME_PORT"];//int     
            string CDN_DNS = (string)config_info["CDN_DNS"];//string

            SelectServer.inst.CONNECT_HOST = GAME_DNS;
            SelectServer.inst.FTP_HOST = CDN_DNS;
            StoveManager.inst.OnSuccess();
        }
        else//실패
        {
            StoveManager.inst.OnFailed();
            Debug.LogWarning("GetConfig Failed()\n" + resultCode);
        }
    }

    /// <summary>
    /// 39006 is ignored without any report to StoveManager. Every other non-zero code shows a
    /// message.
    /// </summary>
    public void quickButtonCallBack(string result)
    {
        Debug.LogWarning("##quickButtonCallBack##");
        if (IsStringError(result) ) return;

        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        Debug.LogWarning(json.ToString());
        switch (return_code)
        {
            case 0://쿼트메뉴 정상 실행(결제완료 or 닫힘)
                StoveManager.inst.OnSuccess();
                break;
            case 39006:// 퀵버튼메뉴 유효성 체크 실패
                break;
            default:
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
        }
    }

    /// <summary>
    /// Code 0 passes the raw JSON text, not the parsed dictionary, to SetShopData before success is
    /// reported. Codes 31006 to 31008 take the same path as any other failure code.
    /// </summary>
    public void MarketItemListCallBack(string result)
    {
        Debug.LogWarning("##MarketItemListCallBack##");
        if (IsStringError(result) ) return;
        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        Debug.LogWarning("result = " + result);

        switch (return_code)
        {
            case 31006:
            case 31007:
            case 31008:
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
            case 0:
                ReceivedData.inst.stove.SetShopData(result);
                StoveManager.inst.OnSuccess();
                break;
            default:
                StoveManager.inst.OnMessageAndFail(return_code.ToString());
                break;
        }
    }

    /// <summary>
    /// The payload is only checked for emptiness and never parsed. Music stops, then at most one
    /// connection is closed, and only when GlobalVar.isAliveNetwork is set: the login server if it
    /// is connected, otherwise the game server. All prefabs are removed before returning to the
    /// first scene.
    /// </summary>
    public void ServerLockCallBack(string result)
    {
        Debug.LogWarning("##MarketItemListCallBack##");
        if (IsStringError(result) ) return;

        Debug.Log("result = " + result);
        AudioSystem.inst.StopBGM();
        if (GlobalVar.isAliveNetwork)
        {
            if (Network.Instance.LoginServer.Connected)
                Network.Instance.DisconnectTo(ServerType.LoginServer);
            else if (Network.Instance.GameServer.Connected)
                Network.Instance.DisconnectTo(ServerType.GameServer);
        }
        MainSystemManager.RemovePrefabAll();
        SelectServer.inst.MoveFirstScene();
    }
    #endregion

    /*
     * 
     * 콜백 시스템
     */
    #region 콜백 시스템 관련
    public void registerCallBack(string result)
    {
        // Any non-zero code shows a message and stops. On success the user status is stored with
        // true as SetUserStatus's second argument, an open game-server connection is dropped,
        // isRegister is set, and then the LOAD prefab is shown.
        Debug.LogWarning("##registerCallBack##");

        if (IsStringError(result)) return;

        var json = MiniJSON.Json.Deserialize(result) as System.Collections.IDictionary;
        long return_code = (long)json["return_code"];
        if (return_code != 0)
        {
            StoveManager.inst.OnMessageAndFail(return_code.ToString());
            return;
        }
        StoveManager.inst.SetUserStatus(json, true);

        // 회원가입을 한 후에 로그인 서버로 다시 접속함
        if (Network.Instance.GameServer.Connected)
            Network.Instance.DisconnectTo(ServerType.GameServer);

        GlobalVar.isRegister = true;
        MainSystemManager.ChangePrefab(MainSystemManager.PREFAB_INDEX.LOAD);
    }

    /// <summary>
    /// Null or empty input is logged as an error and returns true, and every handler returns at
    /// once on true, so no outcome is reported for that result. Otherwise the raw text is logged
    /// and false is returned.
    /// </summary>
    private bool IsStringError(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogError("result is null");
            return true;
        }
        else
        {
            Debug.LogWarning(str);
            return false;
        }
    }

    /// <summary>
    /// Returns true only for return_code 0. Any other value is logged as an error under the
    /// InitializeCallBack label.
    /// </summary>
    private bool IsReturnCodeCompleted(System.Collections.IDictionary dic)
    {
        long return_code = (long)dic["return_code"];
        if (return_code != 0)
        {
            Debug.LogError("InitializeCallBack()\nreturn_code: " + return_code);
            return false;
        }
        return true;
    }
    #endregion
}
