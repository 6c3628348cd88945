using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the selection up and down the main menu's start screen buttons, and over the settings
/// screen's sliders and buttons while it is shown. It rests while the other sub-menus are shown, and
/// they hand the position back through NavigatorOnReturnClicked.
/// </summary>
public class MainMenuNavigator : Navigator
{
    public List<Button> startScreenButtons = new List<Button>();

    public GameObject settingsMenuBase;
    public Slider settingsMusicSlider;
    public Slider settingsSfxSlider;
    public List<Button> settingsButtons = new List<Button>();

    public override void DeterminePlayerMenuPos()
    {
        if (settingsMenuBase != null && settingsMenuBase.activeInHierarchy)
        {
            DetermineSettingsMenuPos();
            return;
        }

        if (startScreenButtons.Count == 0 || !startScreenButtons[0].gameObject.activeInHierarchy)
        {
            return;
        }

        freezeHori = true;
        freezeVert = false;
        minVertPos = 0;
        maxVertPos = startScreenButtons.Count - 1;

        DetermineNextMenuPosition();

        Button previousSelectedButton = selectedButton;
        selectedButton = startScreenButtons[currentMenuVertPos];

        if (selectedButton != previousSelectedButton)
        {
            selectedButton.Select();

            // The first selection after opening the screen is silent; only moves make the sound.
            if (previousSelectedButton != null)
            {
                SoundManager.PlaySound("SFX_Menu_Cycle");
            }
        }
    }

    /// <summary>
    /// Leaving the start screen for a sub-menu keeps the position, and the selection is made again
    /// on return.
    /// </summary>
    public void NavigatorOnPlayButtonClicked()
    {
        selectedButton = null;
    }

    /// <summary>
    /// Rows 0 and 1 are the music and effects sliders, which Menu_Left/Right move one step (the
    /// sliders run 0 to 10); the rows below them are the settings buttons, which the EventSystem
    /// submits. For example, Menu_Left on the music slider at 10 sets it to 9.
    /// </summary>
    private void DetermineSettingsMenuPos()
    {
        freezeHori = false;
        freezeVert = false;
        minVertPos = 0;
        maxVertPos = 1 + settingsButtons.Count;
        minHorizPos = -1;
        maxHorizPos = 1;

        DetermineNextMenuPosition();

        // The horizontal position is a one-shot nudge, put back to 0 once applied.
        int step = currentMenuHorizPos;
        currentMenuHorizPos = 0;

        Selectable selected;
        if (currentMenuVertPos <= 1)
        {
            Slider slider = (currentMenuVertPos == 0) ? settingsMusicSlider : settingsSfxSlider;
            slider.value += step;
            selected = slider;
        }
        else
        {
            selected = settingsButtons[currentMenuVertPos - 2];
        }

        selected.Select();

        if (currentMenuVertPos != lastMenuVertPos)
        {
            SoundManager.PlaySound("SFX_Menu_Cycle");
        }
    }

    /// <summary>
    /// The settings open on their first row, the music slider.
    /// </summary>
    public void NavigatorOnSettingsClicked()
    {
        selectedButton = null;
        currentMenuVertPos = 0;
        lastMenuVertPos = 0;
        currentMenuHorizPos = 0;
    }

    public void NavigatorOnReturnClicked()
    {
        NavigatorOnReturnClicked(-1);
    }

    /// <summary>
    /// buttonIndex is the start screen button to come back to; -1 keeps the position the menu was
    /// left at.
    /// </summary>
    public void NavigatorOnReturnClicked(int buttonIndex)
    {
        if (buttonIndex >= 0 && buttonIndex < startScreenButtons.Count)
        {
            currentMenuVertPos = buttonIndex;
            lastMenuVertPos = buttonIndex;
        }

        selectedButton = null;
    }
}
