/*
 * Blacks out the camera, waits half a second, plays logo.mp4 full screen with controls hidden,
 * waits another half second, then loads the Openning scene.
 */
using UnityEngine;

using System.Collections;

public class PlayMovie : GameCtrlBase
{

    private void Start()
    {
        StartCoroutine(PlayLogoMovie());
    }

    IEnumerator PlayLogoMovie()
    {
        this["camera"].Set(Color.black);
        yield return new WaitForSeconds(0.5f);
        Handheld.PlayFullScreenMovie("logo.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("Openning");
    }
}
