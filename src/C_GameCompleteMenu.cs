/*
 * Runs the level-complete panel. Each time the panel is enabled, it records coin progress and then
 * saves, so the save includes that progress. It also selects the next-level button, shows the
 * level's localised title, shows or hides the perfect-run title, and commits achievements. Its
 * buttons load the next level, retry the current level, or go back to the main menu scene. Retry
 * needs the navigator that Start finds two levels up the hierarchy.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class C_GameCompleteMenu : Menu
{
    public GameObject previousMenuBase;
    public GameObject nextLevelButton;
    public GameObject levelNameTitle;
    [SerializeField] private GameObject perfectedTitle;
    private TextMeshProUGUI tmp;
    int world;
    int level;

    InGameMenuNavigator navigator;

    PlayerProfileData playerData;
    // Start is called before the first frame update
    void Start()
    {

        // The object named "MenuScript" must sit under this panel's grandparent, or GetComponent
        // is called on null here.
        navigator = transform.parent.transform.parent.Find("MenuScript").GetComponent<InGameMenuNavigator>();
    }

    private async void OnEnable()
    {

        CoinManager.instance.RecordProgress();
        SaveLoad.SaveActivePlayerProfile();

        nextLevelButton.GetComponent<Button>().Select();
        // Calling OnSelect directly applies the button's selected look at once, as well as making
        // it the current selection.
        nextLevelButton.GetComponent<Button>().OnSelect(null);
        Cursor.visible = true;

        tmp = levelNameTitle.GetComponent<TextMeshProUGUI>();
        level = RuntimeLevelLoader.instance.levelNumber;
        world = RuntimeLevelLoader.instance.worldNumber;


        if (GameManager.instance.PerfectRun)
        {
            // The unlock is only queued here; the CommitAsync call at the end of OnEnable follows
            // it.
            AchievementManager.Instance.UnlockAchievementAsync(AchievementDefinition.PerfectRun, true);
            perfectedTitle.SetActive(true);
        }
        else
        {
          
            perfectedTitle.SetActive(false);
        }

        

        SetLevelText();

        AchievementManager.Instance.CommitAsync();



    }

    private void SetLevelText()
    {
        if((Helper.IsTutorialStage(world, level)) == true)
        {
            tmp.SetText(LocalisationManager.GetTranslation(163));
            return;
        }
        // Titles take eight translation IDs per world, starting at 114: world 2, level 3 gives 114
        // + 8 + 2 = 124. Tutorial stages use ID 163 instead.
        tmp.SetText(LocalisationManager.GetTranslation(114 + (world-1) * 8 + (level-1)));
    }

    public void OnNextLevel()
    {
        Cursor.visible = false;
        RuntimeLevelLoader.instance.LoadNextLevel();
    }

    public void OnRetryClicked()
    {
        // We're in the pause menu and and in editor levels

        Time.timeScale = 1; // Make sure we are unpaused when we enter the level
        Cursor.visible = false;
        // Turning off the in-game navigator keeps its input from acting while the level restarts.
        navigator.enabled = false;

        if (previousMenuBase)
        {
            previousMenuBase.gameObject.SetActive(true);
        }
        GameManager.instance.RetryLevel();
        LevelDataEventManager.PlayerRetriedLevelFromStart();
        self.SetActive(false);
    }

    public void OnExitButtonClicked()
    {
        // Keep Char_Select from executing, Load X number of levels, then step out completely
        Object.DontDestroyOnLoad(new GameObject() { name = "NOSTARTSCREEN" });

        Cursor.visible = false;
        // GameObject.Find only returns active objects, so the in-game menu root must still be
        // active when exit is clicked.
        GameObject.Find("C_InGameMenus").SetActive(false);
        CharacterPool.CheckDestroy();
        bl_SceneLoaderUtils.GetLoader.LoadLevel("MainMenuScene");
    }
}
