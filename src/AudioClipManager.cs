/*
 * Keeps two clip arrays, general and coin, each searchable by name, grown by one slot per add, or
 * emptied. SetCurCoinEffectIdx builds a name prefix from GlobalVar.curCoinEffect and caches five
 * coin clips under that prefix. GetCurClip then returns one of those cached clips by clipType.
 * SetCurCoinEffectIdx must therefore run after the coin clips are added, and again whenever the
 * coin effect changes.
 */
using UnityEngine;

public class AudioClipManager : MonoBehaviour {
	
	/// <summary>
	/// Values 0 to 4 map, in order, to the five cached slots that SetCurCoinEffectIdx fills.
	/// </summary>
	public enum clipType {
		Jackpot = 0,
		Awesome,
		long1st,
		long2nd,
		long3th
	};

	public bool isInitialize;
	public AudioClip[] clips;
	public AudioClip[] coinClips;
	private string curCoinEffectIdx = "01";
	private AudioClip[] curCoinClips = new AudioClip[5];

	public AudioClip GetClip(string clipName)
	{
		for (int i = 0; i < clips.Length; ++i)
		{
			if (clips[i].name == clipName)
			{
				return clips[i];
			}
		}
		
		return null;
	}
	
	public AudioClip AddClip(AudioClip addclip)
	{
		System.Array.Resize(ref clips, clips.Length + 1);
		
		clips[clips.Length - 1] = addclip;
		
		return clips[clips.Length - 1];
	}

	public void ClearClips()
	{
		System.Array.Resize(ref clips, 0);
	}
	
	public AudioClip GetCoinClip(string clipName)
	{
		for (int i = 0; i < coinClips.Length; ++i)
		{
			if (coinClips[i].name == clipName)
			{
				return coinClips[i];
			}
		}
		
		return null;
	}
	
	public AudioClip AddCoinClip(AudioClip addclip)
	{
		System.Array.Resize(ref coinClips, coinClips.Length + 1);
		
		coinClips[coinClips.Length - 1] = addclip;
		
		return coinClips[coinClips.Length - 1];
	}
	
	public void ClearCoinClips()
	{
		System.Array.Resize(ref coinClips, 0);
	}

	public void SetCurCoinEffectIdx()
	{
		// RetroUtil formats the effect value plus one into the name prefix, which matches the "01"
		// default.
		curCoinEffectIdx = RetroUtil.GetTimeNumberToString(GlobalVar.curCoinEffect + 1, 99);
		// If no coin clip has the built name, its slot is left null.
		curCoinClips[0] = GetCoinClip(curCoinEffectIdx+"_single_jackpot");
		curCoinClips[1] = GetCoinClip(curCoinEffectIdx+"_single_awesome");
		curCoinClips[2] = GetCoinClip(curCoinEffectIdx+"_long_start");
		curCoinClips[3] = GetCoinClip(curCoinEffectIdx+"_long_mid");
		curCoinClips[4] = GetCoinClip(curCoinEffectIdx+"_long_end");
	}

	public AudioClip GetCurClip(clipType type)
	{
		switch (type)
		{
		case clipType.Jackpot:
			return curCoinClips[0];
		case clipType.Awesome:
			return curCoinClips[1];
		case clipType.long1st:
			return curCoinClips[2];
		case clipType.long2nd:
			return curCoinClips[3];
		case clipType.long3th:
			return curCoinClips[4];
		default :
			return null;
		}
	}
}
