/*
 * Plays a sequence of ident images in array order. Each image fades in, stays for fadeSeconds,
 * fades out, and then the next image starts. After the last image, it shows an icon and a
 * press-start button and then pulses the button's font size without end. A four-state machine in
 * Update drives the sequence. timePassed is shared between the display wait and the pulse timing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class C_IdentFader : MonoBehaviour
{
    /// <summary>
    /// Each ident goes through Filling, Displaying, Fading and Resetting, and then Filling again
    /// for the next index.
    /// </summary>
    enum IdentState
    {
        Filling,
        Displaying,
        Fading,
        Resetting
    }
    IdentState currentIdentState = IdentState.Filling;
    public Image[] idents;
    public int fadeSeconds;
    public int flashTime;
    float growTime;
    public Image icon;
    public Button pressStart;
    /// <summary>
    /// Starts at index 0, so every ident is shown in turn.
    /// </summary>
    int currentIndex = 0;
    bool showingPressStart = false;
    float timePassed;
    float fontSize;
    void Start()
    {
        foreach (Image img in idents)
        { 
            // Subtracts 1 from each ident's alpha, so an ident authored fully opaque starts fully
            // transparent.
            img.color -= new Color(0, 0, 0,1);
        }
        // The size is kept as a float so that half-point steps add up; it is cast to int each time
        // it is written back.
        fontSize = pressStart.GetComponentInChildren<Text>().fontSize;
        // Half of flashTime, so growing and shrinking take equally long, e.g. 1.5 for 3.
        growTime = flashTime / 2f;
    }
    // Update is called once per frame
    void Update()
    {
        if (currentIndex < idents.Length)
        {

            switch (currentIdentState)
            {
                case IdentState.Filling:
                    if (idents[currentIndex].color.a < 1)
                    {
                        // Alpha rises by 0.01 per frame, so a fade takes about 100 frames; at 60
                        // fps that is roughly 1.7 seconds, whatever fadeSeconds is.
                        idents[currentIndex].color += new Color(0, 0, 0, 0.01f);
                        
                    }
                    else
                    {
                        currentIdentState = IdentState.Displaying;
                        break;
                    }
                    break;
                case IdentState.Displaying:
                    timePassed += Time.deltaTime;
                    if (timePassed > fadeSeconds)
                    {
                        // Clearing the timer lets the next ident, and later the pulse, start
                        // counting from zero.
                        timePassed = 0;
                        currentIdentState = IdentState.Fading;
                    }
                    break;
                case IdentState.Fading:
                    if (idents[currentIndex].color.a > 0)
                    {
                        idents[currentIndex].color -= new Color(0, 0, 0, 0.01f);
                        
                    }
                    else
                    {
                        currentIdentState = IdentState.Resetting;
                        break;
                    }
                    break;
                case IdentState.Resetting:
                    currentIdentState = IdentState.Filling;
                    // Resetting lasts a single frame and only moves on to the next image.
                    currentIndex += 1;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // The first frame after the last ident only activates the icon and button; pulsing
            // starts on the following frame.
            if (showingPressStart == false)
            {
                showingPressStart = true;
                icon.gameObject.SetActive(true);
                pressStart.gameObject.SetActive(true);
            }
            else
            {
                // With flashTime 2, the font grows by 0.5 per frame for the first second, shrinks
                // by 0.5 per frame until second 2, and then the timer resets. The size returns
                // close to its start only when the frame rate is steady.
                if (timePassed < flashTime)
                {
                    if(timePassed < growTime)
                    {
                        timePassed += Time.deltaTime;
                        fontSize += 0.5f;
                        pressStart.GetComponentInChildren<Text>().fontSize = (int)fontSize;
                    }
                    else
                    {
                        timePassed += Time.deltaTime;
                        fontSize -= 0.5f;
                        pressStart.GetComponentInChildren<Text>().fontSize = (int)fontSize;
                    }
                }
                else
                {
                    timePassed = 0;
                }
            }
        }
    }
}
