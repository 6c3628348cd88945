/*
 * Builds and drives a two-tab profile screen that shows progress per world and lifetime statistics
 * for the active player profile. Each time the object is enabled, Init reloads the hat data,
 * collapses duplicate owned hats, lays out the achievement rows, swaps locked world graphics for
 * unlocked ones and fills every stat row; Start runs Init again after the first OnEnable. Update
 * reads Rewired input to move menuTabSelector between 0 and 1, and when the value has changed
 * since the previous frame, DisplayCurrentTab switches the matching panels and labels.
 * GetPurpleCoinData fills the coin arrays that the percentage methods read, so PopulateStatRows
 * calls it before them. Leaving goes through a short coroutine that reactivates the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

/// <summary>
/// Every inspector reference must be assigned, because Awake, OnEnable and Init use them without
/// null checks.
/// </summary>
public class C_ProfileMenu : Menu
{
    public GameObject previousMenuBase;

    /// <summary>
    /// Only one of these three panels is shown at a time, through DisplayCurrentTab or
    /// OnAchievementsButton.
    /// </summary>
    public Transform progressRowsBase;
    public Transform statsRowsBase;
    public Transform AchievementsRowsBase;

    public StatRow defaultStatRow;
    public StatRow totalProgress;
    public StatRow worldsComplete;
    public StatRow totalUnlocks;
    /// <summary>
    /// GetPurpleCoinData fills each world row with its title, completed levels, purple coins, hats,
    /// combined percent and perfected count.
    /// </summary>
    public WorldStatRow w1Stats;
    public WorldStatRow w2Stats;
    public WorldStatRow w3Stats;
    public WorldStatRow w4Stats;
    public StatRow totalDistance;
    public StatRow totalJumps;
    public StatRow totalSwitches;
    public StatRow totalDeaths;
    public StatRow totalCoinsCollected;
    public StatRow totalCoinsSpent;
    public StatRow totalPurpleCoinsCollected;
    public StatRow totalPurpleCoinsSpent;
    [SerializeField] private StatRow totalLevelsCompletedWithoutDying;

    /// <summary>
    /// Fetched in Init. Most stat getters index its dictionaries directly, so a missing key throws
    /// KeyNotFoundException; only TotalDistance and TotalWorldsComplete are checked first.
    /// </summary>
    private PlayerProfileData playerData;

    // Tab buttons
    public Button progressButton;
    public Button statButton;
    public Button AchievementsButton;
    public GameObject AchievementsDummyButton;
    /// <summary>
    /// Each tab has a Text and a TextSelected child; exactly one of each pair is active, which
    /// marks the current tab.
    /// </summary>
    private GameObject statsTextObject;
    private GameObject statsTextObjectSelected;
    private GameObject progressTextObject;
    private GameObject progressTextObjectSelected;
    
    public GameObject worldOneLocked;
    public GameObject worldOneUnlocked;
    public GameObject worldTwoLocked;
    public GameObject worldTwoUnlocked;
    public GameObject worldThreeLocked;
    public GameObject worldThreeUnlocked;
    public GameObject worldFourLocked;
    public GameObject worldFourUnlocked;
    /// <summary>
    /// Maps each world's locked graphic to its unlocked one. It is filled only once, because
    /// OnEnable checks Count; the four locked objects must be distinct, or Add throws.
    /// </summary>
    private Dictionary<GameObject, GameObject> worldUnlockObjects;

    /// <summary>
    /// Player 0 of Rewired. It stays null while ReInput is not ready, and then Update returns early
    /// and no input is handled.
    /// </summary>
    private Rewired.Player player;

    public GameObject mainMenu;

    public C_MainMenu c_mainMenu;

    [SerializeField] 
    private GameObject profile;

    /// <summary>
    /// Set by the exit coroutine, so repeated back presses during its 0.1 s wait start only one
    /// return. Init clears it.
    /// </summary>
    private bool backToMainMenu;

    private MainMenuNavigator navigator;

    /// <summary>
    /// 0 is the progress tab and 1 is the stats tab; Update clamps it to this range.
    /// </summary>
    private int menuTabSelector;

    /// <summary>
    /// Index of the highlighted achievement row, where -1 means none. It also offsets every row's y
    /// position in UpdateAchievementLayout.
    /// </summary>
    private int UpDownSelector;

    /// <summary>
    /// The previous frame's tab, compared in Update to notice a change.
    /// </summary>
    private int prevTab;

    [SerializeField]private List<Achievement> AchievementsRowList;
    [SerializeField] private GameObject UpArrow;
    [SerializeField] private GameObject DownArrow;
    [SerializeField] Achievement AchievementExlpained;

    /// <summary>
    /// Hat file names passed to HatLoader. Their order sets the HS indices: 0 holds generic hats
    /// and 1 to 4 hold worlds one to four.
    /// </summary>
    private List<string> hats;



    /// <summary>
    /// One hat-data list per entry of hats, in the same order.
    /// </summary>
    private List<List<HatData>> HS;

    /// <summary>
    /// Running sums that GetLevelsCompleteString, GetWorldHatsString and GetWorldName change as
    /// side effects. GetTotalProgress overwrites PercentageGameProgress with a fraction from 0 to
    /// 1.
    /// </summary>
    private float PercentageDone;
    private float PercentageTotal;
    private float PercentageGameProgress;

    private int intworldsComplete;

    /// <summary>
    /// Sum of every hat file's entry count; the denominator for unlocks and total progress.
    /// </summary>
    private int TotalHats;

    private int hatcounter;
    private List<string> newHats;

    private bool init;

    public C_ProfileMenu()
    {
        worldUnlockObjects = new Dictionary<GameObject, GameObject>();
        UpDownSelector = -1;
        AchievementsRowList = new List<Achievement>();
        this.hats = new List<string>
        {
            "generic",
            "world_1",
            "world_2",
            "world_3",
            "world_4"
        };
    }

    /// <summary>
    /// Awake runs before OnEnable, so these labels are cached before Init uses them. Each tab
    /// button needs children named exactly "Text" and "TextSelected", or Find returns null and
    /// .gameObject throws.
    /// </summary>
    private void Awake()
    {
        progressTextObject = progressButton.transform.Find("Text").gameObject;
        progressTextObjectSelected = progressButton.transform.Find("TextSelected").gameObject;
        statsTextObject = statButton.transform.Find("Text").gameObject;
        statsTextObjectSelected = statButton.transform.Find("TextSelected").gameObject;
    }

    void Start()
    {
        Init();
    }

    private void OnEnable()
    {
        if (worldUnlockObjects.Count == 0)
        {
            worldUnlockObjects.Add(worldOneLocked, worldOneUnlocked);
            worldUnlockObjects.Add(worldTwoLocked, worldTwoUnlocked);
            worldUnlockObjects.Add(worldThreeLocked, worldThreeUnlocked);
            worldUnlockObjects.Add(worldFourLocked, worldFourUnlocked);          
        }

        menuTabSelector = 0;
        Init();

    }

    private void OnDisable()
    {
        init = false;
    }

    void Init()
    {
        // GameObject.Find only finds active objects. If it finds nothing, navigator keeps its old
        // value, and the exit coroutine skips NavigatorOnReturnClicked while it is null.
        var menuScript = GameObject.Find("C_MenuScript");
        if (menuScript)
        {
            navigator = menuScript.GetComponent<C_MainMenu>().navigator;
        }

        // PlayerProfile.activeProfile must exist here; nothing below checks it.
        playerData = PlayerProfile.activeProfile.GetPlayerProfileData();

        HS = new List<List<HatData>>();
        foreach (string hatFile in hats)
        {
            HS.Add(HatLoader.LoadHatData(hatFile));
        }

        // Reset before summing so repeated Init calls don't add up. For example, files with 3, 8,
        // 8, 8 and 8 hats give 35.
        TotalHats = 0;
        for (int i = 0; i < HS.Count; i++)
        {
            TotalHats += HS[i].Count;
        }
        newHats = new List<string>();
        // This keeps the first copy of every hat name that appears more than once in HatsOwned.
        // For example, ["a","a","b"] becomes ["a","b"]. The filtered list then replaces the
        // profile's list.
        foreach (string hatName in PlayerProfile.activeProfile.HatsOwned)
        {
            hatcounter = 0; bool found = false;
            foreach (string otherHat in PlayerProfile.activeProfile.HatsOwned)
            {
                if (hatName == otherHat)
                { hatcounter++;
                    found = true;
                }
            }
            if (newHats.Contains(hatName))
            { }
            else
            {
               newHats.Add(hatName);
            }
        }
        // Assigns the filtered list to the profile itself, not only to what is shown.
        PlayerProfile.activeProfile.HatsOwned = newHats;
        backToMainMenu = false;

        if (ReInput.isReady)
        {
            player = ReInput.players.GetPlayer(0);
        }
        menuTabSelector = 2;
        UpdateAchievementLayout();
        menuTabSelector = 0;

        //Unlock Lock
        int worldNum = 1;
        // Dictionary enumeration order is assumed to match the order the pairs were added, so worldNum =
        // 1..4 lines up with worlds one to four. A world shows as unlocked only when exactly 8 of
        // its levels are in LevelsCompleted.
        foreach (KeyValuePair<GameObject, GameObject> pair in worldUnlockObjects)
        {
            if (GetLevelsCompleteString(worldNum) == 8)
            {
                pair.Key.SetActive(false);
                pair.Value.SetActive(true);
            }
            worldNum++;
        }
        
        // Stat rows are filled before the tab is displayed, so the first visible panel already
        // holds data.
        PopulateStatRows();
        init = true;
        
        // Reset EventSystem
        EventSystem.current.GetComponent<EventSystem>().SetSelectedGameObject(null);
        progressButton.Select();
        progressButton.OnSelect(null);
        DisplayCurrentTab();
    }

    /// <summary>
    /// Both arrays are indexed by world number minus one. Totals come from the level data query,
    /// and counts come from the profile.
    /// </summary>
    private int[] coinTotals = new int[4];
    private int[] coinCounts = new int[4];

    private void GetPurpleCoinData()
    {
        for (int i = 0; i < 4; i++) {
            // The array element is passed by ref for the query to fill with world i+1's purple
            // coin total.
            SaveLoadManager.QueryLevelData("Coin_Purple", ref coinTotals[i], i + 1);

            coinCounts[i] = PlayerProfile.activeProfile.GetPurpleCoinsCollectedFromWorld(i + 1);
        }

        // Arguments go in this order: translated title, completed level count, purple coins as
        // collected/total, hats as owned/total, combined percent, perfected count out of 8.
        w1Stats.SetUp(LocalisationManager.GetTranslation(13), GetLevelsCompleteString(1).ToString(),
            coinCounts[0] + "/" + coinTotals[0], GetWorldHatsString(1), GetWorldPercentComplete(1, coinTotals[0], coinCounts[0]), GetPerfectedPercentageString(1));
        w2Stats.SetUp(LocalisationManager.GetTranslation(14), GetLevelsCompleteString(2).ToString(),
            coinCounts[1] + "/" + coinTotals[1], GetWorldHatsString(2), GetWorldPercentComplete(2, coinTotals[1], coinCounts[1]), GetPerfectedPercentageString(2));
        w3Stats.SetUp(LocalisationManager.GetTranslation(15), GetLevelsCompleteString(3).ToString(),
            coinCounts[2] + "/" + coinTotals[2], GetWorldHatsString(3), GetWorldPercentComplete(3, coinTotals[2], coinCounts[2]), GetPerfectedPercentageString(3));
        w4Stats.SetUp(LocalisationManager.GetTranslation(16), GetLevelsCompleteString(4).ToString(),
            coinCounts[3] + "/" + coinTotals[3], GetWorldHatsString(4), GetWorldPercentComplete(4, coinTotals[3], coinCounts[3]), GetPerfectedPercentageString(4));
    }

    private string GetPerfectedPercentageString(int worldNum)
    {
        return GetWorldPerfectedCount(worldNum).ToString() + "/8";
    }

    /// <summary>
    /// Checks levels 1 to 8 whatever LevelsPerWorld is. For example, deathless runs on levels 1, 2
    /// and 5 give 3.
    /// </summary>
    private int GetWorldPerfectedCount(int worldNum)
    {
        int perfectedCount = 0;
        for (int i = 0; i < 8; i++)
        {
            if (PlayerProfile.activeProfile.HasCompletedLevelDeathless(worldNum, i + 1))
            {
                perfectedCount++;
            }
        }
        return perfectedCount;
    }

    /// <summary>
    /// The selected tab grows toward 105% scale, and the other returns to 100%.
    /// </summary>
    float selectScale = 1.05f, unselectScale = 1f;
    /// <summary>
    /// The tab-change check runs before input is read, so a change made this frame, or by
    /// OnProgressButton or OnStatsButton, is displayed on the next frame.
    /// </summary>
    void Update()
    {
        if (player == null) return;
        if (player.GetButtonDown("MenuBack")) OnPressExitButton();
        
        if (prevTab != menuTabSelector)
        {
            DisplayCurrentTab();
        }
        prevTab = menuTabSelector;
        
        if (player.GetButtonDown("Menu_Left") || player.GetButtonDown("WorldLeft")) menuTabSelector--;
        if (player.GetButtonDown("Menu_Right") || player.GetButtonDown("WorldRight")) menuTabSelector++;
        // The selector clamps without wrapping, so pressing left on tab 0 stays on 0.
        if (menuTabSelector > 1) menuTabSelector = 1;
        else if (menuTabSelector < 0) menuTabSelector = 0;
        UpdateTabEffects();
    }

    private void UpdateTabEffects()
    {
        var hoveredObj = ExtendedStandaloneInputModule.GetHovered();
        if (hoveredObj != null) {
            string objName = (hoveredObj).name;
        }

        // Runs every frame and moves the selected tab toward selectScale and the other toward
        // unselectScale at rate 10.
        switch (menuTabSelector)
        {
            case 0:
                Helper.LerpScale(progressButton.transform, Vector3.one * selectScale, 10f);
                Helper.LerpScale(statButton.transform, Vector3.one * unselectScale, 10f);
                break;
            case 1:
                Helper.LerpScale(statButton.transform, Vector3.one * selectScale, 10f);
                Helper.LerpScale(progressButton.transform, Vector3.one * unselectScale, 10f);
                break;
        }
    }

    /// <summary>
    /// Plays the cycle sound on every call, including from Init. Selector values other than 0 and 1
    /// only play the sound.
    /// </summary>
    private void DisplayCurrentTab()
    {
        SoundManager.PlaySound("SFX_Menu_Cycle");

        switch (menuTabSelector)
        {
            case 0:
                EventSystem.current.GetComponent<EventSystem>().SetSelectedGameObject(null);
                progressButton.Select();
                progressRowsBase.gameObject.SetActive(true);
                statsRowsBase.gameObject.SetActive(false);
                AchievementsRowsBase.gameObject.SetActive(false);
                AchievementsDummyButton.gameObject.SetActive(false);
                AchievementExlpained.gameObject.SetActive(false);
                statsTextObjectSelected.SetActive(false);
                statsTextObject.SetActive(true);
                progressTextObject.SetActive(false);
                progressTextObjectSelected.SetActive(true);
                break;
            case 1:
                EventSystem.current.GetComponent<EventSystem>().SetSelectedGameObject(null);
                statButton.Select();
                AchievementsRowsBase.gameObject.SetActive(false);
                statsRowsBase.gameObject.SetActive(true);
                progressRowsBase.gameObject.SetActive(false);
                AchievementsDummyButton.gameObject.SetActive(false);
                AchievementExlpained.gameObject.SetActive(false);
                progressTextObjectSelected.SetActive(false);
                progressTextObject.SetActive(true);
                statsTextObject.SetActive(false);
                statsTextObjectSelected.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Row i goes to x 450, y = (UpDownSelector - i) * (h + 10), where h is row 1's height. Row 1
    /// is read, so a non-empty list needs at least two rows. For example, with h 80 and
    /// UpDownSelector -1, rows land at -90, -180, -270 and -360; the last is below -355, so it is
    /// scaled to zero and hidden.
    /// </summary>
    private void UpdateAchievementLayout()
    {

        for (int i = 0; i < AchievementsRowList.Count; i++)
        {
            if (i == UpDownSelector) 
            {
                AchievementsRowList[UpDownSelector].Selected(true);
            }
            else
            {
                AchievementsRowList[i].Selected(false);
            }
        
            var moveTowardsY = i * -(AchievementsRowList[1].GetComponent<RectTransform>().sizeDelta.y + 10) ; 
            var TargetPos = new Vector2(450,  moveTowardsY + UpDownSelector * (AchievementsRowList[1].GetComponent<RectTransform>().sizeDelta.y + 10));
            var rowPosition = AchievementsRowList[i].GetComponent<RectTransform>().anchoredPosition;
            // Init calls this only once, so the rows are placed at their targets straight away.
            rowPosition = TargetPos;
            AchievementsRowList[i].GetComponent<RectTransform>().anchoredPosition =
                rowPosition;
            if (AchievementsRowList[i].GetComponent<RectTransform>().anchoredPosition.y > 10 ||
                AchievementsRowList[i].GetComponent<RectTransform>().anchoredPosition.y < -355)
            {
                AchievementsRowList[i].transform.localScale = Vector3.zero;
            }
            else
            {
                AchievementsRowList[i].transform.localScale = Vector3.one;

            }
        }
    }

    /// <summary>
    /// Ignores presses after the first, until Init clears the flag.
    /// </summary>
    public void OnPressExitButton()
    {
        if (backToMainMenu)
            return;

        SoundManager.PlaySound("SFX_Menu_Back");
        StartCoroutine(GoBackToMainMenu());
    }

    /// <summary>
    /// GetPurpleCoinData must run before GetTotalProgress, because it fills coinCounts and
    /// coinTotals.
    /// </summary>
    public void PopulateStatRows()
    {
        ClearRows();

        GetPurpleCoinData();

        totalProgress.SetUp(LocalisationManager.GetTranslation(31), this.GetTotalProgress());
        worldsComplete.SetUp(LocalisationManager.GetTranslation(30), this.GetNumWorldsComplete());
        totalUnlocks.SetUp(LocalisationManager.GetTranslation(180), this.GetTotalUnlocks());

        totalDistance.SetUp(LocalisationManager.GetTranslation(32), this.GetTotalDistance());
        totalJumps.SetUp(LocalisationManager.GetTranslation(33), this.GetTotalJumps());
        totalSwitches.SetUp(LocalisationManager.GetTranslation(34), this.GetDimensionSwitches());
        totalDeaths.SetUp(LocalisationManager.GetTranslation(35), this.GetTotalDeaths());
        totalCoinsCollected.SetUp(LocalisationManager.GetTranslation(36), this.GetTotalCoinsCollected());
        totalCoinsSpent.SetUp(LocalisationManager.GetTranslation(37), this.GetTotalCoinsSpent());
        totalPurpleCoinsCollected.SetUp(LocalisationManager.GetTranslation(38), this.GetTotalPurpleCointsCollected());
        totalLevelsCompletedWithoutDying.SetUp(LocalisationManager.GetTranslation(179), this.GetTotalDeathlessRuns());
    }

    /// <summary>
    /// Maps worlds 1 to 4 to the profile's zero-based GetWorldName, and any other number to "???".
    /// As a side effect it resets both percentage sums.
    /// </summary>
    private string GetWorldName(int worldNum)
    {
        PercentageDone = 0;
        PercentageTotal = 0;
        var p = PlayerProfile.activeProfile;

        int Hats = p.HatsOwned.Count;
        if (worldNum > 0 && worldNum < 5)
        {
            return p.GetWorldName(worldNum - 1);
        }

        return "???";
    }

    /// <summary>
    /// Counts every hat-data entry whose name equals an owned hat name. worldNum indexes HS
    /// directly, so only 1 to 4 reach world files. For example, owning 3 of a world file's 8 hats
    /// returns "3/8".
    /// </summary>
    private string GetWorldHatsString(int worldNum)
    {
        var p = PlayerProfile.activeProfile;
        int ownedCount = 0;
        if (HS != null)
        {
            foreach (var hatName in p.HatsOwned)
            {
                // HS is indexed by world number (index 0 is the generic hats). A hat counts when
                // its owned name equals the hat data's name, its text id.
                for (int i = 0; i < HS[worldNum].Count; i++)
                {

                    if (hatName == HS[worldNum][i].name)
                    {
                        ownedCount++;
                    }
                }

            }
        }
        else
        {
            PercentageDone += ownedCount;
        }

        if (HS != null)
        {
            PercentageTotal += HS[worldNum].Count;
        }


        return ownedCount + "/" + HS[worldNum].Count;
    }

    /// <summary>
    /// Returns a count, not a string. Each id must be non-empty, because its first character is
    /// read. For example, with LevelsCompleted ["1_3","1_0","2_1"] and world 1, only "1_3" counts,
    /// so it returns 1.
    /// </summary>
    private int GetLevelsCompleteString(int worldNum)
    {
        var p = PlayerProfile.activeProfile;
        int complete = 0;
        int levelsPerWorld = p.LevelsPerWorld;
        PercentageTotal += levelsPerWorld; 

        foreach (string levelCompleted in p.LevelsCompleted)
        {
            // Only the first character of each completed-level id is read as the world digit,
            // which limits this to worlds 0 to 9. It also adds LevelsPerWorld to PercentageTotal
            // on every call. The tutorial's entry (level 0) is not one of the world's levels.
            if (char.GetNumericValue(levelCompleted[0]) == worldNum && !levelCompleted.EndsWith("_0"))
            {
                complete++;
            }
        }

        return complete;

    }

    /// <summary>
    /// Completed levels as a whole-number percent of LevelsPerWorld; for example, 6 of 8 gives
    /// "75%".
    /// </summary>
    private string GetWorldPercentComplete(int worldNum)
    {
        int Complete = GetLevelsCompleteString(worldNum);

        float percent = 100 * ((float)Complete / PlayerProfile.activeProfile.LevelsPerWorld);
        PercentageGameProgress += (PercentageDone / PercentageTotal) * 100;
        if ((PercentageDone / PercentageTotal) * 100 >= 100)
        { intworldsComplete++; }
        return percent.ToString("F0") + "%";
    }

    /// <summary>
    /// Gives equal weight to each completed level, each perfected level and each purple coin. For
    /// example, with LevelsPerWorld 8, 6 completed, 3 perfected and 2 of 5 coins, the result is
    /// 11/21, shown as "52.4%".
    /// </summary>
    private string GetWorldPercentComplete(int worldNum, int totalCoins, int currentCoins)
    {
        int progressComplete = 0;
        int progressTotal = 0;

        // Level Complete
        progressComplete += GetLevelsCompleteString(worldNum);
        progressTotal += PlayerProfile.activeProfile.LevelsPerWorld;

        //Level Perfected
        progressComplete += GetWorldPerfectedCount(worldNum);
        progressTotal += PlayerProfile.activeProfile.LevelsPerWorld;

        // Purple Coins/hats
        progressComplete += coinCounts[worldNum - 1];
        progressTotal += coinTotals[worldNum - 1];
        
        var percent = (float)progressComplete / progressTotal;

        PercentageGameProgress += (PercentageDone / PercentageTotal) * 100;
        if ((PercentageDone / PercentageTotal) * 100 >= 100)
        { intworldsComplete++; }
        
        
        return System.Math.Round(percent * 100f, 1) + ("%");
    }

    private void ClearRows()
    {
    }

    /// <summary>
    /// Update notices the new value on the next frame and calls DisplayCurrentTab.
    /// </summary>
    public void OnProgressButton()
    {
        menuTabSelector = 0;
    }

    public void OnStatsButton()
    {
        menuTabSelector = 1;
    }
    /// <summary>
    /// Shows the achievement panel without changing menuTabSelector, so the next tab change hides
    /// it again.
    /// </summary>
    public void OnAchievementsButton()
    {
        AchievementsRowsBase.gameObject.SetActive(true);
        statsRowsBase.gameObject.SetActive(false);
        progressRowsBase.gameObject.SetActive(false);
        AchievementsDummyButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Restores the previous menu and stacks the main menu's start buttons at 310x60; button i goes
    /// to x -355, y 70 - 70i, so button 2 sits at y -70.
    /// </summary>
    public void OnExitButton()
    {
        previousMenuBase.SetActive(true);
        FindObjectOfType<C_MainMenu>().pug.SetActive(true);
        var menu = FindObjectOfType<C_MainMenu>();
        if (menu)
        {
            for (int i = 0; i < menu.navigator.startScreenButtons.Count; i++)
            {
                menu.navigator.startScreenButtons[i].GetComponent<RectTransform>().sizeDelta = new Vector2(310, 60);
                menu.navigator.startScreenButtons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-355, 70 - i * 70);
            }
        }
        self.SetActive(false);
    }

    /// <summary>
    /// Adds completed, perfected and purple-coin counts for each world, plus owned hats, over their
    /// maximums. The fraction is rounded to two places before it is shown with one decimal, so 2/3
    /// becomes 0.67 and then "67.0%".
    /// </summary>
    string GetTotalProgress()
    {
        int total = 0;
        int max = 0;
        
        // Add level completion status
        for (int i = 0; i < 4; i++)
        {
            total += GetLevelsCompleteString(i + 1);
            max += PlayerProfile.activeProfile.LevelsPerWorld;
            
            total += GetWorldPerfectedCount(i + 1);
            max += PlayerProfile.activeProfile.LevelsPerWorld;
            
            total += coinCounts[i];
            max += coinTotals[i];
        }
        
        total += PlayerProfile.activeProfile.HatsOwned.Count;
        max += TotalHats;
        
        // Calculate and return percentage
        var percentage = (float)total / max;
        PercentageGameProgress = (float)System.Math.Round(percentage, 2);
        
        return string.Format("{0:0.0}", PercentageGameProgress * 100f) + "%";
    }

    /// <summary>
    /// Without the key, "???" is shown.
    /// </summary>
    string GetNumWorldsComplete()
    {
        // The count shown is the profile's TotalWorldsComplete, the worlds with every level
        // completed.
        return playerData.IntTypes.ContainsKey("TotalWorldsComplete")
            ? playerData.IntTypes["TotalWorldsComplete"] +"/4"
            : "???";
    }
    
    /// <summary>
    /// After Init the owned list holds no repeated names, so the count can't exceed the distinct
    /// hats owned.
    /// </summary>
    string GetTotalUnlocks()
    {
        return PlayerProfile.activeProfile.HatsOwned != null
            ? PlayerProfile.activeProfile.HatsOwned.Count.ToString() + "/" + TotalHats
            : "???";
    }

    /// <summary>
    /// The denominator is a fixed 5, and world numbers outside 1 to 4 give "?/?".
    /// </summary>
    string GetNumWorldCoins(int worldNum)
    {
        switch (worldNum) {
            default:
                return "?/?";
            case 1:
                return playerData.IntTypes["TotalWorldOneCoinsCollected"].ToString() + "/5";
            case 2:
                return playerData.IntTypes["TotalWorldTwoCoinsCollected"].ToString() + "/5";
            case 3:
                return playerData.IntTypes["TotalWorldThreeCoinsCollected"].ToString() + "/5";
            case 4:
                return playerData.IntTypes["TotalWorldFourCoinsCollected"].ToString() + "/5";
        }
    }

    string GetTotalPlayTime()
    {
        return playerData.IntTypes["TotalPlaytime"].ToString();
    }

    string GetTotalDistance()
    {
        return playerData.IntTypes.ContainsKey("TotalDistance")
            ? playerData.IntTypes["TotalDistance"].ToString() + "m"
            : "???";
    }

    string GetTotalJumps()
    {
        return playerData.IntTypes["TotalJumps"].ToString();
    }

    string GetDimensionSwitches()
    {
        return playerData.IntTypes["TotalSwitches"].ToString();
    }

    string GetTotalDeaths()
    {
        return playerData.IntTypes["TotalDeaths"].ToString();
    }

    string GetTotalCoinsCollected()
    {
        return playerData.IntTypes["TotalGenericCoinsCollected"].ToString();
    }

    string GetTotalCoinsSpent()
    {
        return playerData.IntTypes["TotalCoinsSpent"].ToString();
    }

    string GetTotalPurpleCointsCollected()
    {
        return playerData.IntTypes["TotalPurpleCoinsCollected"].ToString();
    }

    string GetTotalPurpleCointsSpent()
    {
        return playerData.IntTypes["TotalPurpleCoinsSpent"].ToString();
    }

    /// <summary>
    /// Counts the entries of the deathless list, not an int counter.
    /// </summary>
    string GetTotalDeathlessRuns()
    {
        return playerData.ListTypes["LevelsCompletedDeathless"].Count.ToString();
    }

    /// <summary>
    /// Sets the guard before waiting. WaitForSeconds uses scaled time, so the wait doesn't end
    /// while Time.timeScale is 0. Deactivating the profile last triggers OnDisable, which clears
    /// init; the guard stays set until the next Init.
    /// </summary>
    IEnumerator GoBackToMainMenu()
    {
        backToMainMenu = true;
        yield return new WaitForSeconds(0.1f);

        if (navigator)
        {
            navigator.NavigatorOnReturnClicked(3);
        }
        this.mainMenu.SetActive(true);
        this.c_mainMenu.enabled = true;
        this.c_mainMenu.navigator.enabled = true;
        this.c_mainMenu.pug.SetActive(true);
        profile.gameObject.SetActive(false);
        
    }

}
