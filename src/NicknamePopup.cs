/*
 * Lets a player type a nickname and enables the start action only for an acceptable one. A
 * coroutine polls the input label every half second and tints the start button gray or white
 * through the format check. Init must run before any click, since it stores the start callback and
 * loads the forbidden-word list from an XML resource. On click the text is format-checked, then
 * matched against that list. Only a name passing both is stored in GlobalVar.inputNickname, before
 * the popup is removed and the callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;

public class NicknamePopup : MonoBehaviour {

    public delegate void delegateOnStartButton();
    private delegateOnStartButton OnStartButtonHandler;

    const string _FILTER_DATA_PATH = "FilterData/FilterData_json";
    const string _FILTER_DATA_XML_PATH = "FilterData/FilterData";

    public tk2dSprite startButtonSprite;
    public Text startButtonText;

    public UITextInput uiTextInput;

    /// <summary>
    /// Last label text that was evaluated; the poller re-checks only when the label differs from
    /// it.
    /// </summary>
    string prevText = string.Empty;

    private TextAsset textAsset;
    private List<string> filter_data;
    private short m_Version;
    public List<string> filterDataLists = new List<string>();

    /// <summary>
    /// The button starts gray each time the popup is enabled, until the poller sees an acceptable
    /// name.
    /// </summary>
    void OnEnable(){
        startButtonSprite.color = Color.gray;
        startButtonText.color = Color.gray;
    }

    void OnDisable(){

    }

    /// <summary>
    /// A null callback leaves any earlier handler in place. LoadXMLfilterData fills filter_data,
    /// which IsFilter reads on click.
    /// </summary>
    public void Init(delegateOnStartButton function){

        if(function != null){
            OnStartButtonHandler = function;
        }
        LoadXMLfilterData();
    }

    // Use this for initialization
    void Start () {
        StartCoroutine(corNicknameChecker());
    }

    /// <summary>
    /// Each pass waits 0.5 seconds, re-evaluates only on a changed label, then starts a fresh copy
    /// of itself, so polling lasts as long as the component runs coroutines.
    /// </summary>
    IEnumerator corNicknameChecker()
    {
        yield return new WaitForSeconds(0.5f);
        if ( prevText != uiTextInput.inputLabel.text ) {
            prevText = uiTextInput.inputLabel.text;
            PrintNickname(prevText);
        }
        StartCoroutine(corNicknameChecker());
    }

    private void PrintNickname(string __strInput)
    {
        if(uiTextInput == null){
            return;
        }

        // Passing false keeps the check from rewriting the label while the player is still typing.
        if(NicknameError(__strInput, false)){
            startButtonSprite.color = Color.gray;
            startButtonText.color = Color.gray;
        }else if(!string.IsNullOrEmpty(__strInput)){
            startButtonSprite.color = Color.white;
            startButtonText.color = Color.white;
        }
    }

    void OnClickStartButton(){

        Debug.Log("OnClickStartButton() called");

        // When the format is valid, the format check writes the cleaned text back into the label.
        // IsFilter below receives the cleaned label text, which is also the stored nickname.
        string nickname = uiTextInput.inputLabel.text;

        // 이상 문자 제거한 문자열을 돌려 받아 재 배치 하고
        // 조건 체크
        if(NicknameError(nickname, true)){
            return;
        }

        // 이상 문자를 포함하고 있다면 재입력을 요구
        if(IsFilter(uiTextInput.inputLabel.text)){
            // The alert text comes from TextManager key 10107; the popup stays open so another
            // name can be entered.
            MainSystemManager.CreateAlertFromTextManager("10107", null);
            return;
        }

        GlobalVar.inputNickname = uiTextInput.inputLabel.text;
        Debug.Log("GlobalVar.inputNickname = " + GlobalVar.inputNickname);

        // The popup is removed before the start callback runs, and the callback finds the nickname
        // already stored in GlobalVar.
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.NICKNAME_POPUP);

        // 최초닉네임설정 => 로그인
        if (OnStartButtonHandler != null) {
            OnStartButtonHandler();
        }
    }

    /// <summary>
    /// 한글 조합 문자, 영대소문자, 숫자만 허용하며 특수기호 포함일 경우 삭제시킨다.
    /// 2글자 이상 올려진 닉네임 검증
    /// </summary>
    private bool NicknameError(string __strInput, bool __isSetText)
    {
        // 특수문자 필터링
        __strInput = DD_QuickReplayString.RemoveUnvalidatedCharacters(__strInput);

        // True means an error: nothing left after character removal, a single character, or a
        // space. For example, a result of "ab" passes, while "a" or "a b" fails.
        if(string.IsNullOrEmpty(__strInput) || __strInput.Length <= 1 || __strInput.Contains(" ")){
            return true;
        }
        
        // Only with __isSetText is the cleaned text written back to the label, which the caller
        // then reads for the word check.
        if(__isSetText){
            uiTextInput.inputLabel.text = __strInput;
        }
        return false;
    }

    private bool IsFilterData(string __filterValue)
    {
        __filterValue = __filterValue.ToLower();

        if(textAsset == null){

            textAsset = Resources.Load(_FILTER_DATA_PATH, typeof(TextAsset)) as TextAsset;
            if(textAsset != null){
                // 필터 데이터 읽어오기
                var jsonText = textAsset.text;

                IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(jsonText);
                if(data == null){
                    Debug.LogError("filter file read error");
                    return false;
                }

                IDictionary filterData = (IDictionary)data["FilterData"];
                if(filterData == null){
                    Debug.LogError("filter file read error");
                    return false;
                }

                IList filterName =(IList)filterData["FilterName"];
                if(filterName == null){
                    Debug.LogError("filter file read error");
                    return false;
                }

                bool isFiltered = false;
                foreach( IDictionary item in filterName){
                    filterDataLists.Add( (string)item["name"]);

                    var filterString = (string)item["name"];
                    if(__filterValue.Contains(filterString)){
                        Debug.LogWarning("first season. filterData: " + __filterValue);
                        isFiltered = true;
                    }
                }
                return isFiltered;
            }
        }else{
            if(filterDataLists.Count == 0){
                Debug.LogError("filter data load fail.");
                return false;
            }

            for( int i = 0; i < filterDataLists.Count; i++){
                if(__filterValue.Contains(filterDataLists[i])){
                    Debug.LogWarning("filterData: " + __filterValue);
                    return true;
                }
            }

        }
        
        return false;
    }

    private void LoadXMLfilterData()
    {
        TextAsset txtAsset = Resources.Load(_FILTER_DATA_XML_PATH, typeof(TextAsset)) as TextAsset;
        XmlDocument doc = new XmlDocument();
        // With XmlResolver set to null the parser does not resolve external resources referenced
        // by the XML.
        doc.XmlResolver = null;

        doc.LoadXml(txtAsset.text);

        // Expects a FilterData root with a numeric version attribute and one child per word, each
        // carrying a name attribute.
        XmlNode mainNode = doc.SelectSingleNode("FilterData");
        m_Version = short.Parse(mainNode.Attributes["version"].Value);

        filter_data = new List<string>();
        foreach (XmlNode node in mainNode.ChildNodes)
            filter_data.Add(node.Attributes["name"].Value);
    }

    private bool IsFilter(string nickname)
    {
        // Only the nickname is lowercased, so each list entry is matched as stored; for example
        // "AbCd" becomes "abcd" and matches an entry "bc".
        nickname = nickname.ToLower();

        return filter_data.Exists(
            i => nickname.Contains(i));
    }
}
