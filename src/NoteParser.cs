/*
 * Starts a coroutine that parses chart XML and reports through the stored delegate. The
 * two-argument overload passes zero key count and difficulty, with isHalf false.
 */
using UnityEngine;

public partial class NoteParser : MonoBehaviour
{
    private NoteParserDelegate _delegate;

    private float _FadeOutTune = -1;
    private float _FadeOutGrid = -1;

    void Start()
    {
    }

    public void ParseNote(string xmlText, NoteParserDelegate __delegate)
    {
        _delegate = __delegate;
        StartCoroutine(Parsing(xmlText, 0, 0, false));
    }

    public void ParseNote(string xmlText, int keyCount, int difficulty, NoteParserDelegate __delegate, bool isHalf = true)
    {
        _delegate = __delegate;
        StartCoroutine(Parsing(xmlText, keyCount, difficulty, isHalf));
    }

    /// <summary>
    /// True only past the fade-out point. Example: with the fade-out at tune 3 grid 8, (3,9) and
    /// (4,0) give true, while (3,8) and (2,15) give false.
    /// </summary>
    bool isHigherThanEndline(float tune, float grid)
    {
        if(tune == _FadeOutTune)
        {
            if(grid > _FadeOutGrid)
            {
                return true;
            }
        }
        else if(tune > _FadeOutTune)
        {
            return true;
        }

        return false;
    }
}
