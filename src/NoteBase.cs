/*
 * A single chart note in a rhythm game. Each frame while rendering, it moves itself along local z
 * by how far the current play position is from the note's tune plus grid, scaled by tune height
 * and play speed. Callers feed in the play position through UpdateTuneCount or
 * GetPlayTuneCount(float). PlayAudio then fires the note's clip at most once. Clear resets the
 * state so an instance can be reused.
 */
using UnityEngine;

public class NoteBase : MonoBehaviour
{
	public const float BOARD_WIDTH = 560.0f;
	public const float BOARD_HEIGHT = 1352.0f;
	public const int BOARD_ROW = 5;
	public const float TUNE_HEIGT = 270.4f;
	public const float NOTE_HEIGHT = 32.0f;
	public const int SHOWN_TUNE = 3;
	public const float START_TUNE = 0.5f;
	/// <summary>
	/// Being negative, this delays audio: PlayAudio with a check fires only once playTuneCount
	/// reaches tune + grid + 0.025.
	/// </summary>
	public const float SYNC_TIME = -0.025f;

	public enum NOTE_TYPE
	{
		NOMAL,
		LONG,
		AUTO,
		LINE,

		MAX
	}
	
	public NoteBase.NOTE_TYPE noteType;
	
	public NOTE_FORM noteForm;
	public bool isDiscoImage;
	public GameObject imgNote_None;
	public GameObject imgNote_Disco;
	public GameObject imgNote_Cristal;
	public GameObject imgNote_Rainbow;
	
	public int colorType;
	public float noteScoreRate;
	
	private Transform _transform;
	
	void Awake()
	{
		_transform = transform;
	}
	
	// Use this for initialization
	void Start () {
		isPlayed = false;
	}
	
	// Update is called once per frame
	void Update () {	
		// Notes with a negative tune are never repositioned here.
		if( isRendering && noteInfo.tune >= 0 )
		{
			Vector3 tmpPos = _transform.localPosition;
			
			// Example: tune 2, grid 0.5, playTuneCount 1.5 and speed 1 give -1 × 270.4 = -270.4,
			// so upcoming notes sit at negative z.
			float zPos = GetPlayTuneCount() * TUNE_HEIGT * playSpeed;
			
			_transform.localPosition = new Vector3(tmpPos.x, tmpPos.y, zPos);
		}
	}
	
	public GameObject noteInstance { get; set; }
	
	public NoteInfo noteInfo { get; set; }
	
	public NoteBase longNoteFirst { get; set; }
	
	public int longNoteIndex { get; set; }
	public int longNoteCount { get; set; }
	public int noteTrack { get; set; }
	public float playSpeed { get; set; }
	public float playTuneCount { get; set; }
	public bool isPlayed { get; set; }
	public bool isRendering { get; set; }
	public bool isMp3 { get; set; }
	
	private AudioClip audioClip { get; set; }
	
	public void Clear()
	{
		noteInfo = null;
		longNoteFirst = null;
		longNoteCount = 0;
		noteScoreRate = 1.0f;
		
		noteTrack = 0;
		playSpeed = 0.0f;
		playTuneCount = 0.0f;
		isPlayed = false;
		isRendering = false;
		isMp3 = false;
		
		audioClip = null;
	}
	
	public void SetAudioClip(AudioClip clip)
	{
		if( clip != null )
		{
			// An mp3 clip is later played through the source's own clip slot; any other clip uses
			// PlayOneShot.
			if( clip.name.Contains(".mp3") )
			{
				isMp3 = true;
			}
		
			audioClip = clip;
		}
		else
		{
			audioClip = null;
		}
	}
	
	public void DestroyAll()
	{
		Destroy(noteInstance);
	}
	
	/// <summary>
	/// With isCheck, the clip plays only once the synced offset reaches zero; without it, it plays
	/// at once. In both cases it plays only if not yet played, and true means this call triggered
	/// it.
	/// </summary>
	public bool PlayAudio(bool isCheck, AudioSource audioSource)
	{
		if( isCheck )
		{
			if( GetPlayTuneCountApplySync() >= 0.0f && !isPlayed )
			{
				isPlayed = true;
			
				PlayAudio(audioSource);
				
				return true;
			}
		}
		else
		{
			if( !isPlayed )
			{
				PlayAudio(audioSource);
				
				return true;
			}
		}
		
		return false;
	}
	
	// Playing Note audio
	private void PlayAudio(AudioSource audioSource)
	{
		// The note is marked played even when the source or clip is null, so a silent note is
		// still consumed.
		isPlayed = true;
		
		if( audioSource != null && audioClip != null )
		{
			if( isMp3 )
			{
				Debug.Log("play mp3 - " + audioClip.name);
				// Assigning the clip and calling Play replaces whatever the source was playing,
				// unlike PlayOneShot, which layers sounds.
				audioSource.clip = audioClip;
				audioSource.Play();
			}
			else
			{
				audioSource.PlayOneShot(audioClip);
			}
		}
	}
	
	// Setting grid count
	public float GetPlayTuneCount(float tuneCount)
	{
		playTuneCount = tuneCount;
		
		return GetPlayTuneCount();
	}
	
	protected float GetPlayTuneCount()
	{
		return playTuneCount - (noteInfo.tune + noteInfo.grid);
	}
	
	protected float GetPlayTuneCountApplySync()
	{
		return playTuneCount - (noteInfo.tune + noteInfo.grid - SYNC_TIME);
	}
	
	public void UpdateTuneCount(float tuneCount)
	{
		playTuneCount = tuneCount;
		Update();
	}
	
	// for Revision. playTime and revision count are arbitrary numbers.
	// If setting the revisionTuneCount,
	// tuneCount(Add tune + grid to playTuneCount) becomes same as revisionTuneCount. 
	public float GetRevisionTuneCount(float revisionTuneCount)
	{
		return revisionTuneCount - (noteInfo.tune + noteInfo.grid);
	}
	
	public void SetRevisionTuneCount(float _playTuneCount, float _revisionTuneCount)
	{
		playTuneCount = _playTuneCount;
		
		print ("playTuneCount - tune: " + noteInfo.tune + ", grid: " + noteInfo.grid + ", playTune: " + playTuneCount + ", revisionTune: " + _revisionTuneCount);
		
		// Example: playTuneCount 10, revision 12, tune 3 and grid 0.25 give num 5.25, hence tune 5
		// and grid 0.25.
		float num = _revisionTuneCount - playTuneCount + (noteInfo.tune + noteInfo.grid);
		// The int cast truncates toward zero, so a negative num yields a negative grid.
		noteInfo.tune = (int)num;
		noteInfo.grid = ( num - noteInfo.tune );
		
		print ("revisionTuneCount - tune: " + noteInfo.tune + ", grid: " + noteInfo.grid);
	}
	
	public void SetNoteImage(NOTE_FORM form)
	{
		if( imgNote_None == null )
		  return;
		
		// All four images are hidden first, so a form other than the three below leaves none
		// showing.
		imgNote_None.gameObject.SetActive(false);
		imgNote_Disco.gameObject.SetActive(false);
		imgNote_Cristal.gameObject.SetActive(false);
		imgNote_Rainbow.gameObject.SetActive(false);
		
		switch( form )
		{
		case NOTE_FORM.NORMAL:
			imgNote_None.gameObject.SetActive(true);
			break;
		case NOTE_FORM.CRISTAL:
			imgNote_Cristal.gameObject.SetActive(true);
			break;
		case NOTE_FORM.RAINBOW:
			imgNote_Rainbow.gameObject.SetActive(true);
			break;
		}
	}
	
	public void SetNoteScale(float scaleX, float scaleZ)
	{
		Vector3 tmpScale = _transform.localScale;
		_transform.localScale = new Vector3(scaleX, tmpScale.y, scaleZ);
		
		if( noteType == NOTE_TYPE.LONG )
		{
			// The image's y scale is 30 / scaleZ; for example, scaleZ 60 gives 0.5.
			imgNote_None.transform.localScale = new Vector3(1.0f, (1.0f / scaleZ) * 30.0f, 1.0f);
		}
	}
	
	public Vector3 GetPos()
	{
		return _transform.localPosition;
	}
}
