/*
 * Builds and drives a level-select screen. On first wake a coroutine creates one screen per world
 * (eight, or one in demo mode), each with eight level tiles, and stores their buttons in a
 * world-by-level grid. Each frame Update moves the selection between tiles and three menu buttons
 * from player input, eases the selected one larger, and handles back, tutorial and world-change
 * inputs. SwitchWorldScreen wraps the world number, swaps the visible screen and runs a fade that
 * also swaps backgrounds. A playable level is recorded on the active profile before the "Play"
 * scene loads, while exiting fades back to the main menu and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Rewired;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour
{
    public GameObject mainMenu;
    public C_MainMenu c_mainMenu;
    public GameObject levelTile;
    public TextMeshProUGUI worldText;

    public SpriteRenderer fadePlane;
    public Sprite skerFace;

    public GameObject[] worldBackgrounds;

    public Button[] menuButtons;

    public ControllerIconSwapper CIS;

    public int MAX_WORLDS = 8;
    public float fadeTime = 0.5f;

    /// <summary>
    /// Set while returning to the main menu. Update and both world-switch handlers do nothing while
    /// it is true, and OnEnable clears it.
    /// </summary>
    private bool backToMainMenu;
    /// <summary>
    /// True only after InitButtons has built every world, so OnEnable does not try to reselect a
    /// tile before the grid exists.
    /// </summary>
    private bool buttonsInit;
    /// <summary>
    /// Set by SwitchWorldScreen and cleared when the fade coroutine ends, so a second world change
    /// cannot start mid-fade.
    /// </summary>
    private bool screenSwitchRequested;

    /// <summary>
    /// One-shot guard that lets PlayLevel act only once.
    /// </summary>
    private bool goingToLevel;

    /// <summary>
    /// Both are 1-based and every array lookup subtracts 1, so world 1, level 1 is buttons[0, 0].
    /// </summary>
    private int currentWorld = 1;
    private int currentLevel = 1;

    /// <summary>
    /// Translation row of the first world's first tile. Tile rows follow from it in world-major
    /// order.
    /// </summary>
    private int levelTranslationIndex = 114;

    /// <summary>
    /// Filled by InitButtons with eight worlds of eight tiles. In demo mode only screen 0 and grid
    /// row 0 are set.
    /// </summary>
    private Transform[] levelScreens = new Transform[8];
    private Button[,] buttons = new Button[8, 8];

    private Player player;
    private Button currentButton;

    public LevelSummary LevelSummary;

    /// <summary>
    /// InitButtons creates an object named "WORLD_SCREENS", so the tiles are built only when no
    /// such active object is already in the scene.
    /// </summary>
    void Awake()
    {
        if (!GameObject.Find("WORLD_SCREENS"))
        {
            StartCoroutine(InitButtons());
        }
    }

    /// <summary>
    /// Runs each time the screen is shown, including after GoBackToMainMenu has deactivated it. By
    /// then currentWorld is 1, so the reset below selects the first tile of world 1.
    /// </summary>
    void OnEnable()
    {
        if (!CIS)
        {
            // When no swapper was assigned, it is looked up by its exact object name, trailing
            // space included.
            CIS = GameObject.Find("Control Panel ").GetComponent<ControllerIconSwapper>();
        }

        if (CIS)
        {
            CIS.EnableDisableTutorialButtons(true);
            CIS.EnableDisableBackButtons(true);
        }


        CheckWorldNameText();

        if (buttonsInit)
        {
            // reset world - DON'T PLAY SOUND  (fixes bug)
            SetCurrentButton(buttons[currentWorld - 1, 0], false);

            // but make sure the proper tooltips are shown
            currentButton.GetComponent<LevelSelectButton>().CheckTranslation();
        }

        backToMainMenu = false;

        // start lab music
        SoundManager.SetPlaylistClip("LAB_0");

        // ReplayTutorialStage sets this flag just before loading the tutorial. Clearing it
        // whenever this screen is shown limits it to that one load.
        if (PlayerPrefs.HasKey("ReplayTut"))
        {
            PlayerPrefs.DeleteKey("ReplayTut");
        }
    }

    /// <summary>
    /// The Rewired player is fetched only when input is ready, and every input read in Update goes
    /// through it.
    /// </summary>
    void Start()
    {
        if (ReInput.isReady)
        {
            player = ReInput.players.GetPlayer(0);
        }
    }

    /// <summary>
    /// Coroutine that builds one world screen per frame, yielding after each, and sets buttonsInit
    /// once all are built.
    /// </summary>
    IEnumerator InitButtons()
    {
        // get level summary refrances from the scene
        InitLevelSummary();

        worldText.text = (!Helper.IsDemoMode()) ? LocalisationManager.GetTranslation(13) :
                                                  "DEMO";

        Transform worldsParent = new GameObject("WORLD_SCREENS", typeof(RectTransform)).transform;
        worldsParent.SetParent(transform);
        worldsParent.localScale = Vector3.one;
        worldsParent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        worldsParent.localPosition = new Vector2(10, 0);

        // In demo mode only world 1 exists, so menuButtons[1] and [2] are hidden. These are the
        // buttons the world-left and world-right inputs select.
        if (Helper.IsDemoMode())
        {
            menuButtons[1].gameObject.SetActive(false);
            menuButtons[2].gameObject.SetActive(false);
        }

        int worldsCount = (!Helper.IsDemoMode()) ? 8 : 1;

        for (int world = 0; world < worldsCount; world++)
        {
            levelScreens[world] = new GameObject(string.Format("WORLD_{0}_SCREEN", world+1), typeof(RectTransform)).transform;
            levelScreens[world].localPosition = Vector3.zero;
            levelScreens[world].SetParent(worldsParent);
            levelScreens[world].localScale = Vector3.one;
            levelScreens[world].GetComponent<RectTransform>().anchoredPosition = new Vector2(-25f, -50f);

            for (int level = 0; level < 8; level++)
            {
                // Tiles sit 142 apart: level 0 at x = -495 and level 7 at 7 * 142 - 495 = 499.
                float xPos = (level * 142) - 495; // left-to-right starting position - (3 buttons will be cut off)
                float yPos = 0; // top-down starting position
                GameObject tile = Object.Instantiate(levelTile, levelScreens[world]);
                string name = string.Format("BUTTON {0} - {1}", world + 1, level + 1);
                tile.name = name;
                tile.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, yPos);

                int extraTranslationRows = 0;
                if (world == 4)
                {
                    extraTranslationRows = 57; // if 5th world.. add extra rows for German text which exceeds it.
                }
                // World 0, level 0 gives 114. World 3, level 7 gives 114 + 24 + 7 = 145. World 4,
                // level 0 gives 114 + 57 + 32 = 203.
                int index = (levelTranslationIndex + extraTranslationRows) + (world * 8) + level;
                tile.GetComponent<LevelSelectButton>().TranslationIndex = index;

                // Demo tiles show plain level numbers instead of a translated name.
                tile.GetComponent<LevelSelectButton>().buttonText.text = (Helper.IsDemoMode()) ? (level + 1).ToString() :
                                                                                                 LocalisationManager.GetTranslation(index);

                InitButton(tile.GetComponent<LevelSelectButton>(), world, level);
            }

            // hide non-first screens
            if (world > 0)
            {
                levelScreens[world].gameObject.SetActive(false);
            }
            else
            {
                // set the proper default selected button
                SetCurrentButton(buttons[0, 0], false);
            }

            // Yielding here spreads the build over one frame per world.
            yield return null;
        }

        buttonsInit = true;
    }

    /// <summary>
    /// Fills the summary panel for currentWorld, which is 1 when called from InitButtons. It shows
    /// the completed-level count, the purple coins the profile has collected there, and the world's
    /// total purple coins read into numPurple by reference. In demo mode the panel is hidden
    /// instead.
    /// </summary>
    private void InitLevelSummary()
    {
        int numPurple = 0;
        SaveLoadManager.QueryLevelData("Coin_Purple", ref numPurple, currentWorld);

        if (Helper.IsDemoMode())
        {
            LevelSummary.gameObject.SetActive(false);
            return;
        }

        // set data
        LevelSummary.SetData(GetLevelsCompleteString(currentWorld),
                             PlayerProfile.activeProfile.GetPurpleCoinsCollectedFromWorld(currentWorld),
                             numPurple);
    }

    /// <summary>
    /// Stores the tile's Button in the grid, wires its click and sets its look from the active
    /// profile. Level 8 gets the boss face. Completed levels are marked, and also marked deathless
    /// when that holds. Uncompleted levels are unlocked only if the profile says so; otherwise the
    /// tile keeps its prefab state.
    /// </summary>
    void InitButton(LevelSelectButton levelButton, int world, int level)
    {
        Button button = levelButton.GetComponent<Button>();

        // world and level are this method's own parameters, so each listener keeps its own tile's
        // values, converted to 1-based here.
        button.onClick.AddListener(() => OnPressLevelButton(world + 1, level + 1));


        // set proper button for current item
        buttons[world, level] = button;

        //set boss level
        if (level + 1 == 8)
        {
            levelButton.SetBoss(skerFace);
        }

        // is the level completed?
        if (PlayerProfile.activeProfile.HasCompletedLevel(world + 1, level + 1))
        {
            levelButton.MarkComplete();

            if (PlayerProfile.activeProfile.HasCompletedLevelDeathless(world + 1, level + 1))
            {
                Debug.Log(string.Format("Going to mark world {0} , level {1} complete without dying", world, level));
                levelButton.MarkDeathless();
            }
        }
        else
        {
            if (PlayerProfile.activeProfile.HasUnlockedLevel(world + 1, level + 1))
            {
                levelButton.Unlock();
            }

        }

        // set numbering
        levelButton.SetWorldLevel(world + 1, level + 1, this);
    }

    /// <summary>
    /// Navigation runs before the misc inputs, so one frame can move the selection and also act on
    /// a back, tutorial or world input.
    /// </summary>
    private void Update()
    {
        if (backToMainMenu)
        {
            return;
        }

        UpdateButtonNavigationInput();
        UpdateVisualEffects();
        UpdateMiscInput();
    }

    /// <summary>
    /// Acts on at most one of these inputs per frame; the first one found pressed, in the order
    /// below, wins.
    /// </summary>
    private void UpdateMiscInput()
    {
        // return to main menu
        if (player.GetButtonDown("MenuBack"))
        {
            OnPressExitButton();
            return;
        }

        // replay tutorial
        if (player.GetButtonDown("Tutorial"))
        {
            ReplayTutorialStage();
            return;
        }

        // go forward one world if right arrow pressed
        if (player.GetButtonDown("WorldRight"))
        {
            // Changing world by input also moves the highlight onto the matching arrow:
            // menuButtons[2] for right, menuButtons[1] for left.
            SetCurrentButton(menuButtons[2], true);
            OnPressRightWorldButton();
            return;
        }

        // go back one world if left arrow pressed
        if (player.GetButtonDown("WorldLeft"))
        {
            SetCurrentButton(menuButtons[1], true);
            OnPressLeftWorldButton();
            return;
        }
    }

    /// <summary>
    /// Eases each menu button toward 0.4 if selected or 0.334 if not, and each tile of the current
    /// world toward 0.34 or 0.334. A Lerp factor of 5 * deltaTime closes about 8% of the gap per
    /// frame at 60 fps; tiles use 10, about 17%. Pops set elsewhere (0.35, 1) shrink back through
    /// this.
    /// </summary>
    private void UpdateVisualEffects()
    {
        // update any buttons that are in menu
        for (int i = 0; i < 3; i++)
        {
            Vector3 localScale = new Vector3(0.334f, 0.334f, 1);

            // hilight current button
            if (currentButton == menuButtons[i])
            {
                localScale = new Vector3(0.4f, 0.4f, 1.0f);
            }

            Vector3 currentScale = menuButtons[i].transform.localScale;
            currentScale = Vector3.Lerp(currentScale, localScale, 5f * Time.deltaTime);
            menuButtons[i].transform.localScale = currentScale;
        }

        // update all level buttons
        for (int level = 0; level < 8; level++)
        {
            Vector3 localScale = new Vector3(0.334f, 0.334f, 1);

            // hilight current button
            if (currentButton == buttons[currentWorld - 1, level])
            {
                localScale = new Vector3(0.34f, 0.34f, 1.0f);
            }

            Vector3 currentScale = buttons[currentWorld - 1, level].transform.localScale;
            currentScale = Vector3.Lerp(currentScale, localScale, 10f * Time.deltaTime);
            buttons[currentWorld - 1, level].transform.localScale = currentScale;
        }
    }

    /// <summary>
    /// Dispatches on the selected button's GameObject name; any name not listed is treated as a
    /// level tile.
    /// </summary>
    private void UpdateButtonNavigationInput()
    {
        if (currentButton == null)
        {
            return;
        }

        switch (currentButton.name)
        {
            case "ExitButton":
                UpdateExitButtonNavigation();
                break;
            case "WorldLeftButton":
                UpdateWorldLeftButtonNavigation();
                break;
            case "WorldRightButton":
                UpdateWorldRightButtonNavigation();
                break;
            default:
                UpdateLevelButtonNavigation();
                break;
        }
    }

    /// <summary>
    /// From this arrow, left jumps to the current world's last tile and right wraps round to
    /// menuButtons[1].
    /// </summary>
    private void UpdateWorldRightButtonNavigation()
    {
        // go to world buttons (left)
        if (player.GetButtonDown("Menu_Left"))
        {
            currentLevel = 8;
            SetCurrentButton(buttons[currentWorld - 1, currentLevel - 1], true);
            return;
        }

        // go to exit level button
        if (player.GetButtonDown("Menu_Right"))
        {
            SetCurrentButton(menuButtons[1], true);
            return;
        }

        // change world << if pressing this button
        if (player.GetButtonDown("MenuSelect"))
        {
            OnPressRightWorldButton();
        }
    }

    /// <summary>
    /// From this arrow, right goes to the first tile, left wraps to menuButtons[2] and up goes to
    /// menuButtons[0].
    /// </summary>
    private void UpdateWorldLeftButtonNavigation()
    {
        // go to world buttons (right)
        if (player.GetButtonDown("Menu_Right"))
        {
            currentLevel = 1;
            SetCurrentButton(buttons[currentWorld - 1, currentLevel - 1], true);
            return;
        }

        // go to exit level button
        if (player.GetButtonDown("Menu_Left"))
        {
            SetCurrentButton(menuButtons[2], true);
            return;
        }

        // go to exit level button
        if (player.GetButtonDown("Menu_Up"))
        {
            SetCurrentButton(menuButtons[0], true);
            return;
        }

        // change world << if pressing this button
        if (player.GetButtonDown("MenuSelect"))
        {
            OnPressLeftWorldButton();
        }
    }

    private void UpdateExitButtonNavigation()
    {
        // go to button
        if (player.GetButtonDown("Menu_Down"))
        {
            SetCurrentButton(menuButtons[1], true);
            return;
        }

        // go to level buttons - currently just selects the first one
        if (player.GetButtonDown("Menu_Right"))
        {
            currentLevel = 1;
            SetCurrentButton(buttons[currentWorld - 1, currentLevel - 1], true);
            return;
        }
    }

    /// <summary>
    /// Outside demo mode, right from tile 8 makes currentLevel 9 and selects menuButtons[2], and
    /// left from tile 1 makes it 0 and selects menuButtons[1]. In demo mode the ends wrap instead:
    /// 8 to 1 going right, 1 to 8 going left. currentLevel is left at 9 or 0 on a menu button, and
    /// each navigation path from a menu button back to the tiles assigns it first.
    /// </summary>
    private void UpdateLevelButtonNavigation()
    {
        // change level #
        if (player.GetButtonDown("Menu_Right"))   // change level #
        {
            // not in demo
            currentLevel++;
            if (!Helper.IsDemoMode() && currentLevel > 4)
            {
                // go to exit button if moving left from 1
                if (currentLevel < 1)
                {
                    SetCurrentButton(menuButtons[2], true);
                    return;
                }

                // skip middle buttons since they can't be reached
                if (currentLevel >= 6 && currentLevel <= 8)
                {
                    SetCurrentButton(buttons[currentWorld - 1, currentLevel - 1], true);
                    return;
                }

                // skip
                if (currentLevel > 8)
                {
                    SetCurrentButton(menuButtons[2], true);
                    return;
                }

                // update button
                SetCurrentButton(buttons[currentWorld - 1, currentLevel - 1], true);
                return;
            }

            if (currentLevel > 8)
            {
                currentLevel = 1;
            }

            SetCurrentButton(buttons[currentWorld - 1, currentLevel - 1], true);

            return;
        }
        else if (player.GetButtonDown("Menu_Left"))   // change level #
        {
            currentLevel--;

            // not in demo
            if (!Helper.IsDemoMode() && currentLevel < 5)
            {
                if (currentLevel > 7)
                {
                    SetCurrentButton(menuButtons[1], true);
                    return;
                }

                // go to exit button if moving left from 1
                if (currentLevel < 1)
                {
                    SetCurrentButton(menuButtons[1], true);
                    return;
                }
                SetCurrentButton(buttons[currentWorld - 1, currentLevel - 1], true);
                return;
            }

            // just cycle back to a level in demo
            if (currentLevel < 1)
            {
                currentLevel = 8;
            }

            SetCurrentButton(buttons[currentWorld - 1, currentLevel - 1], true);
        }
    }

    /// <summary>
    /// Null is ignored. Select() moves the EventSystem selection, and OnSelect(null) also calls the
    /// button's select handler directly with no event data. OnEnable and InitButtons pass playSfx
    /// false to select without the cycle sound.
    /// </summary>
    private void SetCurrentButton(Button newButton, bool playSfx = true)
    {
        if (newButton == null)
        {
            return;
        }

        currentButton = newButton;
        currentButton.Select();
        currentButton.OnSelect(null);

        if (playSfx)
        {
            SoundManager.PlaySound("SFX_Menu_Cycle");
        }
    }

    /// <summary>
    /// The old screen is hidden and the new one shown at once, while the fade coroutine swaps
    /// backgrounds at its opaque midpoint. prevWorld is captured before currentWorld changes so the
    /// coroutine can hide the old background.
    /// </summary>
    void SwitchWorldScreen(int newScreen, bool switchMusic = true)
    {
        // disable raycasting
        screenSwitchRequested = true;

        // disable previous world
        levelScreens[currentWorld - 1].gameObject.SetActive(false);
        int prevWorld = currentWorld;

        // change world
        currentWorld = newScreen;
        // Wraps past either end of the built worlds, so left from world 1 goes to MAX_WORLDS (1 in
        // demo, which builds world 1 alone) and right from there goes to 1. MAX_WORLDS above 8
        // would index past the arrays.
        int lastWorld = (!Helper.IsDemoMode()) ? MAX_WORLDS : 1;
        currentWorld = (currentWorld < 1) ? lastWorld :
                       (currentWorld > lastWorld) ? 1 :
                        currentWorld;

        StartCoroutine(FadeToCurrentWorldScreen(prevWorld));

        // show new world
        levelScreens[currentWorld - 1].gameObject.SetActive(true);

        // change background music
        if (switchMusic) SoundManager.SetPlaylistClip(string.Concat((LEVEL_WORLD)currentWorld, "_0"));

        CheckWorldNameText();

        // init buttons - scale bosses back
        for (int i = 0; i < 8; i++)
        {
            // Tiles start at 0.35, just above the 0.334 rest scale, and UpdateVisualEffects eases
            // them back down.
            buttons[currentWorld - 1, i].transform.localScale = new Vector3(0.35f, 0.35f, 1);
        }
        
        // update summary score for levels/coins collected in active world
        int purple = 0;
        // Same summary refresh as InitLevelSummary, for the new world. It is skipped in demo mode,
        // where the panel is hidden.
        SaveLoadManager.QueryLevelData("Coin_Purple", ref purple, currentWorld);

        if (!Helper.IsDemoMode()) this.LevelSummary.SetData(GetLevelsCompleteString(currentWorld),
                                 PlayerProfile.activeProfile.GetPurpleCoinsCollectedFromWorld(currentWorld),
                                 purple);
    }

    /// <summary>
    /// A null worldText is skipped. Any currentWorld whose LEVEL_WORLD value has no case below
    /// leaves the label empty.
    /// </summary>
    private void CheckWorldNameText()
    {
        if (worldText == null)
        {
            return;
        }

        // set text
        string worldName = "";
        switch ((LEVEL_WORLD)currentWorld)
        {
            case LEVEL_WORLD.LAB: worldName = LocalisationManager.GetTranslation(13); break;
            case LEVEL_WORLD.JUNGLE: worldName = LocalisationManager.GetTranslation(14); break;
            case LEVEL_WORLD.FIRE: worldName = LocalisationManager.GetTranslation(15); break;
            case LEVEL_WORLD.SPACE: worldName = LocalisationManager.GetTranslation(16); break;
            case LEVEL_WORLD.DARK: worldName = LocalisationManager.GetTranslation(211); break;
        }
        worldText.text = worldName;
    }

   /// <summary>
   /// Plays world 1, level 0. The ReplayTut flag is stored before PlayLevel starts the scene load.
   /// </summary>
   void ReplayTutorialStage()
    {
        PlayerPrefs.SetInt("ReplayTut", 1);
        PlayLevel(1, 0);
    }

    /// <summary>
    /// Returns an int count of the profile's completed entries for worldNum. For world 3, an entry
    /// starting with '3' and ending in "_2" counts, but one ending in "_0" does not.
    /// char.GetNumericValue gives -1 for a non-digit, so such entries match no world.
    /// </summary>
    private int GetLevelsCompleteString(int worldNum)
    {             

        PlayerProfile profile = PlayerProfile.activeProfile;

        int complete = 0;
        int levelsPerWorld = profile.LevelsPerWorld;

        foreach (var levelCompleted in profile.LevelsCompleted)
        {
            // Only the first character of each completed entry is read as the world number, so
            // this count works for worlds 1-9 only. The tutorial's entry (level 0) is not counted.
            double levelWorld = char.GetNumericValue(levelCompleted[0]);
            if (levelWorld == worldNum && !levelCompleted.EndsWith("_0"))
            {
                complete++;
            }
        }
        return complete;
    }


    /// <summary>
    /// Acts once: goingToLevel blocks repeat calls and enabled = false stops Update reading more
    /// input. It records world and level on the active profile when one exists. It then loads
    /// "Play" through the loading-screen loader if there is one, or directly otherwise.
    /// </summary>
    void PlayLevel(int world, int level)
    {
        if (goingToLevel)
        {
            return;
        }

        enabled = false;
        goingToLevel = true;

        Cursor.visible = false;

        SoundManager.PlaySound("SFX_Menu_Confirm");
        SoundManager.StopPlaylist("MA_Prefab_MainMenu_PlaylistController");

        if (PlayerProfile.activeProfile != null)
        {
            PlayerProfile.activeProfile.SetCurrentLevel(world, level);
            PlayerProfile.activeProfile.GameStarted = 1;
        }

        // use the loading screen's scene loader if one is present
        if(bl_SceneLoaderUtils.GetLoader != null)
        {
            bl_SceneLoaderUtils.GetLoader.LoadLevel("Play");
        }
        else
        {
            // otherwise use UnityEngine.SceneManagement to load the scene in directly
            ConsoleManager.LogWarning("Check loading screen prefab is active!");
            SceneManager.LoadScene("Play");
        }
    }

    IEnumerator DoSelectProcess()
    {
        // have to wait to call OnSelect for default index.
        yield return null;
        currentButton.Select();
    }

    /// <summary>
    /// backToMainMenu is set first so Update and the world buttons stop at once. The grid goes back
    /// to world 1 without a music change, with its first tile selected, so the next OnEnable starts
    /// there. After fadeTime it re-enables the main menu and deactivates this object.
    /// </summary>
    IEnumerator GoBackToMainMenu()
    {
        backToMainMenu = true;

        if (currentWorld != 1)
        {
            SwitchWorldScreen(1, false);
        }


        // removing current control due to world changes
        EventSystem.current.SetSelectedGameObject(null);

        // select play
        currentButton = buttons[0, 0];
        // The EventSystem selection is cleared first; buttons[0, 0] is then set as currentButton
        // and selected directly.
        currentButton.Select();
        currentButton.OnSelect(null);

        currentLevel = 1;
        currentWorld = 1;

        yield return new WaitForSeconds(fadeTime);

        mainMenu.SetActive(true);
        c_mainMenu.enabled = true;
        c_mainMenu.navigator.enabled = true;
        c_mainMenu.pug.SetActive(true);

        SoundManager.PlayBGMusic("MenuPlaylist");

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each half lasts fadeTime / 2. With fadeTime 0.5 at 60 fps, t grows about 0.067 a frame, so
    /// each half takes about 15 frames. Lerping from the current colour with a rising t eases
    /// toward the target. Color.Lerp clamps t, so the last step lands exactly on opaque or clear
    /// black. The backgrounds are swapped between the halves, while the plane is opaque.
    /// </summary>
    private IEnumerator FadeToCurrentWorldScreen(int prevWorld)
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / (fadeTime / 2f);
            fadePlane.color = Color.Lerp(fadePlane.color, new Color(0, 0, 0, 1), t);
            yield return null;
        }

        // switch levelScreen bg..
        worldBackgrounds[prevWorld - 1].gameObject.SetActive(false);
        worldBackgrounds[currentWorld - 1].gameObject.SetActive(true);

        t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / (fadeTime / 2f);
            fadePlane.color = Color.Lerp(fadePlane.color, new Color(0, 0, 0, 0), t);
            yield return null;
        }

        // Only from here can another world switch begin.
        screenSwitchRequested = false;
    }

    /// <summary>
    /// Calls in a frame where the left mouse button was released return at once. The keyboard and
    /// controller paths in Update still reach the switch.
    /// </summary>
    public void OnPressLeftWorldButton()
    {
        if (Input.GetMouseButtonUp(0))
        {
            return;
        }

        if (screenSwitchRequested)
        {
            return;
        }

        if (backToMainMenu)
        {
            return;
        }

        SwitchWorldScreen(currentWorld - 1, true);

        SoundManager.PlaySound("SFX_Menu_Forward");
    }

    public void OnPressRightWorldButton()
    {
        if (Input.GetMouseButtonUp(0))
        {
            return;
        }

        if (screenSwitchRequested)
        {
            return;
        }

        if (backToMainMenu)
        {
            return;
        }

        SwitchWorldScreen(currentWorld + 1, true);

        SoundManager.PlaySound("SFX_Menu_Forward");
    }

    public void OnPressExitButton()
    {
        if (backToMainMenu)
        {
            return;
        }

        SoundManager.PlaySound("SFX_Menu_Back");

        StartCoroutine(GoBackToMainMenu());
    }

    /// <summary>
    /// Checks run in order. Missing level data plays the negative sound and pops the tile to scale
    /// 1. Demo mode maps the tile through Helper.GetDemoLevel and plays it without the profile
    /// check. Otherwise a level the profile cannot play plays the negative sound and pops the tile
    /// to 0.35. Popped tiles ease back through UpdateVisualEffects.
    /// </summary>
    public void OnPressLevelButton(int world, int level)
    {
        if (Input.GetMouseButtonUp(0))
        {
            return;
        }

        //level data does not exist for the level button someone pressed.. dont allow it to be pressed
        if (SaveLoadManager.GetLevelState(world, level) == LEVEL_FILE_STATE.EMPTY)
        {
            ConsoleManager.LogWarning(string.Format("No level data exists for {0}-{1}", world, level));
            SoundManager.PlaySound("SFX_Menu_Negative");
            buttons[world - 1, level - 1].transform.localScale = Vector3.one;
            return;
        }

        if (Helper.IsDemoMode())
        {
            Helper.GetDemoLevel(ref world, ref level, level);
            PlayLevel(world, level);
            return;
        }

        if (!PlayerProfile.activeProfile.CanPlayLevel(world, level))
        {
            SoundManager.PlaySound("SFX_Menu_Negative");
            buttons[world - 1, level - 1].transform.localScale = new Vector3(0.35f, 0.35f, 1);
            return;
        }

        PlayLevel(world, level);
    }

    /// <summary>
    /// Keeps currentLevel on the hovered tile so arrow navigation carries on from it.
    /// </summary>
    public void OnPointerEnterLevelButton(int levelNumber)
    {
        currentLevel = levelNumber;
        SetCurrentButton(buttons[currentWorld - 1, currentLevel - 1], true);
    }
}
