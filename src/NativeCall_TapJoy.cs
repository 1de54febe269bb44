/*
 * Forwards analytics calls to NativeManager under the "tapjoy." prefix through one lazily created
 * shared instance. The three user setters each send one caller-supplied string. Every trackEvent
 * method sends the same command with a six-element array: two fixed labels, two detail strings, a
 * value name and a number. Each method writes a Debug.Log line before forwarding, so the calls can
 * be traced in the Unity console.
 */
using UnityEngine;

public class NativeCall_TapJoy
{

    /// <summary>
    /// Created on the first read of Instance; no other state is kept, so the methods can be called
    /// in any order.
    /// </summary>
    private static NativeCall_TapJoy _Instance = null; 
    public static NativeCall_TapJoy Instance
    {
        get 
        {
            if (_Instance == null)
            {
                _Instance = new NativeCall_TapJoy();
            }
            return _Instance;
        }      
    }

    public void setUser(string id)
    {
        Debug.Log("NativeCall_TapJoy.setUser() called");

        NativeManager.Instance.Call("tapjoy.setUser",new object[] { id });
    }

    /// <summary>
    /// Level and friend count arrive as strings and are forwarded unchanged, so any number
    /// formatting is left to the caller.
    /// </summary>
    public void setUserLevel(string lv)
    {
        Debug.Log("NativeCall_TapJoy.setUserLevel() called");

        NativeManager.Instance.Call("tapjoy.setUserLevel",new object[] { lv });
    }

    public void setUserFriends(string count)
    {
        Debug.Log("NativeCall_TapJoy.setUserFriends() called");

        NativeManager.Instance.Call("tapjoy.setUserFriends", new object[] { count });
    }

    public void trackEventGold(string valueName, long value)
    {
        Debug.Log("NativeCall_TapJoy.trackEventGold() called");

        // The last element is the caller's long value, which makes this the only event whose
        // number is not fixed at 1; both detail slots are empty strings.
        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "자산", "골드 사용", "", "", valueName, value });
    }

    public void trackEventPlayMusic(string parameter1, string parameter2, string valueName)
    {
        Debug.Log("NativeCall_TapJoy.trackEventPlayMusic() called");

        // Both detail strings come from the caller, and the number is 1, so each call records a
        // single occurrence. The item, gacha, clear and theme events reuse this layout and differ
        // only in the second label.
        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "콘텐츠 이용", "곡별 이용(플레이)", parameter1, parameter2, valueName, 1 });
    }

    public void trackEventItem(string parameter1, string parameter2, string valueName)
    {
        Debug.Log("NativeCall_TapJoy.trackEventItem() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "콘텐츠 이용", "아이템 이용", parameter1, parameter2, valueName, 1 });
    }

    public void trackEventGacha(string parameter1, string parameter2, string valueName)
    {
        Debug.Log("NativeCall_TapJoy.trackEventGacha() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "콘텐츠 이용", "가챠 이용", parameter1, parameter2, valueName, 1 });
    }

    public void trackEventMusicClear(string parameter1, string parameter2, string valueName)
    {
        Debug.Log("NativeCall_TapJoy.trackEventMusicClear() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "콘텐츠 이용", "곡별 이용(클리어)", parameter1, parameter2, valueName, 1 });
    }

    public void trackEventTheme(string parameter1, string parameter2, string valueName)
    {
        Debug.Log("NativeCall_TapJoy.trackEventTheme() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "콘텐츠 이용", "테마별 이용(플레이)", parameter1, parameter2, valueName, 1 });
    }

    public void trackEventAdPlay()
    {
        Debug.Log("NativeCall_TapJoy.trackEventAdPlay() called");

        // The two ad events take no arguments and share their first two labels; they differ only
        // in the third and fifth strings, and the fourth is empty.
        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "콘텐츠 이용", "광고 팝업 이용", "광고 플레이", "", "광고플레이", 1 });
    }

    public void trackEventAdClear()
    {
        Debug.Log("NativeCall_TapJoy.trackEventAdClear() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "콘텐츠 이용", "광고 팝업 이용", "광고 보상 획득", "", "광고 보상 획득", 1 });
    }

    public void trackEventFacebook()
    {
        Debug.Log("NativeCall_TapJoy.trackEventFacebook() called");

        // This is a fully fixed event with no arguments; as in the ad events, the fourth element
        // is an empty string.
        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "소셜", "페이스북공유", "성과자랑", "", "성과자랑", 1 });
    }

    public void trackEventLoginType(string parameter1, string valueName)
    {
        Debug.Log("NativeCall_TapJoy.trackEventLoginType() called");

        // Only the first detail string and the value name come from the caller; the second detail
        // slot is sent empty.
        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "패널분석", "로그인 타입 종류", parameter1, "", valueName, 1 });
    }

    public void trackEventMakeNicname()
    {
        Debug.Log("NativeCall_TapJoy.trackEventMakeNicname() called");

        // This event and the attendance event have empty detail strings and a fixed value name, so
        // every call sends an identical array.
        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "패널분석", "닉네임생성", "", "", "닉네임생성", 1 });
    }

    public void trackEventAttendance()
    {
        Debug.Log("NativeCall_TapJoy.trackEventAttendance() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "패널분석", "출석 보상 획득", "", "", "출석보상획득", 1 });
    }

    public void trackEventTutorialShotNote()
    {
        Debug.Log("NativeCall_TapJoy.trackEventTutorialShotNote() called");

        // The five tutorial events share the first two labels and put the same text in the third
        // and fifth elements, leaving the fourth empty; another tutorial step would follow the
        // same pattern.
        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "패널분석", "튜토리얼 완료 보상 획득", "단노트 오토 플레이", "", "단노트 오토 플레이", 1 });
    }

    public void trackEventTutorialLongNote()
    {
        Debug.Log("NativeCall_TapJoy.trackEventTutorialLongNote() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "패널분석", "튜토리얼 완료 보상 획득", "롱노트 오토 플레이", "", "롱노트 오토 플레이", 1 });
    }

    public void trackEventTutorialUserPlay()
    {
        Debug.Log("NativeCall_TapJoy.trackEventTutorialUserPlay() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "패널분석", "튜토리얼 완료 보상 획득", "유저 플레이", "", "유저 플레이", 1 });
    }

    public void trackEventTutorialDeco()
    {
        Debug.Log("NativeCall_TapJoy.trackEventTutorialDeco() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "패널분석", "튜토리얼 완료 보상 획득", "데코 뽑기", "", "데코 뽑기", 1 });
    }

    public void trackEventTutorialClear()
    {
        Debug.Log("NativeCall_TapJoy.trackEventTutorialClear() called");

        NativeManager.Instance.Call("tapjoy.trackEvent", new object[] { "패널분석", "튜토리얼 완료 보상 획득", "보상 획득", "", "보상 획득", 1 });
    }
} // end of NativeCall_TapJoy class
