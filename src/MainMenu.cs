/*
 * Slides a start screen and a level-select screen sideways together by one screen width. The Play
 * handler starts a slide left and the return handler a slide back. While moving, Update shifts
 * both screens 64 units a frame and tracks the distance in currentOffset, from 0 up to
 * Screen.width.
 */
using UnityEngine;

public class MainMenu : Menu
{
    private bool showLevelSelect = false;

    /// <summary>
    /// Distance slid so far: 0 shows the start screen, max_offset shows level select.
    /// </summary>
    private int currentOffset;

    public GameObject startScreenBase;
    public GameObject levelSelectScreenBase;

    private float startY;
    private float levelY;

    private int max_offset;
    private int transitionSpeed;

    private Vector3 startPos;
    private Vector3 levelPos;

    private bool moving;

    // Use this for initialization
    void Start()
    {
        moving = false;

        ConsoleManager.Log("Screen width " + (Screen.width));

        // Read only here, so a later change of screen width does not change the slide distance.
        max_offset = (Screen.width);
        currentOffset = 0;
        showLevelSelect = false;

        transitionSpeed = 64;

        startY = startScreenBase.GetComponent<RectTransform>().position.y;
        levelY = startScreenBase.GetComponent<RectTransform>().position.y;

        startPos = startScreenBase.transform.position;
        levelPos = startScreenBase.transform.position;

        ConsoleManager.Log("startPos set as: " + startPos);
    }

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            // At a width of 1000, fifteen steps reach 960 and the sixteenth would overshoot by 24,
            // so it moves 40. When the width is a multiple of 64 the last step lands exactly:
            // moving stays set, but the offset check stops further steps.
            if (showLevelSelect == true)
            {
                if (currentOffset < max_offset)
                {
                    // Moves 64 per frame; the final step is cut short by what the offset is
                    // clamped by, so the screens land exactly one screen width over.
                    int step = transitionSpeed;
                    currentOffset += transitionSpeed;

                    if (currentOffset > max_offset)
                    {
                        step -= currentOffset - max_offset;
                        currentOffset = max_offset;
                        moving = false;
                    }

                    UpdateMenuPositions(step);
                }
            }
            else
            {

                // At offset 40 the next step would reach -24, so it moves only 40 and stops at 0.
                if (currentOffset > 0)
                {
                    ConsoleManager.Log("offset is: " + currentOffset);
                    int step = transitionSpeed;
                    currentOffset -= transitionSpeed;

                    if (currentOffset <= 0)
                    {
                        step += currentOffset;
                        moving = false;
                        currentOffset = 0;

                        ConsoleManager.Log("startPos returned to: " + startScreenBase.transform.position);
                    }

                    UpdateMenuPositions(-step);
                }
            }
        }
    }

    /// <summary>
    /// Positive values move both screens left, negative values move them right.
    /// </summary>
    private void UpdateMenuPositions(int value)
    {
        startScreenBase.transform.position -= new Vector3(value, 0,0);
        levelSelectScreenBase.transform.position -= new Vector3(value, 0, 0);
    }

    /// <summary>
    /// Can be called mid-slide; the direction flips and the slide carries on from the current
    /// offset.
    /// </summary>
    public void OnPlayButtonClicked()
    {
        moving = true;
        showLevelSelect = true;
    }

    public void OnReturnToMainMenuClicked()
    {
        moving = true;
        showLevelSelect = false;
    }
}
