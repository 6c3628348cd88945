/*
 * Coordinates the in-level pause, complete, failed and settings menus. Opening a menu enables the
 * `InGameMenuNavigator` on the same object and hides "C_InGameMenuUI". Player input is suspended
 * or resumed through the `InGameMenuUI` script found by path under the parent transform. Level
 * completion saves the active profile and then shows the complete screen after one second. In
 * world 4, level 8 it plays the outro video instead, and that video's end loads the "Credits"
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class InGameMenu : MonoBehaviour
{
    public GameObject pauseMenuBase, completeMenuBase, failedMenuBase, settingsMenuBase;

    public Slider settingsMusicSlider;
    public Slider settingsSfxSlider;
    public Button settingsExitButton;

    public InGameMenuNavigator navigator;

    public bool justClosed, jumpDisabled, switchDisabled;
    public Player player;
    [SerializeField] private Button settingsButton;
    [SerializeField] private GameObject SettingsPadlock;

    /// <summary>
    /// Passed to the failed menu's distance text when the level is failed.
    /// </summary>
    public float distanceTraveled;

    public UnityEngine.Video.VideoPlayer OutroVideo;
    
    // Start is called before the first frame update
    void Start()
    {
        navigator = this.gameObject.GetComponent<InGameMenuNavigator>();
        // Stays disabled until a menu opens, and is disabled again when settings close.
        navigator.enabled = false;
        player = ReInput.players.GetPlayer(0);
        if(settingsButton !=null)
        {
            // In demo mode the button stays clickable but shows a padlock; `OnClickSettings` then
            // only plays the back sound.
            if(Helper.IsDemoMode())
            {
                var colors = settingsButton.GetComponent<Button>().colors;
                colors.pressedColor = Color.red;
                settingsButton.GetComponent<Button>().colors = colors;
                SettingsPadlock.SetActive(true);
            }
        }

        player = ReInput.players.GetPlayer(0);
        // Called with false here and with true when pausing.
        pauseMenuBase.GetComponentInChildren<C_PauseMenu>().OnPauseMenu(false, 1);
        

    }

    public void OnClickedPauseGame()
    {
        // Freezes scaled time, so scaled-time timers and waits stop while paused.
        Time.timeScale = 0f;
        navigator.enabled = true;
        //ENABLES CURSOR
        Cursor.visible = true;
        // Closes a failed or complete menu first so the pause menu does not open on top of it.
        if(failedMenuBase.gameObject.activeInHierarchy)
        {
            failedMenuBase.gameObject.SetActive(false);
        } else if(completeMenuBase.gameObject.activeInHierarchy)
        {
            completeMenuBase.gameObject.SetActive(false);
        }

        pauseMenuBase.gameObject.SetActive(true);
        // Depends on the hierarchy: a sibling "C_InGameMenuUI" with a child "MenuScript" under
        // this object's parent.
        transform.parent.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(true);
        pauseMenuBase.GetComponentInChildren<C_PauseMenu>().OnPauseMenu(true, 0.5f);
        navigator.NavigatorOnClickPauseGame();
        transform.parent.Find("C_InGameMenuUI").gameObject.SetActive(false);
    }

    public void SuspendPlay()
    {
        transform.parent.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(true);
        
    }

    public void ResumePlay()
    {
        transform.parent.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(false);
        
        Cursor.visible = false;
    }
    
    public void OnLevelEndReached()
    {
        // Set before saving, and before the pause-menu check, so completion is recorded even when
        // no screen is shown.
        GameManager.instance.completedTriggered = true;

        if(PlayerProfile.activeProfile != null)
        {
            PlayerProfile.activeProfile.CompleteCurrentLevel(true);
            SaveLoad.SaveActivePlayerProfile();
        } else
        {
            ConsoleManager.Log("No Active Player Profile", false);
        }

        // If the pause menu is open, the level is still saved as complete but no end screen or
        // outro starts.
        if (!pauseMenuBase.gameObject.activeInHierarchy)
        {
            if (OutroVideo && LevelManager.levelData.world == 4 && LevelManager.levelData.level == 8)
            {
                GameObject.Find("C_InGameMenus").SetActive(false);

                // Guards against restarting a video that is already playing.
                if (!OutroVideo.isPlaying)
                {
                    SoundManager.PausePlaylist("MA_Prefab_Play_PlaylistController");
                    SoundManager.StartPlaylistControllerAndPlay("MA_Prefab_Play_PlaylistController", "OUTRO");
                    OutroVideo.Play();
                }

                // `OutroScene` runs when the video ends; separately, all audio pauses 29.012
                // seconds of scaled time after this call.
                OutroVideo.loopPointReached += OutroScene;
                Invoke("OnOutroFinish", 29.012f);
            }
            else
            {
                if (!pauseMenuBase.gameObject.activeInHierarchy)
                {
                    StartCoroutine(ShowCompleteScreen());
                }
            }
        }
    }

    private IEnumerator ShowCompleteScreen()
    {
        navigator.enabled = true;

        GamePlayState.gameplay_state = GamePlayState.GAMEPLAY_STATE.GOAL_REACHED;
        transform.parent.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(true);

        navigator.NavigatorOnLevelEndReached();

        transform.parent.Find("C_InGameMenuUI").gameObject.SetActive(false);

        // Waits one second of scaled time before showing the result.
        yield return new WaitForSeconds(1.0f);

        // "ReplayTut" is consumed here: when set, the level exits at once instead of showing the
        // complete screen.
        if (PlayerPrefs.HasKey("ReplayTut"))
        {
            PlayerPrefs.DeleteKey("ReplayTut");
            completeMenuBase.GetComponentInChildren<C_GameCompleteMenu>().OnExitButtonClicked();
        } else
        {
            completeMenuBase.SetActive(true);
        }

    }

    public void OnLevelFailed()
    {
        // Closes an open pause menu so the failed menu is the only one shown.
        if (pauseMenuBase.gameObject.activeInHierarchy)
        {
            pauseMenuBase.GetComponentInChildren<C_PauseMenu>().OnClickClose();
        }

        GameManager.instance.deathTriggered = true;

        navigator.enabled = true;
        failedMenuBase.gameObject.SetActive(true);
        failedMenuBase.GetComponentInChildren<C_GameOverMenu>().SetDistanceText(distanceTraveled);
        GamePlayState.gameplay_state = GamePlayState.GAMEPLAY_STATE.PLAYER_DIED;
        navigator.NavigatorOnLevelFailed();
        transform.parent.Find("C_InGameMenuUI").gameObject.SetActive(false);

        // In tutorial stages the failed menu is skipped straight to a checkpoint retry.
        if (Helper.IsTutorialStage())
        {
            // this restarts the level at the last checkpoint...
            failedMenuBase.GetComponentInChildren<C_GameOverMenu>().OnRetryCheckpointClicked();
        }
    }

    public void OnClickSettings()
    {
        if(!Helper.IsDemoMode())
        {
            SoundManager.PlaySound("SFX_Menu_Forward");
            navigator.enabled = true;
            transform.parent.Find("C_InGameMenuUI").gameObject.SetActive(false);
            navigator.NavigatorOnClickSettings();
            settingsMenuBase.SetActive(true);
        } else
        {
            SoundManager.PlaySound("SFX_Menu_Back");
        }
    }

    public void OnSettingsCloseMenu()
    {
        navigator.enabled = false;
        // Closing settings unpauses the player and returns control to gameplay.
        transform.parent.Find("C_InGameMenuUI/MenuScript").GetComponent<InGameMenuUI>().PausePlayer(false);
        settingsMenuBase.SetActive(false);
    }

    void OnOutroFinish()
    {
        SoundManager.PauseAllAudio();
    }

    void OutroScene(UnityEngine.Video.VideoPlayer vp)
    {
        // Runs on the video's end: turns the player off, calls `CharacterPool.CheckDestroy`, then
        // loads "Credits".
        OutroVideo.enabled = false;
        CharacterPool.CheckDestroy();
        bl_SceneLoaderUtils.GetLoader.LoadLevel("Credits");
    }
}
