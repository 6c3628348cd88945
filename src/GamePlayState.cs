using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//Player state is controlled using the current alive state.
public class GamePlayState : MonoBehaviour
{
    public enum GAMEPLAY_STATE
    {
        RUNNING, PAUSE, PLAYER_DIED, GOAL_REACHED, UNSET
    }

    //keeps track of the overall gameplay state to enable/disable functionality and set functional changes
    //e.g. maintaining hud during pause / hiding ui
    public static GAMEPLAY_STATE gameplay_state;

    //subscribing to other states
    private UnityAction player_alive_state_action;
    private UnityAction ingame_menu_state_action;

    // Start is called before the first frame update
    void Start()
    {
        // Stays UNSET until one of the watched events fires or ResetPlayer sets RUNNING.
        gameplay_state = GAMEPLAY_STATE.UNSET;

        //subscribe to player alive state via event
        player_alive_state_action += playerAliveStateChanged;
        // The state is only updated when these events fire, so a direct write to an alive or menu
        // state field does not reach gameplay_state.
        PlayerAliveState.player_alive_state_event.AddListener(player_alive_state_action);

        //subscribe to ingame menu state via event
        ingame_menu_state_action += ingameMenuStateChanged;
        InGameMenuState.ingame_menu_state_event.AddListener(ingame_menu_state_action);

    }

    void OnDestroy()
    {
        PlayerAliveState.player_alive_state_event.RemoveListener(playerAliveStateChanged);
        InGameMenuState.ingame_menu_state_event.RemoveListener(ingameMenuStateChanged);
    }

    // Update is called once per frame
    void Update()
    {
        // Every case is empty, so this has no effect each frame.
        switch(gameplay_state)
        {
            case GAMEPLAY_STATE.RUNNING:

                break;
            case GAMEPLAY_STATE.PAUSE:

                break;
            case GAMEPLAY_STATE.PLAYER_DIED:

                break;
            case GAMEPLAY_STATE.GOAL_REACHED:

                break;
            case GAMEPLAY_STATE.UNSET:

                break;
        }
    }

    //event subscription
    private void ingameMenuStateChanged()
    {
        switch(InGameMenuState.ingame_menu_state)
        {
            case InGameMenuState.INGAME_MENU_STATE.ACTIVATED:
                gameplay_state = GAMEPLAY_STATE.PAUSE;
                break;
            case InGameMenuState.INGAME_MENU_STATE.DEACTIVATED:
                // Closing the menu always sets RUNNING, even if the player had already died or
                // reached the goal.
                gameplay_state = GAMEPLAY_STATE.RUNNING;
                break;
            case InGameMenuState.INGAME_MENU_STATE.UNSET:
                break;
        }
    }

    //event subscription
    private void playerAliveStateChanged()
    {
        switch(PlayerAliveState.player_alive_state)
        {
            // SPAWNED and ALIVE both count as running; UNSET leaves the current state unchanged.
            case ALIVE_STATE.SPAWNED:
                gameplay_state = GAMEPLAY_STATE.RUNNING;
                break;
            case ALIVE_STATE.ALIVE:
                gameplay_state = GAMEPLAY_STATE.RUNNING;
                break;
            case ALIVE_STATE.DEAD:
                gameplay_state = GAMEPLAY_STATE.PLAYER_DIED;
                break;
            case ALIVE_STATE.UNSET:
                break;
        }
    }
}
