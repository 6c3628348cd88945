using UnityEngine;

/// <summary>
/// Plays a named sound when enabled, after an optional delay, repeating every rate seconds while
/// rate is positive.
/// </summary>
public class PlaySoundFX : MonoBehaviour
{
    public string sound = "";
    public float rate = 0;
    public float delay = 0;

    void OnEnable()
    {
        if (delay > 0)
        {
            Invoke(nameof(PlaySound), delay);
        }
        else
        {
            PlaySound();
        }
    }

    /// <summary>
    /// Cancels the loop's audio and its pending Invoke, so a re-enable starts one loop only.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke(nameof(PlaySound));
        SoundManager.StopAllSounds(sound);
    }

    void PlaySound()
    {   
        if (!gameObject.activeSelf)
        {
            return;
        }

        SoundManager.PlaySound(sound);

        if (rate > 0 && gameObject.activeSelf)
        {
            Invoke(nameof(PlaySound), rate);
        }
    }   
}
