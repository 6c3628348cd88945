/*
 * Plays an intro video while the next scene loads in the background. The scene is not allowed to
 * activate until the video reports reaching its end.
 */
using UnityEngine;
using UnityEngine.Video;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{

    public int nextLevelToLoad;
    public VideoPlayer theelvoTiaIntroVideo;

	public IEnumerator Start ()
	{
        theelvoTiaIntroVideo.Play();
        bool videoCompleted = false;
        AsyncOperation load = SceneManager.LoadSceneAsync(nextLevelToLoad);
        // Holding activation lets the load finish behind the video without switching scenes early.
        load.allowSceneActivation = false;
        theelvoTiaIntroVideo.loopPointReached += delegate(VideoPlayer param)
        {
            videoCompleted = true;
        };
        while (!videoCompleted)
        {
            yield return null;
        }

        load.allowSceneActivation = true;
    }
}
