// The main menu's jobs, each driven from the start with typed commands (issue 3).
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>
/// Each test starts its own host process through GameRun, which gives it a fresh temporary data
/// folder, so no profile state carries from one test to the next. Assertions read the captured
/// stdout and stderr text and, where saving matters, the profile JSON file after the process has
/// ended.
/// </summary>
public class MainMenuTests
{
    /// <summary>
    /// Start-screen button prefix: commands append a button name, as in Start + "ExitButton".
    /// </summary>
    const string Start = "Canvas/C_MainMenuScreen/StartScreen/Buttons/";
    const string Shop = "Canvas/C_MainMenuScreen/HatShop";
    /// <summary>
    /// Ends in a slash so that tile names such as "BUTTON 1 - 5" can be appended directly.
    /// </summary>
    const string Tiles = "Canvas/C_MainMenuScreen/LevelSelect/WORLD_SCREENS/WORLD_1_SCREEN/";

    /// <summary>A run whose profile file is written by hand: counters and lists as the profile keeps them.</summary>
    static GameRun WithProfile(string ints, string lists = "")
    {
        // The profile must be written before FromMainMenu runs, because the host reads it at
        // startup from the run's data folder.
        var run = new GameRun();
        // Both arguments are spliced between braces, so each must be comma-separated "key":value
        // fragments with no braces of their own. An empty string gives an empty object. For
        // example, ints "\"GameStarted\":1" yields "IntTypes":{"GameStarted":1}.
        File.WriteAllText(run.ProfileFile, "{\"data\":{\"ProfileName\":\"Demo_Player 2.0\",\"IntTypes\":{" + ints +
            "},\"ListTypes\":{" + lists + "}}}");
        return run;
    }

    /// <summary>
    /// Levels 1-1 and 1-2 are complete, 1-1 is also deathless, 1-3 is unlocked and two purple coins
    /// are held. The tests expect this profile to continue from 1-3 and to show RESUME.
    /// </summary>
    static GameRun Progressed() => WithProfile("\"GameStarted\":1,\"TotalGenericCoinsCollected\":500,\"CurrentCoinsBalance\":500,\"TotalJumps\":42",
        "\"LevelsCompleted\":[\"1_1\",\"1_2\"],\"LevelsCompletedDeathless\":[\"1_1\"],\"LevelsUnlocked\":[\"1_1\",\"1_2\",\"1_3\"]," +
        "\"PurpleCoinsCollected\":[\"1_1_1\",\"1_2_1\"]");

    /// <summary>
    /// Reads the file only after the host has exited, so it sees the last save. GetProperty throws
    /// if the group or key was never written, which fails the test.
    /// </summary>
    static JsonElement Saved(GameRun run, string group, string key) =>
        JsonDocument.Parse(File.ReadAllText(run.ProfileFile)).RootElement.GetProperty("data").GetProperty(group).GetProperty(key);

    /// <summary>
    /// Keeps the text from the last occurrence of marker to the end, so checks apply only to what
    /// was printed afterwards. A missing marker gives -1, and Substring then throws.
    /// </summary>
    static string After(string output, string marker) => output.Substring(output.LastIndexOf(marker));

    [Fact]
    public void MenuUpDownMoveTheSelectionMenuSelectOpensItAndMenuBackReturns()
    {
        // Down, Down, Up leaves the selection one step below Play. MenuSelect then opens level
        // select, and the later MenuBack returns to the start screen.
        string output = new GameRun().FromMainMenu("press Menu_Down", "press Menu_Down", "press Menu_Up", "press MenuSelect", "wait 1",
            "show", "scene", "press MenuBack", "wait 1", "show");
        Assert.Contains("LevelSelect/WorldName = LABORATORY", output);
        // The marker comes from the scene command typed before MenuBack, so the slice holds the
        // final show of the restored start screen.
        string back = After(output, "Scene: MainMenuScene");
        Assert.Contains("StartScreen/Buttons/PlayButton/Text = PLAY", back);
        Assert.DoesNotContain("LevelSelect/WorldName", back);
        Assert.DoesNotContain("BackButton", back);
    }

    [Fact]
    public void StartPlaysTheIntroThenJumpStartsANewGameAndContinueGoesToTheNextLevel()
    {
        // On a fresh profile, Play starts the intro. After 1.5 seconds, Jump starts a new game.
        string fresh = new GameRun().FromMainMenu("press MenuSelect", "wait 1.5", "press Jump", "wait 1", "scene");
        Assert.Contains("Playlist: clip Intro_Cutscene", fresh);
        Assert.Contains("Video: IntroVideo plays", fresh);
        Assert.Contains("Log: STARTING NEW GAME", fresh);
        Assert.Contains("Scene: Play", fresh);

        // With progress in the profile, Play is labelled RESUME and loads the next level without
        // the intro.
        string resumed = Progressed().FromMainMenu("show", "press MenuSelect", "wait 1", "scene");
        Assert.Contains("PlayButton/Text = RESUME", resumed);
        Assert.Contains("Log: CONTINUING GAME FROM LEVEL 1-3", resumed);
        Assert.Contains("Scene: Play", resumed);
        Assert.DoesNotContain("IntroVideo", resumed);
    }

    [Fact]
    public void LevelSelectShowsTheProfileChangesWorldRefusesLockedLevelsAndPlaysOpenOnes()
    {
        // Opens world 1 and shows every tile, then reads world 2's summary and goes back. Clicking
        // the locked 1-5 plays the negative sound and stays on the menu. Clicking the completed
        // 1-2 loads Play, where the HUD bar and the pause snapshot are read.
        string output = Progressed().FromMainMenu("click " + Start + "LevelSelectButton", "wait 1", "show", "press WorldRight", "wait 1",
            "show Canvas/C_MainMenuScreen/LevelSelect/LevelSummary", "show Canvas/C_MainMenuScreen/LevelSelect/WorldName", "press WorldLeft", "wait 1",
            "click " + Tiles + "BUTTON 1 - 5", "wait 0.5", "scene", "click " + Tiles + "BUTTON 1 - 2", "wait 1", "scene",
            "show C_InGameMenus/C_InGameMenuUI/ProgressBar", "press Pause", "wait 0.3", "show C_InGameMenus/C_PauseMenu/ProgressSnapshot");
        Assert.Contains("BUTTON 1 - 1/Complete/Label = complete", output);
        Assert.Contains("BUTTON 1 - 1/Crown/Label = deathless", output);
        Assert.DoesNotContain("BUTTON 1 - 2/Crown", output);
        Assert.DoesNotContain("BUTTON 1 - 3/Padlock", output);
        Assert.Contains("BUTTON 1 - 4/Padlock/Label = locked", output);
        Assert.Contains("BUTTON 1 - 8/Boss/Label = boss", output);
        // Counts only world-1 title lines, one per tile, so eight tiles must be listed.
        Assert.Equal(8, output.Split('\n').Count(l => l.Contains("WORLD_1_SCREEN/BUTTON") && l.Contains("/Title = ")));
        Assert.Contains("LevelSummary/Levels = Levels 2/8", output);
        // Only the prefix is checked, because the total after the slash comes from the level
        // files.
        Assert.Contains("LevelSummary/Coins = 2/", output);
        Assert.Contains("WorldName = PREHISTORIC", output);
        Assert.Contains("LevelSummary/Levels = Levels 0/8", output);
        Assert.Contains("Sound: SFX_Menu_Negative", output);
        Assert.Contains("Scene: MainMenuScene", output);
        Assert.Contains("Sound: SFX_Menu_Confirm", output);
        // 1-2 is completed: both furthest markers stand full
        Assert.Contains("Scene: Play", After(output, "SFX_Menu_Confirm"));
        // The trailing newline makes the value exact, so "= 10" or "= 1.5" would not match.
        Assert.Contains("Slider: C_InGameMenus/C_InGameMenuUI/ProgressBar/FurthestMarker = 1\n", output);
        Assert.Contains("Slider: C_InGameMenus/C_PauseMenu/ProgressSnapshot/SnapshotFurthest = 1\n", output);

        // On a fresh profile, the Tutorial input from level select also reaches the Play scene.
        string tutorial = new GameRun().FromMainMenu("click " + Start + "LevelSelectButton", "wait 1", "press Tutorial", "wait 1", "scene");
        Assert.Contains("Scene: Play", tutorial);
    }

    [Fact]
    public void HatShopBuysWithGoldAndPurpleWarnsOnTooFewCoinsOrOwnedHatsAndEquips()
    {
        // The run starts with 300 gold and 4 purple coins.
        var run = WithProfile("\"TotalGenericCoinsCollected\":300,\"CurrentCoinsBalance\":300,\"CurrentPurpleCoinsBalance\":4");
        // The first MenuSelect buys a hat, and the second, on the same hat, warns that it is
        // owned. A move to a dearer hat warns about too few coins, and another hat is equipped
        // onto ShopPug. A purple hat is then bought, and reopening the shop shows the hats.
        string output = run.FromMainMenu("click " + Start + "ShopButton", "wait 1",
            "press Menu_Down", "press Menu_Right", "press Menu_Right", "press Menu_Down", "press MenuSelect", "show " + Shop + "/GoldBalance",
            "press MenuSelect", "show " + Shop + "/Warning",
            "press Menu_Up", "press Menu_Left", "press Menu_Down", "press MenuSelect", "show " + Shop + "/Warning",
            "press Menu_Up", "press Menu_Right", "press MenuSelect", "show " + Shop + "/ShopPug",
            "press Menu_Up", "press Menu_Right", "press Menu_Down", "press Menu_Down", "press MenuSelect", "show " + Shop + "/PurpleBalance",
            "press MenuBack", "wait 1", "click " + Start + "ShopButton", "wait 1", "show " + Shop + "/Hats");
        // 300 − 250 = 50, so the first hat cost 250 gold.
        Assert.Contains("GoldBalance = 50", output);
        Assert.Contains("Stat: DPS_SIDE_004_STAT=1", output);
        Assert.Contains("Warning = You already own this hat.", output);
        Assert.Contains("Warning = You need more coins for this hat.", output);
        Assert.Contains("Sprite: " + Shop + "/ShopPug/Hat = top_hat", output);
        // 4 − 2 = 2 purple coins after the purple purchase.
        Assert.Contains("PurpleBalance = 2", output);
        // reopened on the generic hats: only the party hat is still locked
        Assert.Single(After(output, "PurpleBalance").Split('\n'), l => l.Contains("Padlock/Label = locked"));
        // The saved balances match the displayed ones, so purchases reach the file before the host
        // ends.
        Assert.Equal(50, Saved(run, "IntTypes", "CurrentCoinsBalance").GetInt32());
        Assert.Equal(2, Saved(run, "IntTypes", "CurrentPurpleCoinsBalance").GetInt32());
        // owned hats are kept by their text ids, the same in every language
        Assert.Equal(new[] { "74", "76" }, Saved(run, "ListTypes", "HatsOwned").EnumerateArray().Select(h => h.GetString()));
        Assert.Equal(2, Saved(run, "IntTypes", "CurrentHatEquipped").GetInt32());
        Assert.Equal(0, Saved(run, "IntTypes", "CurrentWorldHatEquipped").GetInt32());
    }

    [Fact]
    public void ProfileScreenShowsProgressStatsAndAchievementsAndTabsSwitch()
    {
        // Three Downs select the profile button. Right switches tabs, and the click opens
        // achievements.
        string output = Progressed().FromMainMenu("press Menu_Down", "press Menu_Down", "press Menu_Down", "press MenuSelect", "wait 1", "show",
            "press Menu_Right", "wait 0.5", "show", "click Canvas/C_MainMenuScreen/Profile/AchievementsButton", "show", "scene",
            "press MenuBack", "wait 1", "show");
        Assert.Contains("Progress/World1/Name = LABORATORY", output);
        // Figures from Progressed: two completed levels, two purple coin ids, and one deathless
        // level out of eight, which gives Perfected 1/8.
        Assert.Contains("Progress/World1/Levels = 2", output);
        Assert.Contains("Progress/World1/PurpleCoins = 2/", output);
        Assert.Contains("Progress/World1/Hats = 0/2", output);
        Assert.Contains("Progress/World1/Perfected = 1/8", output);
        Assert.Contains("Progress/World1/Locked/Label = locked", output);
        Assert.Contains("Progress/TotalProgress/Label = Total progress", output);
        // The values come straight from TotalJumps 42 and TotalGenericCoinsCollected 500.
        Assert.Contains("Stats/Jumps/Value = 42", output);
        Assert.Contains("Stats/CoinsCollected/Value = 500", output);
        Assert.Contains("Achievements/Achievement8/Name = Fashion Pug", output);
        string back = After(output, "Scene: MainMenuScene");
        Assert.Contains("PlayButton/Text = RESUME", back);
        Assert.DoesNotContain("Profile/", back);

        // Range(1, 8) gives "1_1" through "1_8", quoted and comma-joined.
        string world1 = string.Join(",", Enumerable.Range(1, 8).Select(l => "\"1_" + l + "\""));
        string complete = WithProfile("\"GameStarted\":1", "\"LevelsCompleted\":[" + world1 + "],\"LevelsUnlocked\":[" + world1 + ",\"2_1\"]").FromMainMenu("press Menu_Down",
            "press Menu_Down", "press Menu_Down", "press MenuSelect", "wait 1", "show Canvas/C_MainMenuScreen/Profile/Progress");
        // With all eight world-1 levels complete, one of four worlds counts as complete.
        Assert.Contains("WorldsComplete/Value = 1/4", complete);
    }

    [Fact]
    public void SettingsSlidersSetAndSaveTheVolumesAndTheLanguageButtonCyclesTheLanguage()
    {
        var run = new GameRun();
        // Four Downs reach settings. Two Lefts lower music from 100 to 80, at 10 per press, and
        // one Left on the next row lowers sound to 90. MenuSelect on the language row advances the
        // language once.
        string output = run.FromMainMenu("press Menu_Down", "press Menu_Down", "press Menu_Down", "press Menu_Down", "press MenuSelect", "wait 0.5",
            "press Menu_Left", "press Menu_Left", "press Menu_Down", "press Menu_Left", "press Menu_Down", "press MenuSelect", "show",
            "press MenuBack", "wait 0.5", "show");
        // The playlist takes volume as a fraction, so 80 is printed as 0.8.
        Assert.Contains("Volume: playlist master 0.8", output);
        Assert.Contains("Sound: SFX_Menu_Cycle volume 0.9", output);
        Assert.Contains("Settings/LanguageButton/Language = DEUTSCH", output);
        Assert.Contains("Settings/MusicSliderLabel = MUSIK", output);
        Assert.Contains("PlayButton/Text = SPIELEN", output);
        Assert.Equal(80, Saved(run, "IntTypes", "MusicVolume").GetInt32());
        Assert.Equal(90, Saved(run, "IntTypes", "SoundVolume").GetInt32());
        // One step from English lands on index 1, shown as DEUTSCH.
        Assert.Equal(1, Saved(run, "IntTypes", "CurrentLanguage").GetInt32());
    }

    [Fact]
    public void CreditsRollAndReturnToTheMainMenuAtTheEndOrOnAnyKey()
    {
        // Path into the credits from the start screen; it is used twice.
        string[] toCredits = { "click " + Start + "SettingsButton", "wait 0.5", "click Canvas/C_MainMenuScreen/Settings/CreditsButton", "wait 1" };
        // First pass: still in credits after 30 seconds and back at the main menu after 65, so the
        // credits end on their own. The boot steps then repeat, the credits reopen, and Return
        // leaves them early.
        string output = new GameRun().FromMainMenu(toCredits.Concat(new[] { "scene", "show", "wait 30", "scene", "wait 35", "scene",
            "wait 20", "key Space", "wait 3" }).Concat(toCredits).Concat(new[] { "key Return", "wait 1", "scene" }).ToArray());
        Assert.Contains("Text: Canvas/Names/Name = Supporter ", output);
        // Trim strips any carriage return so that the scene lines compare exactly.
        string[] scenes = output.Split('\n').Where(l => l.StartsWith("Scene: ")).Select(l => l.Trim()).ToArray();
        Assert.Equal(new[] { "Scene: Credits", "Scene: Credits", "Scene: MainMenuScene", "Scene: MainMenuScene" }, scenes);
        // The credits music starts once per entry into the credits.
        Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("Playlist: start CREDITS")));
    }

    [Fact]
    public void CheatCodeUnlocksEveryLevelAndHatAndSaves()
    {
        var run = new GameRun();
        // This Up, Up, Down, Down, Left, Right, Left, Right, Back, Select sequence on the main
        // menu is the cheat input. The 0.5-second wait lets it save before input ends.
        run.FromMainMenu("press Menu_Up", "press Menu_Up", "press Menu_Down", "press Menu_Down", "press Menu_Left", "press Menu_Right",
            "press Menu_Left", "press Menu_Right", "press MenuBack", "press MenuSelect", "wait 0.5");
        Assert.Equal(40, Saved(run, "ListTypes", "LevelsUnlocked").GetArrayLength());
        Assert.Equal(11, Saved(run, "ListTypes", "HatsOwned").GetArrayLength());
    }

    [Fact]
    public void ExitSavesTheProfileAndEndsTheProgram()
    {
        // Only the coin balance is written, so the other counters are absent from the file.
        var run = WithProfile("\"CurrentCoinsBalance\":7");
        string output = run.FromMainMenu("click " + Start + "ExitButton", "scene");
        // The quit line must be the last output, so the scene command typed after Exit printed
        // nothing.
        Assert.EndsWith("Quit: Application.Quit", output.Trim());
        // MusicVolume was not in the hand-written file, so 100 is the host's own value saved on
        // exit.
        Assert.Equal(100, Saved(run, "IntTypes", "MusicVolume").GetInt32());
        Assert.Equal(7, Saved(run, "IntTypes", "CurrentCoinsBalance").GetInt32());
    }

    [Fact]
    public void ControllerPromptsFollowTheConnectedController()
    {
        string output = new GameRun().FromMainMenu("show Canvas", "connect xbox", "show Canvas", "scene", "disconnect", "show Canvas");
        // The slice runs from the hook-up message to the first "Scene:" line. It therefore holds
        // only the show printed while the Xbox controller was connected.
        string xbox = output.Substring(output.IndexOf("REWIRED IS HOOKED UP WITH XBOX"), output.IndexOf("Scene:") - output.IndexOf("REWIRED IS HOOKED UP WITH XBOX"));
        Assert.Contains("Control Panel /Xbox/Accept/Text = Xbox accept", xbox);
        Assert.DoesNotContain("KeyboardAndMouse", xbox);
        // The show after disconnect, past the last scene line, returns to keyboard prompts.
        Assert.Contains("Control Panel /KeyboardAndMouse/Accept/Text = KeyboardAndMouse accept", After(output, "Scene:"));
    }

    [Fact]
    public void CoinBalanceShowsTheProfilesGoldAndPurpleCoins()
    {
        // TotalPurpleCoinsSpent does not change the displayed balance: 3 stays 3.
        string output = WithProfile("\"CurrentCoinsBalance\":1234,\"CurrentPurpleCoinsBalance\":3,\"TotalPurpleCoinsSpent\":1").FromMainMenu("show");
        Assert.Contains("StartScreen/Coins = 1234", output);
        Assert.Contains("StartScreen/PurpleCoins = 3", output);
    }

    [Fact]
    public void LocalisedTextsAndFontsFollowTheProfilesLanguageAndTheCycleWrapsToEnglish()
    {
        // Language index 2 gives the French texts.
        string french = WithProfile("\"CurrentLanguage\":2").FromMainMenu("show");
        Assert.Contains("PlayButton/Text = JOUER", french);
        Assert.Contains("ShopButton/Text = BOUTIQUE", french);

        const string Settings = "Canvas/C_MainMenuScreen/Settings";
        // Index 13 is the last language, so one click on the button wraps to index 0.
        string last = WithProfile("\"CurrentLanguage\":13").FromMainMenu("click " + Start + "SettingsButton", "wait 0.5", "show " + Settings,
            "click " + Settings + "/LanguageButton", "show " + Settings);
        Assert.Contains("LanguageButton/Language = 繁體中文", last);
        Assert.Contains("LanguageButton/Text = LANGUAGE", last);
        // Its name is drawn with the CJK fallback font, while the button's own label stays in
        // English.
        Assert.Contains("Font: " + Settings + "/LanguageButton/Language = CJK_Fallback", last);
        // After the wrap is logged as "INDEX: 0", the language reads ENGLISH and no font override
        // is printed.
        Assert.Contains("LanguageButton/Language = ENGLISH", After(last, "INDEX: 0"));
        Assert.DoesNotContain("Font:", After(last, "INDEX: 0"));
    }
}
