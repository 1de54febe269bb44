/*
 * Plays the scene's audio through one component that inst finds lazily. It owns a BGM source, a
 * common effect source and an array of effect sources indexed by SoundType values. The volume
 * setters push two shared levels onto those sources. The BGM methods do not restart a clip that is
 * already assigned. The effect methods either restart a source with a new clip or layer clips with
 * PlayOneShot.
 */
using UnityEngine;

public class AudioSystem : MonoBehaviour
{
	private static AudioSystem _inst;

	/// <summary>
	/// Caches the first AudioSystem found in the scene. If none exists it logs an error and returns
	/// null, and the search runs again on the next access.
	/// </summary>
	public static AudioSystem inst
	{
		get
		{
			if (_inst == null) {
				_inst = FindObjectOfType( typeof(AudioSystem) ) as AudioSystem;	
				if (_inst != null) return _inst;
				Debug.LogError("dont found AudioSystem");
				return null;
			} else {
				return _inst;
			}
		}
	}

	static private AudioSource ads;
	
	public AudioSource ads_bgm;
	public AudioSource[]  ads_efts;
	public AudioSource ads_eft_common;

	public float volumeCommon = 1f;
	public float volumeCoin = 1f;

	//////////////////////////////////////////////////////////////////////
	void Awake ()
	{
	}

	/// <summary>
	/// Common volume covers BGM, the common effect source, and the effect and lobby slots; the coin
	/// slot is set only by SetVolume_COIN.
	/// </summary>
	public void SetVolume_COMMON (float vol)
	{
		volumeCommon = vol;
		
		ads_bgm.volume = vol;
		ads_eft_common.volume = vol;
		ads_efts[(int)SoundType.effect].volume = vol;
		ads_efts[(int)SoundType.lobby].volume = vol;
	}

	public void SetVolume_COIN (float vol)
	{
		volumeCoin = vol;

		ads_efts[(int)SoundType.coin].volume = vol;
	}

	public void PlayBGM()
	{
		if(ads_bgm == null || ads_bgm.clip == null)
		{
			return;
		}
		
		PlayBGM(ads_bgm.clip);
	}

	public void PlayBGM(AudioClip clip)
	{
		if(ads_bgm == null)
		{
			Debug.LogWarning("BGM is null");
			return;
		}

		// Clips are matched by name, so a different clip with the same name counts as already
		// playing; a paused or stopped source resumes instead of restarting.
		if(ads_bgm.clip != null && clip.name == ads_bgm.clip.name)
		{
			if(ads_bgm.isPlaying == false)
			{
				ads_bgm.Play() ;
			}
			
			Debug.Log("same bgm. isReturn");
			return ;
		}
		
		ads_bgm.Stop();
		ads_bgm.clip = clip;
		Debug.Log("play BGM: " + clip.name);
		ads_bgm.Play() ;
	}

	public void PauseBGM()
	{
		if(ads_bgm == null)
		{
			return;
		}
		
		ads_bgm.Pause();
	}
	
	public void ResumeBGM()
	{
		if(ads_bgm == null)
		{
			return;
		}
		
		ads_bgm.Play();
	}
	
	public void StopBGM()
	{
		if(ads_bgm != null)
		{
			ads_bgm.Stop();
		}
	}

	//시스템 이펙트 Common
	public void PlayEffect_Common()
	{
		if(ads_eft_common != null)
		{
			PlayEffect_Common(ads_eft_common.clip) ;
		}
	}
	public void PlayEffect_Common(AudioClip clip)
	{
		if(ads_eft_common != null && ads_eft_common.isPlaying)
		{
			ads_eft_common.Stop() ;
		}
		
		ads_eft_common.clip = clip;
		ads_eft_common.Play() ;
		
	}


	/// <summary>
	/// PlayOneShot overlaps sounds on one source without replacing its clip, so repeated slide
	/// sounds can stack.
	/// </summary>
	public void PlayEffect_Ex_PlayOneShot(int typeIdx, AudioClip clip)
	{
		if(ads_efts[(int)typeIdx] == null)
		{
			return ;
		}

		if(clip == null)
		{
			return;
		}
		
		ads_efts[(int)typeIdx].PlayOneShot(clip) ;
	}
	
	/// <summary>
	/// Restarts the source from the beginning and reassigns the clip only when it differs; typeIdx
	/// must be a valid index into ads_efts.
	/// </summary>
	public void PlayEffect_Ex(int typeIdx, AudioClip clip)
	{
		if(ads_efts[(int)typeIdx] == null)
		{
			return ;
		}

		if(clip == null)
		{
			return;
		}

		if(ads_efts[(int)typeIdx] != null && ads_efts[(int)typeIdx].isPlaying)
		{
			ads_efts[(int)typeIdx].Stop() ;
		}
		
		if(ads_efts[(int)typeIdx].clip != clip)
		{
			ads_efts[(int)typeIdx].clip = clip;
		}
		
		ads_efts[(int)typeIdx].Play() ;
	}

	public void StopEffect_Ex(int typeIdx)
	{
		if(ads_efts != null && ads_efts[(int)typeIdx] != null)
		{
			ads_efts[(int)typeIdx].Stop();
		}
	}
}
