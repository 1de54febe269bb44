/*
 * Shows a rotating tip on a UI Text, reading localized strings whose keys are a prefix plus an
 * index 0–9. Init picks a first random tip, and SetText then reschedules itself through
 * coChangeText every TextChangeDelay seconds, unless test mode is on. In test mode a button is
 * shown instead, and each click steps through the keys in order.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TipDialog : MonoBehaviour
{    
    public enum TipType
    {
        None = 0,
        Loading,
        Gacha
    }

    public Text txtTipBody;
    public float TextChangeDelay;

    string _strBody = string.Empty;
    int _textMaxCount;
    /// <summary>
    /// Index of the tip on screen; -1 means none yet, so the first random pick never counts as a
    /// repeat.
    /// </summary>
    int _curIndex = -1;

    int _testIdx = -1;    
    bool _isGachaText = true;

    public GameObject objTestButton;

    void Start()
    {
        if(GlobalVar.tipDialog_TestMode)
        {
            objTestButton.SetActive(true);
        }
        else
        {
            objTestButton.SetActive(false);
        }        
    }

    public void Init(TipType type)
    {
        // The incoming type is replaced by a random choice between Loading and Gacha.
        int rand = Random.Range(0, 2);
        if(rand == 0)
        {
            type = TipType.Loading;
        }
        else
        {
            type = TipType.Gacha;
        }

        _textMaxCount = 0;
        _curIndex = -1;
        
        switch( type)
        {
            case TipType.None:
                break;

            case TipType.Loading:                
                _textMaxCount = 10;
                _strBody = "txtTipLoading_";
                break;

            case TipType.Gacha:                
                _textMaxCount = 10;
                _strBody = "txtTipGacha_";
                break;
        }

        SetText();
    }

    string GetRandomStrBody()
    {
        int randomStrBodyIdx = Random.Range(0, 2);

        if(randomStrBodyIdx == 0)
        {
            return "txtTipLoading_";
        }

        return "txtTipGacha_";
    }

    string GetStrBody(int typeIdx)
    {
        if(typeIdx == 0)
        {
            return "txtTipLoading_";
        }

        return "txtTipGacha_";
    }

    void SetText()
    {
        int tempIndex = _curIndex;
        // Draws until the index differs from the previous one, e.g. previous 3, draws 3 then 7,
        // result 7. With at most one tip the loop would never end, so it falls back to 0.
        while (_curIndex == tempIndex)
        {
            if (_textMaxCount <= 1)
            {
                _curIndex = 0;
                break;
            }

            tempIndex = UnityEngine.Random.Range(0, _textMaxCount);
        }

        _curIndex = tempIndex;        
        // The key prefix is drawn afresh here, independent of the one set in Init.
        string resultStrBody = GetRandomStrBody() + _curIndex;
        string strText = TextManager.GetText(resultStrBody);

        txtTipBody.text = strText;
        
        // Each non-test call starts one coroutine, which calls SetText again, keeping a single
        // repeating chain.
        if (!GlobalVar.tipDialog_TestMode)
        {
            StartCoroutine(coChangeText());
        }
    }

    IEnumerator coChangeText()
    {
        yield return new WaitForSeconds(TextChangeDelay);

        if (gameObject != null)
        {
            SetText();
        }
        else
        {
            Debug.Log("game obj is null.");
        }
    }

    void OnClickSetNextText()
    {
        // Starting from -1 with Gacha selected, the first click shows "txtTipGacha_0". After index
        // 9 the next click wraps to 0 and switches to the Loading keys.
        if (++_testIdx > 9)
        {          
            _isGachaText = !_isGachaText;
            _testIdx = 0;
        }

        int typeIdx =!_isGachaText ? 0 : 1;
        string resultStrBody = GetStrBody(typeIdx) + _testIdx;
        string strText = TextManager.GetText(resultStrBody);

        Debug.Log("result_text: " + resultStrBody);

        txtTipBody.text = strText;
    }
}
