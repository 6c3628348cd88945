/*
 * Shows a logo image that spins on unscaled time, so it keeps turning while the game is paused. It
 * is removed 2 s after DestroySaveSpinner is called, or 10 s after it starts regardless.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpinningImage : MonoBehaviour
{
    
    private UnityEngine.UI.Image ChildImage;
    bool destroy;
    float time;
    float waitTimer = 2f;
    float ForgottenTime;
    float ForgottenTimer = 10f;
    Transform Parent;
    void Start()
    {
        string currentSceneName = SceneManager.GetActiveScene().name;

        // The Image is added at runtime, and the sprite is loaded from Resources by path.
        gameObject.AddComponent<UnityEngine.UI.Image>();
        ChildImage = GetComponent<UnityEngine.UI.Image>();

        ChildImage.sprite = Resources.Load<Sprite>("sprites/Logos/SwitchLogo1024");

        gameObject.GetComponent<RectTransform>().position = transform.parent.position;
        Parent = transform.parent;
    }

    private void Update()
    {
        // While the parent has more than one child, its first child is destroyed, so a newer
        // spinner replaces an older one.
        if(Parent && Parent.childCount > 1)
        {
            Destroy(Parent.GetChild(0).gameObject);
        }
        if(ChildImage.enabled == true)
        {
            // Turns 50 degrees per second; the negative angle makes it spin clockwise.
            ChildImage.transform.Rotate(Vector3.forward, -50 * Time.unscaledDeltaTime);
        }
        if (destroy)
        {
            time += Time.unscaledDeltaTime;
        }
        if (time >= waitTimer)
        {
            time = 0;
            Destroy(gameObject);
        }
        // Counts up from the start whether or not DestroySaveSpinner was called.
        ForgottenTime += Time.unscaledDeltaTime;
        if (ForgottenTime > ForgottenTimer)
        {
            Destroy(gameObject);
        }
    }

    public void DestroySaveSpinner()
    {
        destroy = true;
    }


}
