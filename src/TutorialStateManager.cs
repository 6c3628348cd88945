using UnityEngine;

/// <summary>
/// Lives on a GameObject named TutorialStateManager and survives scene loads. When resetState is
/// set, picking a level plays the tutorial first and targetScene is the scene to go to after it.
/// </summary>
public class TutorialStateManager : MonoBehaviour
{
    private static TutorialStateManager instance;

    public bool resetState;
    public string targetScene = "";

    private void Awake()
    {
        // Coming back to the scene that holds it would make a second one, so only the first stays.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
