/*
 * Runs the failure panel. When enabled, it turns on a background blur, shows the cursor, selects
 * the retry button, sets the localised level title and shows the progress bar. Its three buttons
 * retry from the start, retry from a checkpoint, or save and leave for the main menu. Each button
 * first turns off the blur and the navigator. Disabling the panel removes the blur and moves
 * selection back to a fail-screen button on the navigator.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class C_GameOverMenu : Menu
{
    public GameObject previousMenuBase;
    public GameObject retryButton;
    public GameObject levelNameTitle;

    [SerializeField] private GameObject progressBar;
    private TextMeshProUGUI tmp;
    int world;
    int level;

    InGameMenuNavigator navigator;
    public TextMeshProUGUI DistanceText;

    public MobileBlur mobileBlur;

    private void OnEnable()
    {
        mobileBlur.enabled = true;

        Cursor.visible = true;
        retryButton.GetComponent<Button>().Select();
        retryButton.GetComponent<Button>().OnSelect(null);
        tmp = levelNameTitle.GetComponent<TextMeshProUGUI>();
        level = RuntimeLevelLoader.instance.levelNumber;
        world = RuntimeLevelLoader.instance.worldNumber;
        SetLevelText();
        progressBar.SetActive(true);

        // The lookup is done lazily here because OnEnable can run before any Start; after the
        // first time, the cached navigator is reused.
        if(navigator == null)
        {
            navigator = transform.parent.transform.parent.Find("MenuScript").GetComponent<InGameMenuNavigator>();
        }

        
    }

    private void SetLevelText()
    {
        if ((Helper.IsTutorialStage(world, level)) == true)
        {
            tmp.SetText(LocalisationManager.GetTranslation(163));
            return;
        }
        // Same title rule as the level-complete panel: ID 114 plus eight per world plus the level
        // offset, or 163 for tutorial stages.
        tmp.SetText(LocalisationManager.GetTranslation(114 + (world - 1) * 8 + (level - 1)));
    }

    private void OnDisable()
    {

        // Unity's null check also treats a destroyed blur component as null, so disabling during
        // teardown skips it.
        if (mobileBlur != null)
        {
            mobileBlur.enabled = false;
        }
        

        // The navigator is looked up again here rather than taken from the cached field, and
        // element 1 of its failScreenButtons becomes the selection.
        transform.parent.transform.parent.Find("MenuScript").GetComponent<InGameMenuNavigator>().failScreenButtons[1].Select();
    }

    public void OnRetryClicked()
    {
        // We're in the pause menu and and in editor levels

        Time.timeScale = 1; // Make sure we are unpaused when we enter the level
       
        mobileBlur.enabled = false;
        Cursor.visible = false;
        navigator.enabled = false;

        if (previousMenuBase)
        {
            previousMenuBase.gameObject.SetActive(true);
        }
        GameManager.instance.GetComponent<GameManager>().RetryLevel();
        LevelDataEventManager.PlayerRetriedLevelFromStart();
        self.SetActive(false);
    }

    public void OnRetryCheckpointClicked()
    {
        // We're in the pause menu and and in editor levels

        Time.timeScale = 1; // Make sure we are unpaused when we enter the level

    
        mobileBlur.enabled = false;
        Cursor.visible = false;
        navigator.enabled = false;

        if (previousMenuBase)
        {
            previousMenuBase.gameObject.SetActive(true);
    
        }

        // With no checkpoint the retry passes true, otherwise false; both paths then report a
        // checkpoint retry event.
        if (!GameManager.instance.HasCheckpoint)
        {
            GameManager.instance.GetComponent<GameManager>().RetryLevel(true);
        }

        else
        {
            GameManager.instance.GetComponent<GameManager>().RetryLevel(false);
        }

        LevelDataEventManager.PlayerRetriedLevelFromCheckpoint();
        self.SetActive(false);
    }

    public void OnExitButtonClicked()
    {
        // Restores normal time before the scene changes, since the failure state may have left the
        // game paused.
        Time.timeScale = 1; // Make sure we are unpaused when we enter the level

        mobileBlur.enabled = false;
        // Keep Char_Select from executing, Load X number of levels, then step out completely
        Object.DontDestroyOnLoad(new GameObject() { name = "NOSTARTSCREEN" });

        Cursor.visible = false;
        GameObject.Find("C_InGameMenus").SetActive(false);

        // Saves the profile before leaving, so progress is written before the level is unloaded.
        SaveLoad.SaveActivePlayerProfile();

        CharacterPool.CheckDestroy();

        bl_SceneLoaderUtils.GetLoader.LoadLevel("MainMenuScene");
    }

    public void SetDistanceText(float dist)
    {
        if(DistanceText)
        { 
            // F2 keeps two decimals, so 3.5 is shown as "Distance traveled: 3.50m"; nothing is
            // written when no text object is assigned.
            DistanceText.text = "Distance traveled: " + dist.ToString("F2") + "m";
        }
    }
}
