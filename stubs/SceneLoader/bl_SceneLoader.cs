// Stand-in for the loading-screen asset's bl_SceneLoader and bl_SceneLoaderUtils (the asset is not
// on this machine): GetLoader is the loader in the loaded scenes (null when there is none), and
// LoadLevel hands on to SceneManager.LoadScene with no loading screen.
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string level)
    {
        SceneManager.LoadScene(level);
    }
}

public static class bl_SceneLoaderUtils
{
    public static bl_SceneLoader GetLoader => Object.FindObjectOfType<bl_SceneLoader>();
}
