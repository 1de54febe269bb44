/*
 * Plays a scrolling text roll. After three open-button clicks, Init pauses the background music,
 * clones the template once per ItemDef under poolParents and starts the run. Each frame, ScrollUp
 * advances a shared clock, shows each item once its createTime is reached, moves it up from
 * AREA_Y_MIN and retires it past AREA_Y_MAX. Holding the mouse button triples both clock and
 * movement speed and raises the audio pitch. When every item is retired, Deactive resets state,
 * hides objBody and resumes the music.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TTD_STAFF : MonoBehaviour {

    /// <summary>
    /// Per-line settings. createTime is measured on the _curTime clock rather than in seconds, and
    /// the hidden fields are filled by Init.
    /// </summary>
    [System.Serializable]
    public class ItemDef
    {
        [HideInInspector]
        public Text txt;
        public string strBody;
        public float createTime;
        [HideInInspector]
        public GameObject obj;
        [HideInInspector]
        public Transform trs;
        [HideInInspector]
        public bool isPlaying;
        /// <summary>
        /// An item goes from waiting to isPlaying to isPlayed and never back within one run;
        /// isPlayed items are skipped by ScrollUp.
        /// </summary>
        [HideInInspector]
        public bool isPlayed;

        public Color color;
        public int fontSize;
    }

    public GameObject template;

    public List<ItemDef> itemDefs = new List<ItemDef>();

    /// <summary>
    /// Upward movement in units per second, and, scaled by 0.02, the clock rate: at 50 the clock
    /// advances one per second at basic speed.
    /// </summary>
    public float _SPEED = 50f;

    float _speedRatio = 1f;
    float _speedRatioBasic = 1f;
    float _speedRatioFastest = 3.0f;

    int _totalTextCount = 0;
    /// <summary>
    /// Counts retired items; the run ends when this equals _totalTextCount, so an empty itemDefs
    /// ends the run on its first frame.
    /// </summary>
    int _playedTextCount = 0;

    public AudioSource ads;
    public AudioSource ads_feverOnly;
    public AudioClip clipFever;

    float adsPitchBasic = 0.5f;
    float adsPitchFastest = 1.5f;

    private void OnEnable()
    {
        // Hides the roll whenever the object is enabled, so it only shows after Init.
        if (objBody != null && objBody.activeInHierarchy)
        {
            objBody.SetActive(false);
        }
        gameObject.transform.position = new Vector3(0, 0, -700);
    }

	void Init () {
        // Both references are checked before anything changes; on failure the music keeps playing
        // and _isPlay stays false.
        if (template == null || objBody == null)
        {
            Debug.LogError("template or objBody is null. check in Inspector and try again.");
            return;
        }

        StopOther();

        if (ads != null && ads.clip != null)
        {
            ads.Play();
            ads.pitch = adsPitchBasic;
        }
        if (ads_feverOnly != null && ads_feverOnly.clip != null)
        {
            ads_feverOnly.pitch = 2;
        }

        if(objBody.activeInHierarchy == false)
        {
            objBody.SetActive(true);
        }

        // The template is active only while cloning so copies start active, then it is hidden once
        // all copies exist.
        template.SetActive(true);

        listObjs = new List<ItemDef>();

        // 콘텐츠가 보일 수 있는 YOFFSET, 안보일 수 있는 YOFFSET 계산
        AREA_Y_MAX = boxCollider.center.y + boxCollider.size.y * 0.5f;
        // Bounds come from the collider's center and size, e.g. center 0 and size 10 give -5 and
        // 5, and are compared with world y.
        AREA_Y_MIN = boxCollider.center.y - boxCollider.size.y * 0.5f;

        Vector3 v3 = template.transform.position;

        for (int i = 0; i < itemDefs.Count; i++)
        {
            ItemDef itemDef = itemDefs[i];

            GameObject go = Instantiate (template) as GameObject;

            if(go == null)
            {
                Debug.LogError("obj or TTD_STAFF_Template Script is null.");
                // A failed clone leaves Init before _isPlay is set, so nothing scrolls.
                return;
            }

            itemDef.obj = go;
            itemDef.trs = go.transform;
            itemDef.trs.position = new Vector3(v3.x, AREA_Y_MIN, v3.z);
            itemDef.trs.parent = poolParents;

            itemDef.txt = go.GetComponentInChildren<Text>();

            if (itemDef.txt == null)
            {
                Debug.LogError("not found UnityText from Template's children.");
                Debug.Log("strBody: " + itemDef.strBody);
            }
            else
            {
                string content = itemDef.strBody;

                itemDef.txt.text = content;
                itemDef.txt.color = itemDef.color;
            }

            itemDef.isPlaying = false;
            itemDef.isPlayed = false;
            // Clones stay hidden until ScrollUp reaches their createTime.
            itemDef.obj.SetActive(false);

            listObjs.Add(itemDef);
        }

        _totalTextCount = itemDefs.Count;
        _playedTextCount = 0;

        template.SetActive(false);

        // Set last, because ScrollUp and OnClickEvent return early until then and listObjs is null
        // before Init.
        _isPlay = true;
    }

    public BoxCollider boxCollider;

    public float AREA_Y_MIN = 0f;
    public float AREA_Y_MAX = 0f;

    public Transform poolParents;

    List<ItemDef> listObjs;

    public bool _isPlay = false;
    public float _curTime = 0f;

    // Update is called once per frame
    void Update () {

        // ScrollUp runs before OnClickEvent, so a speed change takes effect on the next frame.
        ScrollUp();

        OnClickEvent();
    }

    private void OnClickEvent()
    {
        if (_isPlay == false)
        {
            return;
        }

        // GetMouseButton is true on every held frame and GetMouseButtonUp only on the release
        // frame, so the fast ratio lasts while the button is held.
        if (Input.GetMouseButton(0))
        {
            _speedRatio = _speedRatioFastest;

            if (ads != null && ads.clip != null && ads.isPlaying)
            {
                ads.pitch = adsPitchFastest;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _speedRatio = _speedRatioBasic;

            if (ads != null && ads.clip != null && ads.isPlaying)
            {
                ads.pitch = adsPitchBasic;
            }
        }
    }

    private void ScrollUp()
    {
        if (_isPlay == false)
        {
            return;
        }

        // 현재까지 진행한 내 시간
        _curTime += Time.deltaTime * _SPEED * 0.02f * _speedRatio ;

        // With _SPEED 50, an item with createTime 2 appears after 2 seconds at basic speed, or
        // about 0.67 seconds while held.
        for (int i = 0; i < listObjs.Count; i++)
        {
            ItemDef itemDef = listObjs[i];
            if (itemDef.isPlayed)
            {
                continue;
            }
            else if (itemDef.isPlaying == false && itemDef.createTime <= _curTime)
            {
                itemDef.isPlaying = true;

                itemDef.obj.SetActive(true);
                // Activation resets y to AREA_Y_MIN and keeps x and z.
                itemDef.trs.position = new Vector3(itemDef.trs.position.x, AREA_Y_MIN, itemDef.trs.position.z);

                if (ads_feverOnly != null && ads_feverOnly.clip != null)
                {
                    // Restarts the fever clip each time a new item appears.
                    ads_feverOnly.Play();
                }
            }
            else if (itemDef.isPlaying)
            {
                // 1 초에 50 유닛 이동한다
                itemDef.trs.Translate(new Vector3(0, Time.deltaTime * _SPEED * _speedRatio, 0));

                // 위쪽 yoffset Range를 넘으면
                if (AREA_Y_MAX <= (itemDef.trs.position.y))
                {
                    // Counted once, since isPlayed makes later frames skip this item.
                    _playedTextCount++;

                    itemDef.isPlaying = false;
                    itemDef.isPlayed = true;
                    itemDef.obj.SetActive(false);
                }
            }
        }

        if (_isPlay && _totalTextCount == _playedTextCount)
        {
            Debug.Log("called by deactive()");

            Deactive();
        }
    }

    void Deactive()
    {
        Debug.Log("Deactive()");

        // Clearing counts, bounds and clock readies the component for another Init.
        _totalTextCount = 0;
        _playedTextCount = 0;
        _speedRatio = 1f;
        AREA_Y_MAX = 0f;
        AREA_Y_MIN = 0f;


        _isPlay = false;
        _curTime = 0f;

        if (objBody != null)
        {
            objBody.SetActive(false);
        }

        // Resumes the music paused by StopOther in Init.
        PlayOther();
    }

    public GameObject objBody;
    int _openButtonClickCount = 0;

    void OnClickOpenButton()
    {
        Debug.Log("clicked Open Button: " + _openButtonClickCount);

        if(_isPlay == false)
        {
            // Clicks count only while no run plays; the third starts Init and clears the counter.
            _openButtonClickCount ++;
        }
        else
        {
            return;
        }

        if(_openButtonClickCount >= 3)
        {
            _openButtonClickCount = 0;
            Init();
        }
    }

    private void StopOther()
    {
        // Uses the shared AudioSystem.inst instance, so it must exist before Init runs.
        AudioSystem.inst.PauseBGM();
    }

    private void PlayOther()
    {
        AudioSystem.inst.ResumeBGM();
    }
}
