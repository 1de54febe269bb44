/*
 * Unity component whose OnPost handler is empty, so calling it does nothing.
 */
using UnityEngine;

public class BoastInFacebook : MonoBehaviour {

    public void OnPost()
    {
    }

}
