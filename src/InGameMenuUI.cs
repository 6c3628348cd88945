using Rewired;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameMenuUI : MonoBehaviour
{
    public GameObject self, pauseMenuBase, completeMenuBase, failedMenuBase;
    public InGameMenu TopMenu;
    public GamePlayState gamePlayState;
    public InGameMenuState inGameMenuState;
    public Player player;
    Vector2 savedVelocity;
    public bool disableUnfreezePosition;
    public static bool playerPaused;

    void Start()
    {
        player = ReInput.players.GetPlayer(0);
        TopMenu = GameObject.Find("C_InGameMenus")?.GetComponentInChildren<InGameMenu>();
    }
    void Update()
    {
        if (player.GetButtonDown("Pause") && CanPauseGame())
        {
            // Start may run before the menu object exists or the cached reference may have been
            // destroyed, so the lookup is repeated here; while the menu object is absent, Find
            // returns null and the press is ignored.
            if (!TopMenu)
            {
                TopMenu = GameObject.Find("C_InGameMenus")?.GetComponentInChildren<InGameMenu>();
            }
            if (TopMenu)
            {
                TopMenu.OnClickedPauseGame();
            }
        }
    }
    private bool CanPauseGame()
    {
        // Pausing is refused once the level is won or lost, so a pause press cannot override those
        // end states.
        return (PlayerAliveState.player_alive_state == ALIVE_STATE.ALIVE && GamePlayState.gameplay_state != GamePlayState.GAMEPLAY_STATE.GOAL_REACHED
            && GamePlayState.gameplay_state != GamePlayState.GAMEPLAY_STATE.PLAYER_DIED);
    }
    /// <summary>
    /// Unpausing always resumes as RUNNING and clears disableUnfreezePosition, whatever state held
    /// before the pause.
    /// </summary>
    public void PausePlayer(bool paused)
    {
        playerPaused = paused;
        InGameMenuState.INGAME_MENU_STATE lastMenuState = InGameMenuState.ingame_menu_state;
        if (paused)
        {
            InGameMenuState.ingame_menu_state = InGameMenuState.INGAME_MENU_STATE.ACTIVATED;
            GamePlayState.gameplay_state = GamePlayState.GAMEPLAY_STATE.PAUSE;
        }
        else
        {
            InGameMenuState.ingame_menu_state = InGameMenuState.INGAME_MENU_STATE.DEACTIVATED;
            GamePlayState.gameplay_state = GamePlayState.GAMEPLAY_STATE.RUNNING;
            disableUnfreezePosition = false;
        }
        // As InGameMenuState's own setters do, the event fires only when the menu state changed.
        if (lastMenuState != InGameMenuState.ingame_menu_state)
        {
            InGameMenuState.ingame_menu_state_event.Invoke();
        }
    }
}
