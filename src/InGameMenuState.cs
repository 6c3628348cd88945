using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds the in-game menu state in static fields, so every instance shares one state and one event.
/// </summary>
public class InGameMenuState : MonoBehaviour
{

    /// <summary>
    /// Fired only when the state actually changes, never on a repeated call with the same state.
    /// </summary>
    public static UnityEvent ingame_menu_state_event = new UnityEvent();

    public enum INGAME_MENU_STATE { ACTIVATED, DEACTIVATED, UNSET };
    public static INGAME_MENU_STATE ingame_menu_state;

    void Start()
    {
        // Reset each time an instance starts, so a new scene begins neither activated nor
        // deactivated.
        ingame_menu_state = INGAME_MENU_STATE.UNSET;
    }

    public void menuActivated()
    {
        if (ingame_menu_state.Equals(INGAME_MENU_STATE.ACTIVATED)) { // if the menu is already activated, don't do anything...
            return;
        } else {
            ingame_menu_state = INGAME_MENU_STATE.ACTIVATED; // ... otherwise, activate it...
            ingame_menu_state_event.Invoke();
        }
    }

    public void menuDeactivated()
    {
        if (ingame_menu_state.Equals(INGAME_MENU_STATE.DEACTIVATED)) { // if the menu is already deactivated, don't do anything...
            return;
        } else {
            ingame_menu_state = INGAME_MENU_STATE.DEACTIVATED; // ... otherwise, deactivate it...
            ingame_menu_state_event.Invoke();
        }
    }

    void Update()
    {

    }
}
