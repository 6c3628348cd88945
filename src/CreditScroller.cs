using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ends the credits on any key press, or once the scrolling parent of anchorPoint reaches world y
/// 6000.
/// </summary>
public class CreditScroller : MonoBehaviour
{
    [SerializeField] NameSwapper credits;   // The names we will be swapping out
    public GameObject anchorPoint;
    private bool switching = true;          // just to make sure we don't enter an infinite loop

    void Start()
    {
        SoundManager.PlayBGMusic("CREDITS");    
    }

    void Update()
    {
        if (Input.anyKeyDown || anchorPoint.transform.parent.transform.position.y >= 6000)
        {
            // Both conditions stay true on later frames while the scene loads, so this flag limits
            // it to a single LoadLevel call.
            if (switching)
            {
                switching = false;

                // Load the main menu scene!
                bl_SceneLoaderUtils.GetLoader.LoadLevel("MainMenuScene");

            }
        }

    }
    
}
