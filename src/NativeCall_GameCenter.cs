/*
 * Wraps leaderboard and achievement actions as command strings sent through NativeManager.Call,
 * using the iOS command name on IPhonePlayer and another name elsewhere. A singleton created on
 * first use holds one pending login handler. Login stores that handler and sends the command, and
 * GameCenterLoginCallBack invokes it once and clears it. Scores are sent as strings tagged by
 * ranking type.
 */
using UnityEngine;

public class NativeCall_GameCenter
{
    public delegate void LoginFinishHandler();

    private bool isLogin = false;

    private static NativeCall_GameCenter _Instance;

    public enum RANKING_TYPE
    {
        RANKING_TOTALGOLD = 0,
        RANKING_TOUCHPIG,
        RANKING_GAMESCORE,
    }

    /// <summary>
    /// Only one handler is kept. Calling Login again before the callback replaces the earlier
    /// handler, and passing null leaves nothing to call back.
    /// </summary>
    public LoginFinishHandler loginFinishHandler;

    public static NativeCall_GameCenter Instance
    {
        get
        {
            // Created on first access; being a plain class, it is built with new rather than found
            // in the scene.
            if (_Instance == null)
            {
                _Instance = new NativeCall_GameCenter();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// 로그인 했음
    /// </summary>
    public void GameCenterLoginCallBack()
    {
        Debug.LogWarning("IN GameCenterLoginCallBack");
        if (loginFinishHandler != null)
        {
            loginFinishHandler();
            // Clearing after the call makes the handler run at most once per Login, so later
            // callbacks find it null and only log.
            loginFinishHandler = null;
        }
    }

    /// <summary>
    /// GameCenterLogin
    /// </summary>
    /// <param name="__handler"></param>
    public void Login(LoginFinishHandler __handler = null)
    {
        loginFinishHandler = __handler;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            NativeManager.Instance.Call("gamecenter.authenticateLocalPlayer");
        }
        else
        {
            NativeManager.Instance.Call("gamecenter.login");
        }
    }

    /// <summary>
    /// ShowGamecenterAchievements
    /// </summary>
    public void ShowAchievementsUI()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS this uses the same command as ShowRankBoard, differing only in passing "NO"
            // instead of "YES".
            NativeManager.Instance.Call("gamecenter.showLeaderboardAndAchievements", "NO");
        }
        else
        {
            NativeManager.Instance.Call("gamecenter.ShowAchievement");
        }
    }

    /// <summary>
    /// ReportProgress
    /// </summary>
    /// <param name="achievement_id"></param>
    /// <param name="point"></param>
    public void ReportProgress(string achievement_id, double point = 100.0f)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            NativeManager.Instance.Call("gamecenter.updateAchievements", achievement_id);
        }
        else
        {
            NativeManager.Instance.Call("gamecenter.Achievement", achievement_id);
        }
    }

    /// <summary>
    /// Ranking Score 보내기
    /// </summary>
    /// <param name="type"></param>
    /// <param name="score"></param>
    public void ReportScore(RANKING_TYPE type, string score)
    {
        // Each ranking type maps to a board tag: "gold", "pig" or "game". For example,
        // RANKING_TOUCHPIG with "120" on iOS sends reportScore with "pig" and "120", which
        // NativeManager.Call joins as "pig|120". Values outside the enum send nothing.
        switch (type)
        {
            case RANKING_TYPE.RANKING_TOTALGOLD:
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    NativeManager.Instance.Call("gamecenter.reportScore", "gold", score.ToString());
                }
                else
                {
                    NativeManager.Instance.Call("gamecenter.submitScore", "gold", score.ToString());
                }
                break;
            case RANKING_TYPE.RANKING_TOUCHPIG:
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    NativeManager.Instance.Call("gamecenter.reportScore", "pig", score.ToString());
                }
                else
                {
                    NativeManager.Instance.Call("gamecenter.submitScore", "pig", score.ToString());
                }
                break;
            case RANKING_TYPE.RANKING_GAMESCORE:
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    NativeManager.Instance.Call("gamecenter.reportScore", "game", score.ToString());
                }
                else
                {
                    NativeManager.Instance.Call("gamecenter.submitScore", "game", score.ToString());
                }
                break;
        }
    }

    /// <summary>
    /// ShowGamecenterLeaderboard
    /// </summary>
    public void ShowRankBoard()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            NativeManager.Instance.Call("gamecenter.showLeaderboardAndAchievements", "YES");
        }
        else
        {
            NativeManager.Instance.Call("gamecenter.showLeaderBoard");
        }
    }
}
