// The Play jobs, driven as a user does: a hand-written profile set to a level, the main menu's Play
// button ("CONTINUING GAME FROM LEVEL w-l"), then typed commands; the log, `show` and the profile file.
using System.IO;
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

    /// <summary>Jobs 1, 2, 3, 6, 9, 10: load 1-1, jump the spike, switch onto the B bridge, coins, power-up jump, complete, Next.</summary>
    [Fact]
    public void RunThroughLevelOneCompletesItAndLoadsTheNext()
    {
        var run = WithProfile("\"1_0\"", "\"1_1\"");
        string log = run.FromMainMenu(Play, "wait 1.3", "hold Jump", "wait 0.5", "release Jump", "wait 0.8", "press Switch",
            "wait 5", "show C_InGameMenus/C_InGameMenuUI", "wait 2.2", "hold Jump", "wait 0.4", "release Jump", "wait 3", "show C_InGameMenus", "press MenuSelect", "wait 1");
        Assert.Contains("Log: CONTINUING GAME FROM LEVEL 1-1", log);
        Assert.Contains("Log: Loaded Level Data: 1-1", log);
        Assert.Contains("Playlist: clip LAB_0", log);
        Assert.Contains("Animation: Pug skin BadPug", log);
        Assert.Contains("Log: Activating Powerup: HighJump", log);
        Assert.Contains("CoinUI/GoldCoins = 3", log);
        Assert.Contains("CoinUI/PurpleCoins = 2 / 2", log);
        Assert.Contains("C_GameCompleteMenu/LevelTitle = Laboratory 1", log);
        Assert.Contains("C_GameCompleteMenu/PerfectRun = PERFECT RUN!", log);
        Assert.Contains("Log: Loaded Level Data: 1-2", log);
        string profile = File.ReadAllText(run.ProfileFile);
        Assert.Matches("\"LevelsCompleted\": \\[\\s*\"1_0\",\\s*\"1_1\"", profile);
        Assert.Matches("\"LevelsCompletedDeathless\": \\[\\s*\"1_1\"", profile);
        Assert.Matches("\"LevelsUnlocked\": \\[\\s*\"1_1\",\\s*\"1_2\"", profile);
        Assert.Contains("\"TotalSwitches\": 1", profile);
        Assert.Contains("\"CurrentCoinsBalance\": 3", profile);
        Assert.Contains("\"CurrentPurpleCoinsBalance\": 2", profile);
        Assert.DoesNotContain("\"TotalJumps\": 0", profile);
    }

    /// <summary>Jobs 4, 5, 8, 11: checkpoint, pause and resume, a fall below the kill height, retry from the checkpoint, bark, exit.</summary>
    [Fact]
    public void FallAfterTheCheckpointRetriesFromItAndExitReturnsToTheMenu()
    {
        var run = WithProfile("\"1_0\"", "\"1_1\"");
        string log = run.FromMainMenu(Play, "wait 1.3", "hold Jump", "wait 0.5", "release Jump", "wait 1.5", "press Pause", "wait 0.5",
            "show C_InGameMenus/C_PauseMenu", "click C_InGameMenus/C_PauseMenu/Buttons/ResumeButton", "wait 3", "show C_InGameMenus/C_GameOverMenu",
            "click C_InGameMenus/C_GameOverMenu/Buttons/RetryCheckpointButton", "wait 0.2", "press Bark", "wait 5",
            "click C_InGameMenus/C_GameOverMenu/Buttons/ExitButton", "wait 1", "scene", "show");
        Assert.Contains("Animation: Flag Flag_Hit loop", log);
        Assert.Contains("Volume: playlist master 0.5", log);
        Assert.Contains("C_PauseMenu/LevelTitle = Laboratory 1", log);
        Assert.Contains("C_GameOverMenu/DistanceText = Distance traveled: 32.58m", log);
        Assert.Contains("Sound: SFX_Bark_1", log);
        Assert.Contains("Scene: MainMenuScene", log);
        Assert.Contains("ProfileName = Hi, Demo_Player 2.0!", log);
        Assert.DoesNotContain("Exception", log);
        string profile = File.ReadAllText(run.ProfileFile);
        Assert.Contains("\"TotalDeaths\": 2", profile);
        Assert.Contains("\"CurrentCoinsBalance\": 0", profile);
    }

    /// <summary>Jobs 3, 4, 7: in A the wall of 1-2 stops the pug and kills it; in B it passes and takes every power-up.</summary>
    [Fact]
    public void WallKillsInATheOtherDimensionPassesAndPowerUpsApply()
    {
        string died = WithProfile("\"1_1\"", "\"1_1\", \"1_2\"").FromMainMenu(Play, "wait 3.5", "show C_InGameMenus/C_GameOverMenu");
        Assert.Contains("Log: CONTINUING GAME FROM LEVEL 1-2", died);
        Assert.Contains("C_GameOverMenu/DistanceText = Distance traveled: 10.", died);

        string passed = WithProfile("\"1_1\"", "\"1_1\", \"1_2\"").FromMainMenu(Play, "wait 1.2", "press Switch", "wait 12", "show C_InGameMenus");
        foreach (var type in new[] { "LowGravity", "SlowFall", "Shield", "SmallPug", "SpeedBoost", "LongJump" })
            Assert.Contains("Log: Activating Powerup: " + type, passed);
        Assert.Contains("C_GameCompleteMenu/LevelTitle = Laboratory 2", passed);
    }
}
