/*
 * Only Receive_Challenge acts: it logs its message and passes it on to ChallengeProcess as a
 * token.
 */
using UnityEngine;

public class OmletAction : MonoBehaviour
{
    public void Receive_NomalMode(string msg)
    {
    }

    public void Receive_Challenge(string msg)
    {
        Debug.LogWarning("msg: " + msg);

        ChallengeProcess(msg);
    }

    public void ChallengeProcess(string token)
    {
    }


    public void Receve_AcceptChallenge(string msg)
    {
    }

    public void AcceptChallengeProcess(string token, string songID)
    {
    }
}
