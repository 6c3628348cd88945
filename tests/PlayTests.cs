// The Play jobs, driven as a user does: a hand-written profile set to a level, the main menu's Play
// button ("CONTINUING GAME FROM LEVEL w-l"), then typed commands; the log, `show` and the profile file.
using System.IO;
using System.Linq;
using Xunit;

public class PlayTests
{
    const string Play = "click Canvas/C_MainMenuScreen/StartScreen/Buttons/PlayButton";

    static GameRun WithProfile(string completed, string unlocked)
    {
        var run = new GameRun();
        File.WriteAllText(run.ProfileFile, "{ \"data\": { \"ProfileName\": \"Demo_Player 2.0\", \"IntTypes\": {}, \"ListTypes\": { \"LevelsCompleted\": ["
            + completed + "], \"LevelsUnlocked\": [" + unlocked + "] } } }");
        return run;
    }

    /// <summary>Jobs 1, 2, 3, 6, 9, 10: load 1-1, jump the spike, switch onto the B bridge, coins, power-up jump, complete, Next;
    /// in 1-2, the second level of the run, the flag, a death at the A wall after it, retry from it, one stat line a switch.</summary>
    [Fact]
    public void RunThroughLevelOneCompletesItAndLoadsTheNext()
    {
        var run = WithProfile("\"1_0\"", "\"1_1\"");
        string log = run.FromMainMenu(Play, "wait 1.3", "hold Jump", "wait 0.5", "release Jump", "wait 0.8", "press Switch",
            "wait 5", "show C_InGameMenus/C_InGameMenuUI", "wait 2.2", "hold Jump", "wait 0.4", "release Jump", "wait 3", "show C_InGameMenus", "press MenuSelect", "wait 1",
            "press Switch", "wait 2", "press Switch", "wait 5", "show C_InGameMenus/C_GameOverMenu",
            "click C_InGameMenus/C_GameOverMenu/Buttons/RetryCheckpointButton", "wait 0.5", "press Switch", "wait 2");
        Assert.Contains("Log: CONTINUING GAME FROM LEVEL 1-1", log);
        Assert.Contains("Log: Loaded Level Data: 1-1", log);
        Assert.Contains("Playlist: clip LAB_0", log);
        Assert.Contains("Animation: Pug skin BadPug", log);
        Assert.Contains("Log: Activating Powerup: HighJump", log);
        Assert.Contains("CoinUI/GoldCoins = 3", log);
        Assert.Contains("CoinUI/PurpleCoins = 2 / 2", log);
        Assert.Contains("C_GameCompleteMenu/LevelTitle = Laboratory 1", log);
        Assert.Contains("C_GameCompleteMenu/PerfectRun = PERFECT RUN!", log);
        string second = log.Substring(log.IndexOf("Log: Loaded Level Data: 1-2"));
        Assert.Contains("Animation: Flag Flag_Hit loop", second);
        Assert.Contains("C_GameOverMenu/DistanceText = Distance traveled: 35.41m", second);
        string retried = second.Substring(second.IndexOf("DistanceText"));
        Assert.Contains("Log: Activating Powerup: LowGravity", retried);
        Assert.DoesNotContain("Sound: SFX_Coin", retried);
        Assert.Equal(new[] { "1", "2", "3", "4" }, log.Split('\n').Where(l => l.StartsWith("Stat: DPS_SIDE_002_STAT=")).Select(l => l.Trim().Split('=')[1]));
        string profile = File.ReadAllText(run.ProfileFile);
        Assert.Matches("\"LevelsCompleted\": \\[\\s*\"1_0\",\\s*\"1_1\"", profile);
        Assert.Matches("\"LevelsCompletedDeathless\": \\[\\s*\"1_1\"", profile);
        Assert.Matches("\"LevelsUnlocked\": \\[\\s*\"1_1\",\\s*\"1_2\"", profile);
        Assert.Contains("\"TotalSwitches\": 3", profile);
        Assert.Contains("\"CurrentCoinsBalance\": 3", profile);
        Assert.Contains("\"CurrentPurpleCoinsBalance\": 2", profile);
        Assert.Contains("\"TotalJumps\": 2", profile);
    }

    /// <summary>Jobs 4, 5, 8, 11: checkpoint, pause and resume, a fall below the kill height, retry from the checkpoint, bark, exit.</summary>
    [Fact]
    public void FallAfterTheCheckpointRetriesFromItAndExitReturnsToTheMenu()
    {
        var run = WithProfile("\"1_0\"", "\"1_1\"");
        string log = run.FromMainMenu(Play, "wait 1.3", "hold Jump", "wait 0.5", "release Jump", "wait 1.5", "press Pause", "wait 0.5",
            "show C_InGameMenus/C_PauseMenu", "click C_InGameMenus/C_PauseMenu/Buttons/ResumeButton", "wait 3", "show C_InGameMenus/C_GameOverMenu",
            "click C_InGameMenus/C_GameOverMenu/Buttons/RetryCheckpointButton", "wait 0.2", "press Bark", "wait 5",
            "click C_InGameMenus/C_GameOverMenu/Buttons/ExitButton", "wait 1", "scene", "show",
            "click Canvas/C_MainMenuScreen/StartScreen/Buttons/LevelSelectButton", "wait 1",
            "click Canvas/C_MainMenuScreen/LevelSelect/WORLD_SCREENS/WORLD_1_SCREEN/BUTTON 1 - 1", "wait 4", "show C_InGameMenus/C_GameOverMenu");
        Assert.Contains("Animation: Flag Flag_Hit loop", log);
        Assert.Contains("Volume: playlist master 0.5", log);
        Assert.Contains("C_PauseMenu/LevelTitle = Laboratory 1", log);
        Assert.Contains("C_GameOverMenu/DistanceText = Distance traveled: 32.58m", log);
        Assert.Contains("Sound: SFX_Bark_1", log);
        Assert.Contains("Scene: MainMenuScene", log);
        Assert.Contains("ProfileName = Hi, Demo_Player 2.0!", log);
        Assert.Contains("C_GameOverMenu/DistanceText = Distance traveled: 9.24m", log.Substring(log.IndexOf("Scene: MainMenuScene")));
        Assert.DoesNotContain("Exception", log);
        string profile = File.ReadAllText(run.ProfileFile);
        Assert.Contains("\"TotalDeaths\": 3", profile);
        Assert.Contains("\"CurrentCoinsBalance\": 0", profile);
    }

    /// <summary>Issue 22: a retry from the start puts the reached flag of 1-1 back to its untouched skin, and it is reached again.</summary>
    [Fact]
    public void RetryFromTheStartResetsTheReachedCheckpoint()
    {
        string log = WithProfile("\"1_0\"", "\"1_1\"").FromMainMenu(Play, "wait 1.3", "hold Jump", "wait 0.5", "release Jump", "wait 5",
            "show C_InGameMenus/C_GameOverMenu", "click C_InGameMenus/C_GameOverMenu/Buttons/RetryButton", "wait 1.3", "hold Jump", "wait 0.5", "release Jump", "wait 3");
        string retried = log.Substring(log.IndexOf("C_GameOverMenu/DistanceText"));
        Assert.Contains("Animation: Flag skin Sker_White", retried);
        Assert.Contains("Animation: Flag Flag_Hit loop", retried.Substring(retried.IndexOf("Flag skin Sker_White")));
    }

    /// <summary>Jobs 3, 4, 7: in A the wall of 1-2 stops the pug and kills it; in B it passes, takes every power-up and the shield
    /// takes the spike.</summary>
    [Fact]
    public void WallKillsInATheOtherDimensionPassesAndPowerUpsApply()
    {
        string died = WithProfile("\"1_1\"", "\"1_1\", \"1_2\"").FromMainMenu(Play, "wait 3.5", "show C_InGameMenus/C_GameOverMenu");
        Assert.Contains("Log: CONTINUING GAME FROM LEVEL 1-2", died);
        Assert.Contains("C_GameOverMenu/DistanceText = Distance traveled: 10.", died);

        string passed = WithProfile("\"1_1\"", "\"1_1\", \"1_2\"").FromMainMenu(Play, "wait 1.2", "press Switch", "wait 4.5", "show Player",
            "wait 1.5", "show Player", "wait 6", "show C_InGameMenus");
        // the spike after the shield takes the bubble instead of the pug
        Assert.Single(passed.Split('\n'), l => l.StartsWith("Sprite: Player/BubbleShield(Clone)"));
        foreach (var type in new[] { "LowGravity", "SlowFall", "Shield", "SmallPug", "SpeedBoost", "LongJump" })
            Assert.Contains("Log: Activating Powerup: " + type, passed);
        Assert.Contains("C_GameCompleteMenu/LevelTitle = Laboratory 2", passed);
    }

    /// <summary>Issue 12: after the cheat code, level select counts world 2's purple coins from its files; 2-8 opens with its cutscene,
    /// its spike is jumped, and NEXT LEVEL goes on to 3-1, which completes.</summary>
    [Fact]
    public void EveryWorldHasItsLevelFilesAndNextLevelCrossesIntoTheNextWorld()
    {
        const string Select = "Canvas/C_MainMenuScreen/LevelSelect";
        string log = new GameRun().FromMainMenu("press Menu_Up", "press Menu_Up", "press Menu_Down", "press Menu_Down", "press Menu_Left",
            "press Menu_Right", "press Menu_Left", "press Menu_Right", "press MenuBack", "press MenuSelect", "wait 0.5", "press MenuBack", "wait 1",
            "click Canvas/C_MainMenuScreen/StartScreen/Buttons/LevelSelectButton", "wait 1", "press WorldRight", "wait 1", "show " + Select + "/LevelSummary",
            "click " + Select + "/WORLD_SCREENS/WORLD_2_SCREEN/BUTTON 2 - 8", "wait 2", "show DialogueRunner(Clone)/DialogueCanvas", "key X", "wait 8.8",
            "hold Jump", "wait 0.4", "release Jump", "wait 8", "show C_InGameMenus/C_GameCompleteMenu", "press MenuSelect",
            "wait 1.3", "hold Jump", "wait 0.5", "release Jump", "wait 6", "show C_InGameMenus/C_GameCompleteMenu");
        Assert.DoesNotContain("Could not open level file", log);
        Assert.Contains("LevelSummary/Coins = 0/8", log);
        Assert.Contains("Content = YOU AGAIN, DOG? GOOD LUCK CATCHING ME HERE.", log);
        Assert.Contains("C_GameCompleteMenu/LevelTitle = Prehistoric Boss", log);
        Assert.Contains("C_GameCompleteMenu/LevelTitle = Steam Powered 1", log.Substring(log.IndexOf("Log: Loaded Level Data: 3-1")));
        Assert.DoesNotContain("Exception", log);
    }

    /// <summary>Issue 21: the HUD's progress bar and the pause screen's snapshot each mark the level's one checkpoint.</summary>
    [Fact]
    public void ProgressBarsMarkTheLevelsCheckpoint()
    {
        string[] lines = WithProfile("\"1_0\"", "\"1_1\"").FromMainMenu(Play, "wait 1.5", "show C_InGameMenus/C_InGameMenuUI/ProgressBar",
            "press Pause", "wait 0.5", "show C_InGameMenus/C_PauseMenu/ProgressSnapshot").Split('\n');
        Assert.Single(lines, l => l.StartsWith("Text: C_InGameMenus/C_InGameMenuUI/ProgressBar/Markers/CheckpointMarker(Clone)/Flag"));
        Assert.Single(lines, l => l.StartsWith("Text: C_InGameMenus/C_PauseMenu/ProgressSnapshot/Markers/CheckpointMarker(Clone)/Flag"));
    }
}
