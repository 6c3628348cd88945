using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the selection up and down the main menu's start screen buttons. It rests while the start
/// screen is hidden, and the sub-menus hand the position back through NavigatorOnReturnClicked.
/// </summary>
public class MainMenuNavigator : Navigator
{
    public List<Button> startScreenButtons = new List<Button>();

    public override void DeterminePlayerMenuPos()
    {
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
    /// The main menu stays enabled behind the settings, so the navigator rests until the settings
    /// menu switches it back on.
    /// </summary>
    public void NavigatorOnSettingsClicked()
    {
        selectedButton = null;
        enabled = false;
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
