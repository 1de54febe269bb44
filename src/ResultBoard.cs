/*
 * Keeps one shared result record and turns its judgement counts into a grade. The single instance
 * is created on first access to Instance and holds a BoardList, which SetScoreBoard replaces and
 * GetScoreBoard prints to the log. The two rank methods share one path: counts become a 0–100 rank
 * in GetCalculateRank, then a grade index 0–6 in GetCalculateGrade, which GetGrade maps to a
 * letter. Until SetScoreBoard is called, the default BoardList has all counts at zero, so the rank
 * is 0 and the grade is E.
 */
using UnityEngine;

public class ResultBoard
{
    public class BoardList
    {
        public double _noteScore;           // 기본 노트 점수
        public double _feverScore;          // 피버 점수
        public double _goldScore;
        public int _comboCount;             // 현재 콤보
        public int _maxCombo;               // 최대 콤보
        public int[] _judgementCount = new int[5];    // 판정 수, [0]=Gold Excellent, [1]=Excellent, [2]=Great, [3]=Good, [4]=Miss
    }

    /// <summary>
    /// Starts as an all-zero board; SetScoreBoard swaps in the caller's object by reference, so
    /// later changes the caller makes to it show up here.
    /// </summary>
    public BoardList sBoard = new BoardList();
    
    private static ResultBoard _Instance;
    public static ResultBoard Instance {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ResultBoard();
            }
            return _Instance;
        }
    }
    /// <summary>
    /// 결과 정보 GET SET.
    /// </summary>
    public void SetScoreBoard(BoardList _data)
    {
        sBoard = _data;
    }

    public void GetScoreBoard()
    {
        Debug.Log("---------------------------------------------------");
        Debug.Log("note Score: " + sBoard._noteScore);
        Debug.Log("fever Score: " + sBoard._feverScore);

        // The switch labels only indices 0–4; any larger index would print an empty label.
        for (int i = 0; i < sBoard._judgementCount.Length; i++)
        {
            string strJudge = string.Empty;
            switch (i)
            {
                case 0:
                    strJudge = "Gold Excellent";
                    break;
                case 1:
                    strJudge = "Excellent";
                    break;
                case 2:
                    strJudge = "Great";
                    break;
                case 3:
                    strJudge = "Good";
                    break;
                case 4:
                    strJudge = "Miss";
                    break;
            }

            Debug.Log("judgement [ " + strJudge + " ] Count: " + sBoard._judgementCount[i]);
        }

        Debug.Log("cur Combo: " + sBoard._comboCount);
        Debug.Log("max Combo: " + sBoard._maxCombo);
        Debug.Log("---------------------------------------------------");
    }

    // 결과창에서 발생하는 계산식들.
    public string GetCalculateRankToString()
    {
        // A null or short judgement array falls back to grade 0, which is "E".
        if(sBoard._judgementCount == null || sBoard._judgementCount.Length < 5)
        {
            return GetGrade(0);
        }

        short jackpot = (short)sBoard._judgementCount[0];
        // Excellent and Great counts are merged into one weight class before ranking.
        short awesome = (short)(sBoard._judgementCount[1] + sBoard._judgementCount[2]);
        short good = (short)sBoard._judgementCount[3];
        short miss = (short)sBoard._judgementCount[4];

        byte score = GetCalculateRank(jackpot, awesome, good, miss);
        int grade = GetCalculateGrade(score);

        string strGrade = GetGrade(grade);

        return strGrade;
    }

    public int GetCalculateRankToAddress()
    {
        if (sBoard._judgementCount == null || sBoard._judgementCount.Length < 5)
        {
            // Same fallback as the string version, returning grade index 0.
            return GetCalculateGrade(0);
        }

        short jackpot = (short)sBoard._judgementCount[0];
        short awesome = (short)(sBoard._judgementCount[1] + sBoard._judgementCount[2]);
        short good = (short)sBoard._judgementCount[3];
        short miss = (short)sBoard._judgementCount[4];

        byte score = GetCalculateRank(jackpot, awesome, good, miss);
        int grade = GetCalculateGrade(score);

        return grade;
    }

    /// <summary>
    /// Rank계산 * Jackpot, Awesome, Good, Miss 를 매개변수로 Rank를 계산해 리턴한다.
    /// </summary>
    /// <param name="__jackpot">Jackpot 횟수</param>
    /// <param name="__awesome">Awesome 횟수</param>
    /// <param name="__good">Good 횟수</param>
    /// <param name="__miss">Miss 횟수</param>
    /// <returns>Rank값</returns>
    private byte GetCalculateRank(short __jackpot, short __awesome, short __good, short __miss)
    {
        // Miss adds only to the divisor, so each miss lowers the rank without a term of its own.
        int dividend = __jackpot + __awesome + __good + __miss;
        if (dividend == 0)
            return 0;

        // Each term is truncated on its own. With 50, 30, 10 and 10 (divisor 100) the terms are 50
        // + 24 + 4 = 78, which is grade 2, "C". The sum can't exceed 100 because the weights are
        // at most 100, so the byte cast holds it.
        int jackpot = ((__jackpot * 100) / dividend);
        int awesome = ((__awesome * 80) / dividend);
        int good = ((__good * 40) / dividend);
        byte rank = (byte)(jackpot + awesome + good);

        Debug.Log("GetCalculateRank: " + rank);

        return rank;
    }

    /// <summary>
    /// Grade계산 * Rank를 매개변수로 Grade을 계산해 리턴한다.
    /// </summary>
    /// <param name="__score">Rank값</param>
    /// <returns>Grade값</returns>
    private int GetCalculateGrade(byte __score)
    {
        // The ranges are half-open and don't overlap, so at most one test matches; a score outside
        // 0–100 keeps grade 0.
        byte grade = 0;

        if (IsIn(__score, 0, 50))
            grade = 0;
        if (IsIn(__score, 50, 72))
            grade = 1;
        if (IsIn(__score, 72, 82))
            grade = 2;
        if (IsIn(__score, 82, 88))
            grade = 3;
        if (IsIn(__score, 88, 93))
            grade = 4;
        if (IsIn(__score, 93, 97))
            grade = 5;
        // The upper bound is 101, so a rank of exactly 100 (all Gold Excellent) reaches the top
        // grade.
        if (IsIn(__score, 97, 101))
            grade = 6;

        return grade;


    }

    /// <summary>
    /// 주어진 value 가 min ~ max 사이에 포함되는지 확인.
    /// </summary>
    /// <param name="value">value</param>
    /// <param name="min">min</param>
    /// <param name="max">max</param>
    /// <returns>true or false</returns>
    private bool IsIn(byte __value, int __min, int max)
    {
        // Includes min and excludes max, so 50 counts as grade 1, not grade 0.
        if (__value >= __min && __value < max)
            return true;
        else
            return false;
    }

    private string GetGrade(int __grade)
    {
        string strGrade = string.Empty;
        switch (__grade)
        {
            case 0:
                strGrade = "E";
                break;
            case 1:
                strGrade = "D";
                break;
            case 2:
                strGrade = "C";
                break;
            case 3:
                strGrade = "B";
                break;
            case 4:
                strGrade = "A";
                break;
            case 5:
                strGrade = "S";
                break;
            case 6:
                strGrade = "Z";
                break;
            default:
                // Any index outside 0–6 is returned as its number rather than a letter.
                strGrade = __grade.ToString();
                break;
        }

        // Logs every grade lookup, including the fallback paths.
        Debug.LogWarning("grade : " + strGrade);
        return strGrade;
    }
}
