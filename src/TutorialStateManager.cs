using UnityEngine;

/// <summary>
/// Lives on a GameObject named TutorialStateManager. When resetState is set, picking a level plays
/// the tutorial first, and targetScene is the scene that the tutorial's Skip goes to.
/// </summary>
public class TutorialStateManager : MonoBehaviour
{
    public bool resetState;
    public string targetScene = "";
}
