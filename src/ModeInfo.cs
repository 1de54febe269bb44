/*
 * Holds one chart mode's beat, grid, difficulty, key and note counts, six per-type track counts,
 * and its tracks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModeInfo
{
    public int beat;
    public int numBeat;

    public int grid;

    public int difficulty;
    public int keyCount;
    public int numTune;

    public int noteTotal;

    public int[] trackTypeCount = new int[6];
 
    public List<TrackInfo> listTrack = new List<TrackInfo>();
}
