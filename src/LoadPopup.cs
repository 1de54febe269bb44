/*
 * Shows the loading popup for the chosen music. Init fills the difficulty text and a thumbnail
 * sprite, and fills the level and title text 0.1 seconds later. Each frame the progress bar eases
 * toward the NoteGame loading percent, and the popup hides itself once the bar reaches full.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadPopup : MonoBehaviour 
{
    public NoteGame noteGame;

    public tk2dUIProgressBar progressBar;
	public tk2dSprite musicSprite;

    private float curPercent;
    private float viewPercent;
    private float targetPercent;

    private float progress; 

    private bool isPercentChange = false;

    private string musicThumbPath = gpGlobalPath.__Dir__Thumbnail__Music;

    public Text txtLevel;
    public Text txtTitle;
    public Text txtDifficult;

    public void Init()
    {
        SetMusic();
    }

    /// <summary>
    /// In tutorial mode the thumbnail is built from a bundled texture. Otherwise it comes from the
    /// music thumbnail folder at 320x320. Either way it is placed where the placeholder sprite sat.
    /// </summary>
    void SetMusic()
    {
        string strMusicLevel = GlobalVar.MusicLevel + GlobalVar.MusicTitleName;
        string strPlayLevel = "<color=#FFFF00FF>"+GlobalVar.MusicLevel+"</color>" + GlobalVar.MusicTitleName;

        txtDifficult.text = KeySetting.getDifficulty();

        Texture2D thumbImg = null;
        tk2dSprite thumbnail = null;

        if(ReceivedData.inst.isTutorialMode)
        {
            thumbImg = Resources.Load("tuto/tutorial_music_thumb") as Texture2D;

            tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.ForTk2dCamera();

            Debug.Log("texture.width = " + thumbImg.width);
            Debug.Log("texture.height = " + thumbImg.height);

            GameObject holderObj = tk2dSprite.CreateFromTexture(thumbImg, size, new Rect(0, 0, thumbImg.width, thumbImg.height), new Vector2(thumbImg.width / 2, thumbImg.height / 2));

            holderObj.name = "musicSprite";
            thumbImg = null;

            // Puts the sprite collection object made for the texture under the new sprite, so both
            // share one hierarchy.
            holderObj.GetComponent<tk2dSprite>().Collection.gameObject.transform.parent = holderObj.gameObject.transform;
            thumbnail = holderObj.GetComponent<tk2dSprite>();
        }
        else
        {
            thumbnail = ThumbnailMgr.GetThumbnail(musicThumbPath + GlobalVar.MusicImageAsset, 320, 320);
        }
        

        thumbnail.gameObject.layer = 13;

        thumbnail.transform.position = musicSprite.transform.position;
        thumbnail.transform.parent = musicSprite.transform.parent;
        musicSprite = thumbnail;

        musicSprite.gameObject.SetActive(true);
        Invoke("WaitForText", 0.1f);
    }

    void WaitForText()
    {
        txtLevel.text = GlobalVar.MusicLevel;
        txtTitle.text = GlobalVar.MusicTitleName;
    }

    void Update()
    {
        ViewLoadBar();
    }

    /// <summary>
    /// When the target changes, the ease restarts from the value on screen. Progress grows by 0.02
    /// a frame, so one ease spans 50 frames, and Lerp clamps past 1. Example: with 0.5 showing and
    /// the target moving to 0.6, the bar shows 0.55 after 25 frames.
    /// </summary>
    void ViewLoadBar()
    {
        float percent = noteGame.LoadingPercent / 100.0f;
        
        if (targetPercent != percent)
        {
            targetPercent = percent;
            
            // Before the first change curPercent is still 0, so the first ease starts from empty.
            if (isPercentChange)
                curPercent = viewPercent;

            isPercentChange = true;

            progress = 0f;
        }

        if (isPercentChange)
        {
            viewPercent = Mathf.Lerp(curPercent, targetPercent, progress);
            progress += 0.02f;

            progressBar.Value = viewPercent;
            // The bar only reaches 1 when loading reports 100 or more.
            if (viewPercent >= 1)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
