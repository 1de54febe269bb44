/*
 * Reacts to the results of login, logout, message-send, user-info, friend and post operations,
 * each given as one string. Login and logout results first hide the infinite indicator. A
 * successful login then takes a full-size screenshot through the assigned component, and a logout
 * immediately asks for a new login. Message, user-info and friend results are passed on to
 * FacebookManager. A post result hides the indicator and opens an alert popup whose text depends
 * on whether the message was exactly "true".
 */
using UnityEngine;

public class FaceBookAction : MonoBehaviour
{
    /// <summary>
    /// 스냅샷 찍을 카메라 정보
    /// </summary>
    public FullSizeScreenShot fullSizeScreenShot;

    public void loginSuccess(string msg)
    {
        IndicatorInfinite.inst.Hide();

        Debug.LogWarning("loginSuccess: " + msg);

        // fullSizeScreenShot must be assigned in the scene, or a successful login fails at this
        // line.
        fullSizeScreenShot.OnFullSizeScreenShot();
    }

    private void FullScreenShot()
    {
    

    }

    public void logoutSuccess(string msg)
    {
        IndicatorInfinite.inst.Hide();

        Debug.LogWarning("logoutSuccess: " + msg);

        // A logout result leads straight into a fresh login request, so logging out restarts the
        // login flow.
        NativeCall_FaceBook.Instance.login();
    }

    public void loginCancelled(string msg)
    {
        IndicatorInfinite.inst.Hide();
    }

    private void CallToLogoutProcess()
    {
        logoutSuccess(string.Empty);
    }


    public void sendMessageCallback(string msg)
    {
        // Only the exact strings "success", "canceled" and "error" are handled, and any other
        // message makes no call.
        if (msg.Equals("success"))
        {
            FacebookManager.inst.messageSuccessHandler();
        }
        else if (msg.Equals("canceled"))
        {
            FacebookManager.inst.messageCancelHandler();
        }
        else if (msg.Equals("error"))
        {
            FacebookManager.inst.messageFailHandler();
        }
    }

    public void userInfo(string msg)
    {
        Debug.LogWarning("userInfo: " + msg);

        FacebookManager.inst.getUserInfoAck(msg);
    }

    public void userPicture(string msg)
    {
        Debug.LogWarning("userPicture: " + msg);
    }

    public void friendsInfo(string msg)
    {
        Debug.LogWarning("friends:" + msg);

        FacebookManager.inst.getFriendInfoAck(msg);
    }


    public void postSuccess(string msg)
    {
        Debug.LogWarning("postSuccess: " + msg);

        // Any value other than exactly "true", including "True", takes the failure branch and its
        // failure text.
        if(msg.Equals("true")){
            Indicator.inst.Hide();

            GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
            string msg_text = TextManager.GetText("txtScreenShotPostSuccess");
            string okBtnText = TextManager.GetText("txtCommonConfirm");

            obj.GetComponent<AlertPopup>().Init(string.Empty, msg_text, okBtnText, null);
        }else{
            Indicator.inst.Hide();

            GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);
            string msg_text = TextManager.GetText("txtScreenShotPostFailed");
            string okBtnText = TextManager.GetText("txtCommonConfirm");

            obj.GetComponent<AlertPopup>().Init(string.Empty, msg_text, okBtnText, null);
        }
    }
}
