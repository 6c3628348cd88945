/*
 * Shows each image in `idents` in turn, one at a time. A per-frame state machine fades each image
 * in, holds it, fades it out, then moves to the next. After the last image it reveals `icon` and
 * the `pressStart` button, then pulses the button's text size for as long as the component runs.
 * `Start` must hide every image before the first `Update`, because `Filling` counts up from the
 * current alpha. `timePassed` is shared: it is the hold timer during the sequence and the pulse
 * timer afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IdentFader : MonoBehaviour
{
  
    /// <summary>
    /// The sequence begins at this index, so idents before it are never shown; by default it is 0
    /// and every ident is shown.
    /// </summary>
    [SerializeField]private int currentIndex = 0;

    private enum IdentState
    {
        Filling, Displaying, Fading, Resetting
    }

    /// <summary>
    /// Starts as `Filling`, the enum's first member, so the first ident fades in without any setup.
    /// </summary>
    private IdentState currentIdentState;

    public Image[] idents;
    public int fadeSeconds;
    public int flashTime;
    private float growTime;
    public Image icon;
    public Button pressStart;

    private bool showingPressStart;

    private float timePassed;
    /// <summary>
    /// Kept as a float and cast to int when applied, so each half-point step changes the shown size
    /// only every second frame.
    /// </summary>
    private float fontSize;

    // Start is called before the first frame update
    void Start()
    {
        foreach(Image i in idents) 
        {
            // Subtracts a full unit of alpha, so an ident authored at full opacity starts fully
            // transparent.
            i.color -= new Color(0, 0, 0, 1);
        }

        // The pulse grows and shrinks from this size, read from the first `Text` under the button.
        fontSize = pressStart.GetComponentInChildren<Text>().fontSize;
        // Half of flashTime, so growing and shrinking take equally long, e.g. 2.5 seconds for 5.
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
                    // Alpha rises by 0.01 per frame, so a fade from 0 to 1 takes about 100 frames;
                    // its length in seconds depends on the frame rate.
                    if (idents[currentIndex].color.a < 1)
                    {
                        idents[currentIndex].color += new Color(0, 0, 0, 0.01f);
                    }
                    else
                    {
                        currentIdentState = IdentState.Displaying;
                    }
                    break;
                case IdentState.Displaying:
                    timePassed += Time.deltaTime;
                    // `fadeSeconds` is the hold time while fully shown, e.g. 3 holds until more
                    // than 3 seconds of frame time have passed.
                    if(timePassed > fadeSeconds)
                    {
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

                    }
                    break;
                // Lasts one frame, advancing to the next ident; once `currentIndex` reaches the
                // array length, the press-start branch takes over.
                case IdentState.Resetting:
                    currentIdentState = IdentState.Filling;
                    currentIndex += 1;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Runs once, on the first frame after the sequence ends.
            if (!showingPressStart)
            {
                showingPressStart = true;
                icon.gameObject.SetActive(true);
                pressStart.gameObject.SetActive(true);
            }
            else if(timePassed < flashTime)
            {
                // With `flashTime` 5, the size grows 0.5 per frame while under 2.5 seconds, then
                // shrinks until 5.
                if (timePassed < growTime)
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
                // Restarting the timer repeats the grow-and-shrink pulse for as long as the
                // component runs.
                timePassed = 0;
            }

        }
    }
}
