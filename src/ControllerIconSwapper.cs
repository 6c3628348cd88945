using UnityEngine;
using UnityEngine.UI;
using Rewired;

/// <summary>
/// Keeps exactly one prompt set active. In each set, child 0 holds the accept icons and child 1 the
/// back icons, so the child order must not change.
/// </summary>
public class ControllerIconSwapper : MonoBehaviour
{
    /* 
     * A Class for swapping the controller images based on what the last controller used was
     * Warning: Only one instance of this script should exist in the scene at a time     
     * This script expects the structure of the parent controller gameobjects to be:
     *      Parent - No Components
     *      * Children - Each containing an image + TMP to represent any accept button icons
     *      * Children - Each containing an image + TMP to represent any back button icons 
     */

    // Images
    public GameObject XboxController;
    public GameObject PlaystationController;
    public GameObject SwitchController;
    public GameObject DefaultController;
    public GameObject KeyboardAndMouse;


    private Controller activeController;
    public Player player;

    void Awake()
    {

        // Subscribed in Awake and removed in OnDestroy, so the handlers keep firing while the
        // object is disabled.
        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
        ReInput.ControllerPreDisconnectEvent += OnControllerPreDisconnect;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start and OnEnable share this body. The player null check means only the first to run,
        // which is OnEnable, does the setup.
        if (player == null)
        {
            // Get the Player object from the input manager by id.
            player = ReInput.players.GetPlayer(0);
            activeController = player.controllers.GetLastActiveController();

            // Unity's null check on each GameObject. If any set is unassigned, setup is skipped
            // and no set is switched on.
            if (XboxController && PlaystationController && SwitchController && KeyboardAndMouse && DefaultController)
            {
                if (player.controllers.joystickCount > 0)
                {
                    // The first joystick wins over the last active controller fetched just above,
                    // so a connected pad always beats the keyboard.
                    activeController = player.controllers.Joysticks[0];
                    ActiveControllerMapping(activeController);
                }
                else
                {
                    activeController = player.controllers.Keyboard;

                    //Default to keyboard controls
                    KeyboardAndMouse.SetActive(true);
                    XboxController.SetActive(false);
                    PlaystationController.SetActive(false);
                    SwitchController.SetActive(false);
                    DefaultController.SetActive(false);
                }
            }
            else
            {
                Debug.Log("No controller or key images");
            }
        }
    }

    void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {
        Debug.Log("A controller was connected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
        // As in setup, with any set unassigned no set is switched.
        if (!(XboxController && PlaystationController && SwitchController && KeyboardAndMouse && DefaultController)) return;
        // A newly connected controller takes over the prompts at once, even if another joystick
        // was already shown.
        ActiveControllerMapping(args.controller);
    }

    void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        Debug.Log("A controller was disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
        if (!(XboxController && PlaystationController && SwitchController && KeyboardAndMouse && DefaultController)) return;

        if (player.controllers.joystickCount > 0)
        {
            activeController = player.controllers.Joysticks[0];
            ActiveControllerMapping(activeController);
        }
        else
        {
            activeController = player.controllers.Keyboard;

            //Default to keyboard controls
            KeyboardAndMouse.SetActive(true);
            XboxController.SetActive(false);
            PlaystationController.SetActive(false);
            SwitchController.SetActive(false);
            DefaultController.SetActive(false);
        }
    }

    void OnControllerPreDisconnect(ControllerStatusChangedEventArgs args)
    {
        Debug.Log("A controller is being disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
        if (!(XboxController && PlaystationController && SwitchController && KeyboardAndMouse && DefaultController)) return;

        // This runs before removal, so the leaving joystick may still be counted and chosen here.
        // The disconnect handler then picks again.
        if (player.controllers.joystickCount > 0)
        {
            activeController = player.controllers.Joysticks[0];
            ActiveControllerMapping(activeController);
        }
        else
        {
            activeController = player.controllers.Keyboard;

            //Default to keyboard controls
            KeyboardAndMouse.SetActive(true);
            XboxController.SetActive(false);
            PlaystationController.SetActive(false);
            SwitchController.SetActive(false);
            DefaultController.SetActive(false);
        }
    }

    void OnDestroy()
    {

        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
        ReInput.ControllerPreDisconnectEvent -= OnControllerPreDisconnect;
    }

    private void OnEnable()
    {
        if (player == null)
        {
            // Get the Player object from the input manager by id.
            player = ReInput.players.GetPlayer(0);
            activeController = player.controllers.GetLastActiveController();

            if (XboxController && PlaystationController && SwitchController && KeyboardAndMouse && DefaultController)
            {
                if (player.controllers.joystickCount > 0)
                {
                    activeController = player.controllers.Joysticks[0];
                    ActiveControllerMapping(activeController);
                }
                else
                {
                    activeController = player.controllers.Keyboard;

                    //Default to keyboard controls
                    KeyboardAndMouse.SetActive(true);
                    XboxController.SetActive(false);
                    PlaystationController.SetActive(false);
                    SwitchController.SetActive(false);
                    DefaultController.SetActive(false);
                }
            }
            else
            {
                Debug.Log("No controller or key images");
            }
        }
    }

    private void ActiveControllerMapping(Controller Active)
    {

        // Guid.ToString() gives the lowercase, hyphenated form, so each literal must be written in
        // exactly that form to match.
        if (Active.hardwareTypeGuid.ToString().Equals("d74a350e-fe8b-4e9e-bbcd-efff16d34115") || Active.hardwareTypeGuid.ToString().Equals("19002688-7406-4f4a-8340-8d25335406c8")) //Wired or Wireless Wide
        {
            XboxController.SetActive(true);
            PlaystationController.SetActive(false);
            SwitchController.SetActive(false);
            DefaultController.SetActive(false);
            KeyboardAndMouse.SetActive(false);
            Debug.Log("REWIRED IS HOOKED UP WITH XBOX");
        }
        else if (Active.hardwareTypeGuid.ToString().Equals("cd9718bf-a87a-44bc-8716-60a0def28a9f")) // DualShock 4
        {
            XboxController.SetActive(false);
            PlaystationController.SetActive(true);
            SwitchController.SetActive(false);
            DefaultController.SetActive(false);
            KeyboardAndMouse.SetActive(false);
            Debug.Log("REWIRED IS HOOKED UP WITH PS4");
        }
        else if (Active.hardwareTypeGuid.ToString().Equals("521b808c-0248-4526-bc10-f1d16ee76bf1") ||
            Active.hardwareTypeGuid.ToString().Equals("1fbdd13b-0795-4173-8a95-a2a75de9d204") ||
            Active.hardwareTypeGuid.ToString().Equals("7bf3154b-9db8-4d52-950f-cd0eed8a5819")) // NintendoSwitchWirelessProControllerWNintendoSwitch
        {
            XboxController.SetActive(false);
            PlaystationController.SetActive(false);
            SwitchController.SetActive(true);
            DefaultController.SetActive(false);
            KeyboardAndMouse.SetActive(false);
            Debug.Log("REWIRED IS HOOKED UP WITH Switch");
        }
        else
        {
            XboxController.SetActive(false);
            PlaystationController.SetActive(false);
            SwitchController.SetActive(false);
            DefaultController.SetActive(true);
            KeyboardAndMouse.SetActive(false);
        }
    }

    /// <summary>
    /// Enables or disables the back button press prompt images
    /// </summary>
    /// <param name="T"> Set to Enabled if True, disable if False</param>
    public void EnableDisableBackButtons(bool T)
    {
        // Indexes child 1 on every set, so each set must have at least two children, with back
        // icons second.
        XboxController.transform.GetChild(1).gameObject.SetActive(T);
        PlaystationController.transform.GetChild(1).gameObject.SetActive(T);
        SwitchController.transform.GetChild(1).gameObject.SetActive(T);
        KeyboardAndMouse.transform.GetChild(1).gameObject.SetActive(T);
        DefaultController.transform.GetChild(1).gameObject.SetActive(T);

    }
    /// <summary>
    /// Enables or disables the accept button press prompt images
    /// </summary>
    /// <param name="T"> Set to Enabled if True, disable if False</param>
    public void EnableDisableAcceptButtons(bool T)
    {
        XboxController.transform.GetChild(0).gameObject.SetActive(T);
        PlaystationController.transform.GetChild(0).gameObject.SetActive(T);
        SwitchController.transform.GetChild(0).gameObject.SetActive(T);
        KeyboardAndMouse.transform.GetChild(0).gameObject.SetActive(T);
        DefaultController.transform.GetChild(0).gameObject.SetActive(T);
    }

    /// <summary>
    /// Enables or disables the tutorial button press prompt images. Will only disable tutorial button prompts
    /// if their is a child named tutorial on the default controller setting.
    /// </summary>
    /// <param name="T"> Set to Enabled if True, disable if False</param>
    public void EnableDisableTutorialButtons(bool T)
    {
        // Only the default set is checked. Every other set must also have a child named
        // "Tutorial", or Find returns null there.
        if (DefaultController.transform.Find("Tutorial") == null) return; // no tutorial buttons in this scene

        XboxController.transform.Find("Tutorial").gameObject.SetActive(T);
        PlaystationController.transform.Find("Tutorial").gameObject.SetActive(T);
        SwitchController.transform.Find("Tutorial").gameObject.SetActive(T);
        KeyboardAndMouse.transform.Find("Tutorial").gameObject.SetActive(T);
        DefaultController.transform.Find("Tutorial").gameObject.SetActive(T);
    }

}
