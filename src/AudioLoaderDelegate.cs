using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives AudioLoader's progress (0..1) and, at the end, the clips keyed by the chart's audio index.
/// </summary>
public interface AudioLoaderDelegate
{
	void OnProgressAudioLoader(float progress);
	void OnResultAudioLoader(string result, Dictionary<int, AudioClip> dicAudio);
}
