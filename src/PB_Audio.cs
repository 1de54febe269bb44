/*
 * Plays Unity music and sound effects through static state that one scene object owns. Awake
 * stores the instance in _Self, builds a fixed ring of one-shot sources and fills a queue of idle
 * pooled objects; static methods later use _Self for the parent transform, fade durations and
 * callbacks, so Awake must run first. Music gets a new object flagged to be destroyed when
 * stopped, while sound effects borrow objects from the queue and go back to it through
 * ReleaseAudioObject. Timeouts from PBX_TimedCallbackComponent reach OnPlayTimeoutHandler, which
 * fades out or releases the object. Volume and mute live in static fields and are applied both to
 * live sources and to new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PB_Audio : MonoBehaviour {
 
	/// <summary>
	/// Seconds passed to FadeInAudio when PlayMusic gets the In flag.
	/// </summary>
	public float    	FadeInDuration = 2.0f;	
	/// <summary>
	/// Seconds used for non-immediate StopAudio and for timeouts whose fade flag holds the Out bit.
	/// </summary>
	public float    	FadeOutDuration = 2.0f;
	/// <summary>
	/// Number of idle pooled objects AudioLoad creates ahead of time.
	/// </summary>
	public int			AUDIO_Source_Size = 2;
	/// <summary>
	/// Size of the one-shot ring; read only in Awake, so later changes have no effect until Awake
	/// runs again.
	/// </summary>
	public int			OneShotSound_Source_Size = 2;
	

	public PB_Audio()
	{
		return ;
	}

	/// <summary>
	/// Each Awake overwrites this; CreateAudioObject, AudioLoad and the timer callbacks all go
	/// through it.
	/// </summary>
	private static PB_Audio  _Self = null;
	/// <summary>
	/// Resources subfolder that LoadAudioResources prefixes to each name; PlayMusic(string) does
	/// not use it.
	/// </summary>
	public static readonly string AUDIO_RESOURCE_PATH   = "_Audio";		
	
	/// <summary>
	/// Clips filled by LoadAudioResources and searched by exact name in FindAudioResource.
	/// </summary>
	private static List<AudioClip>  mAudioResourceList  = new List<AudioClip>();

	/// <summary>
	/// Idle objects with a disabled AudioSource; PrepareAudioObject takes from the front and
	/// ReleaseAudioObject adds to the back.
	/// </summary>
	private static Queue<GameObject>mAudioObjectQueue   = new Queue<GameObject>();
	private static List<GameObject> mSoundPoolObjectList= new List<GameObject>();
	/// <summary>
	/// Active music in start order; GetMusic and SetMusicTime index into this list.
	/// </summary>
	private static List<GameObject> mMusicObjectList	= new List<GameObject>();
	
	private static GameObject[] 	mOneShotSound		= new GameObject[0];
	/// <summary>
	/// Next ring slot for PlayOneShotSound, wrapped back to 0 after the last slot.
	/// </summary>
	private static int				mOneShotSoundIndex  = 0;
	
	/// <summary>
	/// Music volume, also written to every object that CreateAudioObject makes or
	/// ReleaseAudioObject resets.
	/// </summary>
	private static float mCurrentVolume   = 0.0f;
	private static float mSoundVolume     = 0.0f;
	private static bool mMusicMute        = false;
	private static bool mSoundMute		  = false;
	public  static bool AudioSessionEnabled = true;
	
	/// <summary>
	/// Stops AudioLoad from filling the queue twice; AudioUnload sets it back to false.
	/// </summary>
	private static bool mIsAudioLoaded    = false;

	void Start()
	{
		return ;
	}	
	
	void Awake()
	{
		// Both volumes start from the listener's current global volume.
		mCurrentVolume = AudioListener.volume;				
		mSoundVolume = AudioListener.volume;
		_Self = this;
		
		AudioSettings.speakerMode = AudioSettings.driverCaps;
		
		// _Self must be set before this point, because the ring and AudioLoad parent their objects
		// to _Self.transform.
		mOneShotSound = new GameObject[_Self.OneShotSound_Source_Size];
		for(int i=0; i<mOneShotSound.Length; i++)
		{   
			mOneShotSound[i]		   = new GameObject("OneShotSound-"+i);
			mOneShotSound[i].transform.parent = _Self.transform;
			mOneShotSound[i].AddComponent(typeof(AudioSource));
			// Ring sources start at the music volume; only SetSoundVolume later moves them to the
			// sound volume.
			mOneShotSound[i].audio.volume	  = mCurrentVolume;
			mOneShotSound[i].audio.playOnAwake= false;
		}
		
		AudioLoad();
	}	

	public static void Init()
	{
		AudioSessionEnabled = true;
	}

	public static void UnInit()
	{
		// Music objects are destroyed here rather than pooled; the ring becomes empty, so
		// PlayOneShotSound returns null until Awake runs again.
		foreach(GameObject gameObject in mMusicObjectList)
		{
			if(null != gameObject)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		mMusicObjectList.Clear();		
		mMusicObjectList = new List<GameObject>();
		AudioUnload();
		mOneShotSound		= new GameObject[0];
		mSoundPoolObjectList= new List<GameObject>();
		mAudioObjectQueue   = new Queue<GameObject>();
	}

	public static void AudioLoad()
	{
		if(mIsAudioLoaded) return;
		for(int i=0; i<_Self.AUDIO_Source_Size; i++)
		{
			GameObject gameObject = CreateAudioObject(false);
			if(null != gameObject) 
				mAudioObjectQueue.Enqueue(gameObject);
		}
		mIsAudioLoaded = true;
	}
	
	/// <summary>
	/// param : object
	/// </summary>
	/// <param name="obj"></param>
	void ReleaseAudioObjectHandler(GameObject obj)
	{
		// Instance method that CreateAudioObject hands to each PBX_AudioUtilComponent as
		// ReleaseHandler; it forwards to the static release.
		ReleaseAudioObject(obj);
	}
	
	public static void Clear()
	{
		// Does the same per-object work as ReleaseAudioObject, but the lists are cleared only
		// after each loop, because a foreach cannot remove from the list it walks.
		foreach(GameObject musicObj in mMusicObjectList)
		{
			PBX_TimedCallbackComponent timeCallback = musicObj.GetComponent(typeof(PBX_TimedCallbackComponent)) as PBX_TimedCallbackComponent;
			if(null != timeCallback)
			{
				timeCallback.Stop();
			}

			//__Support Auto-destroy_
			PBX_AudioUtilComponent asAudioUtilComponent = musicObj.GetComponent(typeof(PBX_AudioUtilComponent)) as PBX_AudioUtilComponent;
			// Both ifs guard the block: objects flagged IsDestroyAfterStop (music from PlayMusic)
			// are destroyed and skip the queue.
			if(null != asAudioUtilComponent)
			if(true == asAudioUtilComponent.IsDestroyAfterStop)
			{
				musicObj.audio.Stop();
				musicObj.audio.enabled 		= false;
				musicObj.audio.clip	   		= null;
				Destroy(musicObj);  
				Resources.UnloadUnusedAssets();											
				continue;
			}	

			if(null != musicObj.audio)
			{
				musicObj.audio.volume	  = mCurrentVolume;
				musicObj.audio.Stop();			
				musicObj.audio.clip		  = null;
				musicObj.audio.enabled	  = false;
			}

			musicObj.name = "AudioSource";			
			// Reset objects go back to the idle queue and become reusable by PrepareAudioObject.
			mAudioObjectQueue.Enqueue(musicObj);
		}
		mMusicObjectList.Clear();		
		
		
		foreach(GameObject collisions in mSoundPoolObjectList)
		{	
			PBX_TimedCallbackComponent timeCallback = collisions.GetComponent(typeof(PBX_TimedCallbackComponent)) as PBX_TimedCallbackComponent;
			if(null != timeCallback)
			{
				timeCallback.Stop();
			}
			
			//__Support Auto-destroy_
			PBX_AudioUtilComponent asAudioUtilComponent = collisions.GetComponent(typeof(PBX_AudioUtilComponent)) as PBX_AudioUtilComponent;
			if(null != asAudioUtilComponent)
			if(true == asAudioUtilComponent.IsDestroyAfterStop)
			{
				collisions.audio.Stop();
				collisions.audio.enabled 		 = false;
				collisions.audio.clip	  	 	 = null;
				Destroy(collisions);  
				Resources.UnloadUnusedAssets();											
				continue;
			}	

			if(null != collisions.audio)
			{
				collisions.audio.volume	  = mCurrentVolume;
				collisions.audio.Stop();
				collisions.audio.clip	  = null;
				collisions.audio.enabled  = false;
			}

			collisions.name = "AudioSource";						
			mAudioObjectQueue.Enqueue(collisions);
		}
		mSoundPoolObjectList.Clear();		
	}
	
	/// <summary>
	/// param : object
	/// </summary>
	/// <param name="obj"></param>

	public static void ReleaseAudioObject(GameObject obj)
	{
		// Removes the object from both active lists, so callers need not know whether it was music
		// or sound.
		if(null == obj) return;
		
		Debug.Log(string.Format("--- ReleaseAudioObject count = {0}, {1}", mMusicObjectList.Count, mAudioObjectQueue.Count));
		mMusicObjectList.Remove(obj);
		mSoundPoolObjectList.Remove(obj);
				
		// The timer is stopped first, so a pending timeout cannot later act on an object that has
		// been recycled.
		PBX_TimedCallbackComponent timeCallback = obj.GetComponent(typeof(PBX_TimedCallbackComponent)) as PBX_TimedCallbackComponent;
		if(null != timeCallback)
		{
			timeCallback.Stop();
		}
		
		//__Support Auto-destroy_
        PBX_AudioUtilComponent asAudioUtilComponent = obj.GetComponent(typeof(PBX_AudioUtilComponent)) as PBX_AudioUtilComponent;
		// Destroyed objects return here and never reach the queue; Resources.UnloadUnusedAssets
		// then frees clips that nothing references any more.
		if(null != asAudioUtilComponent)
		if(true == asAudioUtilComponent.IsDestroyAfterStop)
		{
			obj.audio.Stop();
			obj.audio.enabled 		 = false;
			obj.audio.clip	   		 = null;
			Destroy(obj);  
			Resources.UnloadUnusedAssets();			
			return;
		}	
		
		if(null != obj.audio)
		{
			// Resets volume to the music volume and disables the source; OnPlayTimeoutHandler
			// ignores disabled sources, so a late callback does nothing.
			obj.audio.volume	  = mCurrentVolume;
			obj.audio.Stop();
			obj.audio.clip		  = null;
			obj.audio.enabled	  = false;
		}
		
		obj.name = "AudioSource";
		mAudioObjectQueue.Enqueue(obj);
	}
	
	/// <summary>
	/// param : bool
	/// </summary>
	/// <param name="immediate"></param>
	public static void AllMusicStop(bool immediate)
	{
		if(null == mMusicObjectList) return;
		
		// Copies the list first, because immediate stops reach ReleaseAudioObject, which removes
		// entries from mMusicObjectList during the loop.
		GameObject[] arrayAudioObject = mMusicObjectList.ToArray();
		for(int i=0; i<arrayAudioObject.Length; i++) 
		{
			if(null != arrayAudioObject[i])
				 StopAudio(arrayAudioObject[i], immediate);		
		}
		
		arrayAudioObject = null;
	}
	
	public static void AudioUnload()
	{
		GameObject  audioObject;
		// Drains the idle queue, destroying each object and, with allowDestroyingAssets true, any
		// clip still on it.
		while(mAudioObjectQueue.Count > 0)
		{
			
			audioObject = mAudioObjectQueue.Dequeue();//找Queue最前方的資料(最早進入的資料)
			if(null != audioObject)
			{
				audioObject.audio.Stop();
				audioObject.audio.enabled = false;
				UnityEngine.Object.DestroyImmediate(audioObject.audio.clip, true);
				audioObject.audio.clip    = null;
				Destroy(audioObject);
			}			
		}
		
		// Active sound objects are destroyed too, while active music in mMusicObjectList is left
		// alone.
		foreach(GameObject collisions in mSoundPoolObjectList)
		{ 
			if(null != collisions)
			{
				collisions.audio.Stop();
				collisions.audio.enabled = false;
				if(null != collisions.audio.clip) Resources.UnloadAsset(collisions.audio.clip);
				collisions.audio.clip    = null;
				Destroy(collisions);
			}
		}
		mSoundPoolObjectList.Clear();
		
		// Lets a later AudioLoad call fill the queue again.
		mIsAudioLoaded = false;
	}
	
	public static void StopAudio(GameObject audioObject, bool immediate)
	{
		// Immediate releases the object now; otherwise FadeOutAudio fades it over FadeOutDuration,
		// or releases it at once when there is no fade component.
		if(immediate)
			  ReleaseAudioObject(audioObject);
		else FadeOutAudio(audioObject, _Self.FadeOutDuration);
	}
	
	/// <summary>
	/// Bit flags tested with &amp;: Both (3) &amp; In (1) gives In, so PlayMusic fades in, and Both
	/// &amp; Out (2) gives Out, so the timeout fades out.
	/// </summary>
	public enum AudioFade
	{
		None = 0x00,
		In   = 0x01,
		Out  = 0x02,
		Both = 0x03,		
	}
	

	public static AudioSource GetMusic(int nIdx) 
	{	
		// An index past the end returns null instead of throwing.
		if(mMusicObjectList.Count <= nIdx)return null;
		
		return mMusicObjectList[nIdx].audio;
	}	

	public static float MusicVolume
	{
		get { return mCurrentVolume; }
	}

	public static GameObject PlayMusic(string musicClipName, bool isLoop, AudioFade fadeFlag)
	{
		// Looks in the preloaded list first, then loads the name as a plain Resources path with no
		// _Audio prefix.
		AudioClip musicClip = FindAudioResource(musicClipName);
		if(null == musicClip)
		{
			musicClip = Resources.Load(musicClipName, typeof(AudioClip)) as AudioClip;
		}
		
		if(null != musicClip)
		{
			return PlayMusic(musicClip, isLoop, fadeFlag);
		}
		return null;
	}
	
	/// <summary>
	/// param : AudioClip, bool, AudioFade
	/// </summary>
	/// <param name="musicClip"></param>
	/// <param name="isLoop"></param>
	/// <param name="fadeFlag"></param>
	/// <returns></returns>
	/// 

	public static GameObject PlayMusic(AudioClip musicClip)
	{
		// Passes no fade and, through the next overload, a duration of 0, so no timer is set and
		// the music plays until it is stopped.
		return PlayMusic(musicClip, false, AudioFade.None);
	}
	
	public static GameObject PlayMusic(AudioClip musicClip, bool isLoop, AudioFade fadeFlag)
	{
		if(null == musicClip)
		{
	        Debug.Log("음악 클립을 찾을 수 없습니다.");
			return null;
		}

		return PlayMusic(musicClip, isLoop, fadeFlag, 0);
	}
	
	/// <summary>
	/// param : AudioClip, bool, AudioFade, float
	/// </summary>
	/// <param name="musicClip"></param>
	/// <param name="isLoop"></param>
	/// <param name="fadeFlag"></param>
	/// <param name="duration"></param>
	/// <returns></returns>
	public static GameObject PlayMusic(AudioClip musicClip, bool isLoop, AudioFade fadeFlag, float duration)
	{
		if(false == AudioSessionEnabled) return null;
		
		// Music always gets a new object flagged destroy-after-stop, so music objects never join
		// the idle queue.
		GameObject musicObject = CreateAudioObject(true);
		
		if(null != musicObject && null != musicObject.audio)
		{
			musicObject.name 		  = "Music-{0}" + musicClip.name;
			musicObject.audio.mute	  = mMusicMute;
		
			
			musicObject.audio.enabled		  = true;
			musicObject.audio.loop 	  		  = isLoop;
			musicObject.audio.clip 	  		  = musicClip;
			// Starts at full volume; FadeAudio takes over when fading in, otherwise the next
			// branch drops it to the music volume.
			musicObject.audio.volume          = 1.0f;
			musicObject.audio.Play();

			if((fadeFlag & AudioFade.In) == AudioFade.In)
			{
				FadeInAudio(musicObject, _Self.FadeInDuration);
			}
			else	musicObject.audio.volume  = mCurrentVolume;
			
			mMusicObjectList.Add(musicObject);
			
			// The fade flag is stored with the timer, so OnPlayTimeoutHandler can fade out at the
			// end, and SetMusicTime and MusicResum can read it back from Param.
			if(duration > 0)
			{
				PBX_TimedCallbackComponent timeCallback = musicObject.GetComponent(typeof(PBX_TimedCallbackComponent)) as PBX_TimedCallbackComponent;
				if(null != timeCallback)
				{
					timeCallback.Begin(duration, new PBX_TimedCallbackComponent.delegateOnTimeout(_Self.OnPlayTimeoutHandler), new object[]{fadeFlag});
				}
			}
			return musicObject;
		}
			
		return null;
	}
	
	private void OnPlayTimeoutHandler(PBX_TimedCallbackComponent sender, params object[] values)
	{
		if(null != sender && null != sender.gameObject.audio && sender.gameObject.audio.enabled == true)
		{
			// values[0] is the boxed AudioFade; for example In (1) & Out (2) is 0, so that music
			// stops at once, and sound timers pass None, so they always release at once.
			if(null != values && 0 < values.Length && (((int)values[0] & (int)AudioFade.Out) == (int)AudioFade.Out))
			{
				FadeOutAudio(sender.gameObject, FadeOutDuration);
			}
			else StopAudio(sender.gameObject, true);
		}
         
        return; 
	}
	/// <summary>
	/// param : AudioClip, float
	/// </summary>
	/// <param name="SoundClip"></param>
	/// <returns></returns>
	public static AudioSource PlayOneShotSound(AudioClip SoundClip)
	{
		return PlayOneShotSound(SoundClip, 1.0f);
	}
	
	public static AudioSource PlayOneShotSoundAtAndroid(AudioClip SoundClip)
	{
		return PlayOneShotSound(SoundClip, 1.0f);
	}
	
	public static AudioSource PlayOneShotSoundAtIPhone(AudioClip SoundClip)
	{
		return null;
	}

	public static AudioSource PlayOneShotSound(AudioClip SoundClip, float pitch)
	{
		if(false == AudioSessionEnabled) return null;
		
		
		if(null != SoundClip && null != mOneShotSound && mOneShotSound.Length > 0)
		{
			// Keeps the slot before advancing, so the caller gets the source that actually played;
			// with two slots, calls go to 0, 1, 0, and so on.
			int soundIndex = mOneShotSoundIndex;
			
			mOneShotSound[mOneShotSoundIndex].audio.pitch = pitch;
			// PlayOneShot layers onto the source, so reusing a slot does not cut off the sound
			// still playing there.
			mOneShotSound[mOneShotSoundIndex].audio.PlayOneShot(SoundClip);
			mOneShotSoundIndex ++;
			if(mOneShotSoundIndex >= mOneShotSound.Length)
				   mOneShotSoundIndex = 0;
			
			return mOneShotSound[soundIndex].audio;
		}
		
		return null;
	
	}
	
	/// <summary>
	/// param : AudioClip, float
	/// </summary>
    	/// <param name="SoundClip"></param>
    	/// <param name="duration"></param>
	/// <returns></returns>
	public static GameObject PlaySoundLoop(AudioClip SoundClip, float duration)
	{
		if(false == AudioSessionEnabled) return null;
		
		// Takes an idle object or creates a new one, so the pool grows when more sounds play at
		// the same time than the queue holds.
		GameObject collision = PrepareAudioObject();
		if(null != collision && null != collision.audio)
                {
			collision.name  = "SoundLoop-{0}" + SoundClip.name;
			
			collision.audio.mute	  	  = mSoundMute;
			collision.audio.volume  	  = mSoundVolume;
			
			collision.audio.enabled		  = true;
			collision.audio.loop   		  = true;
			collision.audio.clip   		  = SoundClip;
			collision.audio.Play();
			mSoundPoolObjectList.Add(collision);
			
			
			// With a duration of 0 or less no timer is set, and the loop runs until
			// ReleaseAudioObject or Clear.
			if(duration > 0)
			{
				PBX_TimedCallbackComponent timeCallback = collision.GetComponent(typeof(PBX_TimedCallbackComponent)) as PBX_TimedCallbackComponent;
				if(null != timeCallback)
				{
					float   timeOut = duration;
					timeCallback.Begin(timeOut, new PBX_TimedCallbackComponent.delegateOnTimeout(_Self.OnPlayTimeoutHandler), new object[]{AudioFade.None});
				}
			}
			
		}
			
		return collision;
	}
	
	/// <summary>
	/// param : AudioClip
	/// </summary>
	/// <param name="clip"></param>
	/// <returns></returns>
	public static GameObject PlaySoundPool(AudioClip clip)
	{
		if(false == AudioSessionEnabled) return null;
		
		GameObject collision = PrepareAudioObject();
		
		if(null != collision && null != collision.audio)
		{
			collision.name  = "Audio-{0}" + clip.name;			
			
			collision.audio.mute	  	  = mSoundMute;
			collision.audio.volume  	  = mSoundVolume;

			collision.audio.enabled  	  = true;
			collision.audio.loop  		  = false;
			collision.audio.clip 	 	  = clip;
			
			
			collision.audio.Play();   
			mSoundPoolObjectList.Add(collision);
			
			PBX_TimedCallbackComponent timeCallback = collision.GetComponent(typeof(PBX_TimedCallbackComponent)) as PBX_TimedCallbackComponent;
			if(null != timeCallback)
			{
				// The timer runs for the clip's length, so a 1.5 s clip sends its object back to
				// the queue after 1.5 s.
				float 	timeout = clip.length;
				timeCallback.Begin(timeout, new PBX_TimedCallbackComponent.delegateOnTimeout(_Self.OnPlayTimeoutHandler), new object[]{AudioFade.None});
			}
		}
		
		return collision;
	}
	
	/// <summary>
	/// param : GameObject, float
	/// </summary>
	/// <param name="audioObject"></param>
	/// <param name="duration"></param>
	public static void FadeInAudio(GameObject audioObject, float duration)
	{
		// Does nothing when duration is 0 or less; without a fade component, the volume jumps
		// straight to the music volume.
		if(null != audioObject && null != audioObject.audio && duration > 0.0f)
		{
			PBX_AudioUtilComponent	fadeComponent = audioObject.GetComponent(typeof(PBX_AudioUtilComponent)) as PBX_AudioUtilComponent;    		
			if(null != fadeComponent)
			{	
				fadeComponent.FadeAudio(true, duration);
			} 
			else audioObject.audio.volume = mCurrentVolume;
		}
	}
	
	public static void FadeOutAudio(GameObject audioObject, float duration)
	{
		if(null != audioObject && null != audioObject.audio && duration > 0.0f)
		{
			PBX_AudioUtilComponent  fadeComponent = audioObject.GetComponent(typeof(PBX_AudioUtilComponent)) as PBX_AudioUtilComponent;    		
			// FadeAudio(false, ...) is given the fade-out; without the component, the object is
			// released immediately.
			if(null != fadeComponent)
			{	fadeComponent.FadeAudio(false, duration);
			}
			else StopAudio(audioObject, true);
		}
	}
	
	private static GameObject PrepareAudioObject()
	{
		// Objects created on demand here are not flagged destroy-after-stop, so they join the
		// queue when released.
		if(mAudioObjectQueue.Count > 0) return mAudioObjectQueue.Dequeue();
		else							return CreateAudioObject(false);
		
	}
	
	private static GameObject CreateAudioObject(bool destroyAfterStop) 
	{ 
		GameObject gameObject = new GameObject("AudioSource");
		// Every pooled or music object carries both helper components, which later
		// GetComponent<...>() calls rely on.
		gameObject.AddComponent(typeof(PBX_TimedCallbackComponent));
		
		PBX_AudioUtilComponent af = gameObject.AddComponent(typeof(PBX_AudioUtilComponent)) as PBX_AudioUtilComponent;
		if(null != af)
		{	
			af.IsDestroyAfterStop = destroyAfterStop;
			// Gives the util component a way back to ReleaseAudioObject.
			af.ReleaseHandler	  = new PBX_AudioUtilComponent.delegateOnReleaseObject(_Self.ReleaseAudioObjectHandler);
		}
		
		gameObject.transform.parent = _Self.transform;
		
		AudioSource audio = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		if(null != audio)
		{
			audio.volume        = mCurrentVolume;
			// Sources start disabled and silent until a Play method enables them.
			audio.enabled 	    = false;
			audio.playOnAwake   = false;
			return gameObject;
		}
		
		UnityEngine.Object.Destroy(gameObject);
		return null;
	}
		
	/// <summary>
	/// param : float
	/// </summary>
	/// <param name="volume"></param>
	public static void SetMusicVolume(float volume)
	{
		// Clamps into 0 to 1, so 1.4 becomes 1.0 and -0.2 becomes 0.0; the stored value also
		// applies to music started later.
		float    adjustVolume = Mathf.Clamp(volume, 0.0f, 1.0f);

		mCurrentVolume = adjustVolume;
		foreach(GameObject gameObject in mMusicObjectList)
		{
			if(null != gameObject.audio)
			{
				gameObject.audio.volume = adjustVolume;
			}
		}
	}
	
	/// <summary>
	/// param : float
	/// </summary>
	/// <param name="volume"></param>
	public static void SetSoundVolume(float volume)
	{
		// Applied to the one-shot ring and active pooled sounds; the stored value reaches sounds
		// started later.
		float    adjustVolume = Mathf.Clamp(volume, 0.0f, 1.0f);
		mSoundVolume = adjustVolume;

		foreach(GameObject gameObject in mOneShotSound)
		{
			if(null != gameObject.audio)
			{
				gameObject.audio.volume = adjustVolume;
			}
		}
		
		foreach(GameObject gameObject in mSoundPoolObjectList)
		{
			if(null != gameObject.audio)
			{
				gameObject.audio.volume = adjustVolume;
			}
		}
	}
	
	public static void MusicPause() 
	{
		foreach(GameObject gameObject in mMusicObjectList)
		{
			if(null != gameObject && null != gameObject.audio)
			{
				gameObject.audio.Pause();
				// Stops the timer as well, so a paused track is not released when its original
				// timeout runs out.
				gameObject.GetComponent<PBX_TimedCallbackComponent>().Stop();
			}
		}
	}
	
	public static void SetMusicTime(int idx, float fTime)
	{
		if(mMusicObjectList.Count <= idx) return;
		
		Debug.Log("mMusicObjectList[idx].audio.time - " + mMusicObjectList[idx].audio.time);
		Debug.Log("SetMusicTime fTime - " + fTime);
		// Rearms the timer with the remaining time and the old parameters; for a 120 s clip and
		// fTime 30, it fires after 90 s.
		mMusicObjectList[idx].GetComponent<PBX_TimedCallbackComponent>().Stop();
		mMusicObjectList[idx].audio.time = fTime;
		object[] param =  mMusicObjectList[idx].GetComponent<PBX_TimedCallbackComponent>().Param;
		mMusicObjectList[idx].GetComponent<PBX_TimedCallbackComponent>().Begin(mMusicObjectList[idx].audio.clip.length-fTime, new PBX_TimedCallbackComponent.delegateOnTimeout(_Self.OnPlayTimeoutHandler),param);
	}
	
	public static void MusicResum(bool _bCallTimeCallback = true) 
	{
		foreach(GameObject gameObject in mMusicObjectList)
		{
			if(null != gameObject.audio)
			{
				gameObject.audio.Play();
				// Only non-looping tracks get a new timer; a track paused at 45 s of a 60 s clip
				// gets 15 s.
				if(_bCallTimeCallback == true && gameObject.audio.loop == false)
				{
					gameObject.GetComponent<PBX_TimedCallbackComponent>().Stop();
					object[] param =  gameObject.GetComponent<PBX_TimedCallbackComponent>().Param;
					
					gameObject.GetComponent<PBX_TimedCallbackComponent>().Begin(gameObject.audio.clip.length-gameObject.audio.time, new PBX_TimedCallbackComponent.delegateOnTimeout(_Self.OnPlayTimeoutHandler),param);
				}
			}
		}
	}
	
	/// <summary>
	/// param : bool
	/// </summary>
	/// <param name="bMute"></param>
	public static void MusicMute(bool bMute)
	{
		// Stored so music started later gets the same mute state.
		mMusicMute = bMute;
		foreach(GameObject gameObject in mMusicObjectList)
		{
			if(null != gameObject.audio)
			{
				gameObject.audio.mute = bMute;
			}
		}
	}
	
	public static void SoundMute(bool bMute)
	{
		// Stored so later pooled sounds copy it; the ring sources are updated here directly.
		mSoundMute = bMute;
		foreach(GameObject gameObject in mOneShotSound)
		{
			if(null != gameObject.audio)
			{
				gameObject.audio.mute = bMute;
			}
		}

		
		foreach(GameObject gameObject in mSoundPoolObjectList)
		{
			if(null != gameObject.audio)
			{
				gameObject.audio.mute = bMute;
			}
		}
		
	}

	public static void PlaySound(string name)
	{
		// Uses only preloaded clips; an unknown name gives null, and PlayOneShotSound then plays
		// nothing.
		PlayOneShotSound(FindAudioResource(name));
	}

	private static AudioClip FindAudioResource(string name)
	{
		// Linear search; if a name is loaded twice, the first entry wins.
		foreach(AudioClip audioClip in mAudioResourceList)
		{
			if(audioClip.name == name)
			{
				return audioClip;
			}
		}

		return null;
	}
	
	public static void LoadAudioResources(string[] audioResourceNames)
	{	
		for(int i=0; i<audioResourceNames.Length; i++)
		{
			// A failed load is only logged and skipped; loading the same name again adds a
			// duplicate entry.
			AudioClip targetAudioClip = Resources.Load(AUDIO_RESOURCE_PATH + "/" + audioResourceNames[i]) as AudioClip;
			if(null != targetAudioClip) 
			{
				mAudioResourceList.Add(targetAudioClip);
				Debug.Log(audioResourceNames[i]+"음원 파일을 로드합니다.");
			}
			else 
			{
				Debug.Log("경로에 " + audioResourceNames[i]+"음원 파일을 로드할 수 없습니다.");		
			}
		}
	}
	
	public static void UnloadAudioResources()
	{
		// Music is stopped immediately first, because music objects may still hold these clips.
		AllMusicStop(true);
		for(int i=0; i < mAudioResourceList.Count; i++)
		{
			if(null != mAudioResourceList[i])
			{
				mAudioResourceList[i] = null;
			}
		}
		mAudioResourceList.Clear();
	}
}
