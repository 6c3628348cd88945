/*
 * Runs the level select screen. At Start it switches off the main menu navigator and drives button
 * selection itself, using player 0's Rewired input. Buttons are found through fixed scene paths
 * and GameObject names, and Update moves the selection between the exit button and tiles 01, 03
 * and 08 by direction. Returning re-enables the navigator. Choosing a level pauses audio and loads
 * the scene, going through "T1" first when the tutorial manager asks for a reset.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

// I wish I hadnt designed it like this but have now invested far too much time in it to restructure it

public class C_LevelSelectMenu : Menu
{
    public GameObject previousMenuBase;
    private MainMenuNavigator navigator;
    private Player player;
    /// <summary>
    /// Tracks the current button itself; Update switches on this button's name, so Start must set
    /// it before the first Update.
    /// </summary>
    private Button selectedButton;
    private List<Button> buttons;

    //WORLD BUTTONS
    private Button exitButton;
    /// <summary>
    /// Only these three tiles take part in directional movement; any other tile in the list is
    /// never reached by input.
    /// </summary>
    private Button LevelOneButton;
    private Button LevelThreeButton;
    private Button LevelEightButton;


    private void Start()
    {
        player = ReInput.players.GetPlayer(0);

        // Found by name, so "C_MenuScript" must exist and be active when this menu starts.
        GameObject MenuScript = GameObject.Find("C_MenuScript");
        navigator = MenuScript.GetComponent<C_MainMenu>().navigator;
        navigator.enabled = false;

        // GetComponentsInChildren without arguments skips inactive children, so inactive tiles are
        // left out of the list.
        buttons = GameObject.Find("Canvas/C_LevelSelectMenu/Levels").GetComponentsInChildren<Button>().ToList();
        exitButton = GameObject.Find("Canvas/C_LevelSelectMenu/ExitButton").GetComponent<Button>();

        foreach (Button item in buttons)
        {
            // Names must match exactly; if "Leveltile01" is absent, LevelOneButton stays null and
            // the Select call below throws.
            switch(item.gameObject.name)
            {
                case "Leveltile01":
                    LevelOneButton = item;
                    break;
                case "Leveltile03":
                    LevelThreeButton = item;
                    break;
                case "Leveltile08":
                    LevelEightButton = item;
                    break;
            }
        }
        selectedButton = LevelOneButton;
        LevelOneButton.Select();
    }

    public void OnReturnClicked()
    {
        previousMenuBase.gameObject.SetActive(true);
        navigator.enabled = true;
        // The navigator is enabled before its return handler runs, and only then does this menu
        // hide itself.
        navigator.NavigatorOnReturnClicked();
        self.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Map: exit goes to tile 01 with Down or Right; tile 01 goes to exit with Left or Up and
        // to tile 03 with Right; tile 03 goes Left to 01 and Right to 08; tile 08 goes Left to 03.
        // Any other input leaves the selection unchanged.
        switch (selectedButton.gameObject.name)
        {
            case "ExitButton":

                // The break inside the if leaves the switch, so at most one move happens per
                // frame.
                if(player.GetButtonDown("Menu_Down"))
                {
                    selectedButton = LevelOneButton;
                    LevelOneButton.Select();
                    break;
                }

                if(player.GetButtonDown("Menu_Right"))
                {
                    selectedButton = LevelOneButton;
                    LevelOneButton.Select();
                }

                break;
            
            case "Leveltile01":

                if(player.GetButtonDown("Menu_Left"))
                {
                    selectedButton = exitButton;
                    exitButton.Select();
                    break;
                }

                if(player.GetButtonDown("Menu_Up"))
                {
                    selectedButton = exitButton;
                    exitButton.Select();
                    break;
                }

                if(player.GetButtonDown("Menu_Right"))
                {
                    selectedButton = LevelThreeButton;
                    LevelThreeButton.Select();
                }
                break;

            case "Leveltile03":

                if(player.GetButtonDown("Menu_Left"))
                {
                    selectedButton = LevelOneButton;
                    LevelOneButton.Select();
                    break;
                }

                if(player.GetButtonDown("Menu_Right"))
                {
                    selectedButton = LevelEightButton;
                    LevelEightButton.Select();
                }
                break;

            case "Leveltile08":

                if(player.GetButtonDown("Menu_Left"))
                {
                    selectedButton = LevelThreeButton;
                    LevelThreeButton.Select();
                }
                
                break;
        }
    }


    public void OnLevelSelect(string scene)
    {
        SoundManager.PauseAllAudio();

        // BEGIN TUTORIAL STATE MANAGER STUFF
        GameObject tutorialStateManager = GameObject.Find("TutorialStateManager");

        if(null != tutorialStateManager)
        {
            // When a reset is pending, the chosen scene is stored on the manager and "T1" is
            // loaded in its place.
            if (tutorialStateManager.GetComponent<TutorialStateManager>().resetState == true)
            {
                tutorialStateManager.GetComponent<TutorialStateManager>().targetScene = scene;
                SceneManager.LoadScene("T1");
                return;
            }
        }
        else
        {
            // A missing manager is only logged, and the requested scene is then loaded directly.
            ConsoleManager.LogError("Couldn't find a TutorialManager in the world!");
        }
        // END TUTORIAL STATE MANAGER STUFF

        
        SceneManager.LoadScene(scene);
        
    }
}
