// Issue 5: cutscenes, tutorial, boss and final levels, and achievements through the Steam stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The xUnit collection name keeps this class from running in parallel with any other test class
/// placed in the "engine" collection, since the test boots, steps and resets the shared Engine.
/// </summary>
[Collection("engine")]
public class SteamAchievementTests
{
    /// <summary>
    /// Boots an empty scene and drives AchievementManager through unlocks, stat increments, a
    /// delayed store and a reset, judging each step by the returned bool and by the lines written
    /// to HostLog.
    /// </summary>
    [Fact]
    public void StatsClampCommitAutoCommitAndReset()
    {
        // Every HostLog line is collected here; the writer and Count both lock the list, because a
        // store can finish from a Task.Delay continuation.
        var lines = new List<string>();
        // The previous log sink and synchronization context are kept so the finally block can put
        // them back after the engine run.
        var output = HostLog.Output;
        var context = SynchronizationContext.Current;
        HostLog.Output = s => { lock (lines) lines.Add(s); };
        try
        {
            Engine.Reset();
            Engine.RegisterScene("Empty", () => { });
            Engine.Boot(typeof(SplashScreen).Assembly, "Empty");
            var steam = AchievementManager.Instance;
            // Pumps up to 50 engine frames until the task completes, so continuations that need
            // the engine's loop get a chance to run before the result is read.
            bool Done(Task<bool> t) { for (int i = 0; i < 50 && !t.IsCompleted; i++) Engine.Step(); return t.Result; }
            // Counts exact whole-line matches, so a prefix or a longer line is not counted.
            int Count(string line) { lock (lines) return lines.Count(l => l == line); }

            Engine.Step();
            Assert.True(Done(steam.UnlockAchievementAsync(AchievementDefinition.BeatSker)));
            // PurchaseHats is not unlocked directly, so this call returns false and logs no
            // Achievement line.
            Assert.False(Done(steam.UnlockAchievementAsync(AchievementDefinition.PurchaseHats)));
            // The stat goes 0 to 4, then 4 + 3 is clamped to 5, and the last +1 finds it already
            // at 5.
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.PurchaseHats, 4)));
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.PurchaseHats, 3)));
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.PurchaseHats)));
            // BeatSker has no stat to increment, so the call fails.
            Assert.False(Done(steam.IncrementStatAsync(AchievementDefinition.BeatSker)));
            // The +1 at the maximum writes no third Stat line; only the values 4 and 5 appear.
            Assert.Equal(new[] { "Achievement: DPS_SIDE_008", "Stat: DPS_SIDE_004_STAT=4", "Stat: DPS_SIDE_004_STAT=5" },
                lines.Where(l => l.StartsWith("Achievement:") || l.StartsWith("Stat:")));
            // Four calls returned true here, yet three stores are expected, so not every
            // successful call stores stats.
            Assert.Equal(3, Count("Log: StoreStats completed!"));

            // Uncommitted changes are stored once, 10 seconds (real time, as Task.Delay) after the last.
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.SwitchDimension, 1, commit: false)));
            // With commit false each increment still updates and logs the value at once (1 then 2)
            // but leaves the store to a timer.
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.SwitchDimension, 1, commit: false)));
            Assert.Contains("Stat: DPS_SIDE_002_STAT=2", lines);
            // Polls in real time for up to 15 seconds, stepping the engine and sleeping 20 ms so
            // the delayed store can be posted back and run.
            var clock = Stopwatch.StartNew();
            while (Count("Log: StoreStats completed!") == 3 && clock.Elapsed.TotalSeconds < 15) { Engine.Step(); Thread.Sleep(20); }
            // Extra frames let a second delayed store show up if one were pending, which the count
            // of 4 below would then catch.
            for (int i = 0; i < 100; i++) Engine.Step();
            // The clock starts after both increments, so about 10 seconds is expected; 9 to 15
            // allows for timer and stepping slack.
            Assert.InRange(clock.Elapsed.TotalSeconds, 9, 15);
            // Two uncommitted increments lead to exactly one more store.
            Assert.Equal(4, Count("Log: StoreStats completed!"));

            // After the reset, the earlier unlock and stat no longer count.
            Assert.True(Done(steam.ResetAllAchievementsAsync()));
            Assert.True(Done(steam.UnlockAchievementAsync(AchievementDefinition.BeatSker)));
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.PurchaseHats)));
            // A second Achievement line proves the unlock happened again rather than being skipped
            // as already unlocked.
            Assert.Equal(2, Count("Achievement: DPS_SIDE_008"));
            // The stat restarts from 0, so the first increment after the reset logs 1.
            Assert.Contains("Stat: DPS_SIDE_004_STAT=1", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("Error:") || l.StartsWith("Exception:"));
        }
        finally
        {
            HostLog.Output = output;
            // Restored before Engine.Reset so later tests do not inherit the context that was
            // current during the boot.
            SynchronizationContext.SetSynchronizationContext(context);
            Engine.Reset();
        }
    }
}

/// <summary>
/// Each test writes or reuses a profile, runs a script of input commands from the main menu through
/// GameRun, and checks the returned log text.
/// </summary>
public class StoryTests
{
    const string Play = "click Canvas/C_MainMenuScreen/StartScreen/Buttons/PlayButton";

    /// <summary>
    /// Marks every level before the given one as completed, in play order: world 1 from 1_0 to 1_8,
    /// then worlds 2 to 4 from _1 to _8. For "1_8" that gives 1_0 to 1_7 (8 entries); for "4_8" it
    /// gives 32 entries. The goto leaves both loops at the first match.
    /// </summary>
    static GameRun AtLevel(string level)
    {
        var completed = new List<string>();
        for (int w = 1; w <= 4; w++)
            for (int l = w == 1 ? 0 : 1; l <= 8; l++)
                if (w + "_" + l != level) completed.Add("\"" + w + "_" + l + "\"");
                else goto done;
        done:
        var run = new GameRun();
        // The profile is written before the run starts, with 1_1 and the target level unlocked, so
        // PLAY continues at the target level.
        File.WriteAllText(run.ProfileFile, "{ \"data\": { \"ProfileName\": \"Demo_Player 2.0\", \"IntTypes\": {}, \"ListTypes\": { \"LevelsCompleted\": ["
            + string.Join(",", completed) + "], \"LevelsUnlocked\": [\"1_1\", \"" + level + "\"] } } }");
        return run;
    }

    /// <summary>Job 1: 1-8 opens with Sker's cutscene: lines typed out, characters and hints from the tags, X skips, the pug runs.</summary>
    [Fact]
    public void CutsceneRunsTheStoryAndSkipsToPlay()
    {
        string log = AtLevel("1_8").FromMainMenu(Play, "wait 2", "show DialogueRunner(Clone)/DialogueCanvas", "press Jump", "wait 1",
            "press Jump", "wait 2", "show DialogueRunner(Clone)", "key X", "wait 3");
        Assert.Contains("Log: Attempting to use JSON asset for ENGLISH", log);
        Assert.Contains("Speaker = SKER", log);
        Assert.Contains("Content = SO THIS IS THE PROFESSOR'S FAMOUS PUG. HOW SMALL.", log);
        Assert.Contains("Animation: Sker Sker_Smug loop", log);
        Assert.Contains("Animation: Otis Otis_Bark loop", log);
        Assert.Contains("Content = CATCH ME IF YOU CAN, DOG.", log);
        Assert.Contains("Information = BARK AT SKER!", log);
        // The search starts after the hint, so the ship's attack has to come after the bark
        // prompt.
        Assert.Contains("Animation: SkerShip Sker_Attack", log.Substring(log.IndexOf("Information = BARK AT SKER!")));
        Assert.DoesNotContain("Exception", log);
    }

    /// <summary>Job 1: 4-8 opens with a narration line (no speaker) and goes on; with the keyboard in use beside a pad the
    /// hints take the keyboard's pictures; a controller change after the cutscene reaches no runner.</summary>
    [Fact]
    public void CutsceneShowsNarrationAndFollowsTheDeviceInUse()
    {
        // The pad is connected first and the keyboard second, so the keyboard is the device in use
        // when the cutscene shows its hints.
        string log = AtLevel("4_8").FromMainMenu("connect xbox", "connect keyboard", Play, "wait 2", "show DialogueRunner(Clone)/DialogueCanvas",
            "press Jump", "wait 2", "show DialogueRunner(Clone)/DialogueCanvas", "key X", "wait 3", "connect playstation", "wait 1");
        Assert.Contains("Content = MEOWTOPIA AT LAST. THE CITY OF CATS IS QUIET TONIGHT.", log);
        Assert.Contains("Content = YOU FOLLOWED ME ALL THE WAY TO MEOWTOPIA? STUBBORN DOG.", log);
        // Only the log from the loading of 4-8 onward is checked, which covers the cutscene and
        // the later controller change.
        string cutscene = log.Substring(log.IndexOf("Log: Loaded Level Data: 4-8"));
        Assert.Contains("Log: Keyboard connected", cutscene);
        // The PlayStation pad connects after the cutscene, and this slice runs to the end of the
        // log, so no controller message may appear even then.
        Assert.DoesNotContain("Log: controller connected", cutscene);
        // Exactly one smug animation shows the cutscene was not started twice.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(cutscene, "Animation: Sker Sker_Smug"));
        Assert.DoesNotContain("Exception", log);
    }

    /// <summary>Job 2: New game starts the tutorial 1-0; its steps show their prompts; the pug lives through the switch step
    /// and completes it; NEXT LEVEL is 1-1. On that profile PLAY continues at 1-1, level select counts no level of world 1
    /// done, and Skip leaves the tutorial for the menu, twice in one run.</summary>
    [Fact]
    public void TutorialPlayedThroughLeadsToLevelOneAndSkipLeavesItEachTime()
    {
        // A fresh GameRun has no written profile, so selecting from the menu starts a new game and
        // the tutorial.
        var run = new GameRun();
        string log = run.FromMainMenu("press MenuSelect", "wait 1.5", "press Jump", "wait 3", "show C_InGameMenus/C_Tutorial",
            "wait 20", "show C_InGameMenus/C_Tutorial", "hold Jump", "wait 0.4", "release Jump", "wait 24", "show C_InGameMenus/C_Tutorial",
            "hold Switch", "wait 0.2", "release Switch", "wait 15", "hold Jump", "wait 0.4", "release Jump", "wait 6",
            "show C_InGameMenus/C_GameCompleteMenu", "press MenuSelect", "wait 2");
        Assert.Contains("Log: Loaded Level Data: 1-0", log);
        Assert.Contains("C_Tutorial/C_GoldCoin/Text = GOLD COINS BUY HATS IN THE SHOP.", log);
        Assert.Contains("C_Tutorial/C_Spike_2/Text = PRESS JUMP TO LEAP OVER THEM!", log);
        // The switch stat has to be raised after the switch prompt appears, so the press during
        // that step is counted.
        string atSwitch = log.Substring(log.IndexOf("C_Tutorial/C_Switch_4/Text = PRESS SWITCH NOW!"));
        Assert.Contains("Stat: DPS_SIDE_002_STAT=1", atSwitch);
        // DistanceText is only shown on the game over menu, so its absence means the pug never
        // died during the tutorial.
        Assert.DoesNotContain("DistanceText", log);
        Assert.Contains("C_GameCompleteMenu/LevelTitle = Tutorial", log);
        Assert.Contains("Log: Loaded Level Data: 1-1", log);
        Assert.DoesNotContain("Exception", log);

        // The same run and profile are reused, so this script sees the progress saved by the
        // tutorial run above.
        log = run.FromMainMenu("click Canvas/C_MainMenuScreen/StartScreen/Buttons/LevelSelectButton", "wait 1", "show Canvas/C_MainMenuScreen/LevelSelect/LevelSummary",
            "press Tutorial", "wait 3", "press Skip", "wait 2", "scene", "wait 3", "key Space", "wait 3",
            "click Canvas/C_MainMenuScreen/StartScreen/Buttons/LevelSelectButton", "wait 1", "press Tutorial", "wait 3", "press Skip", "wait 2", "scene",
            "wait 3", "key Space", "wait 3", Play, "wait 1");
        // The tutorial 1-0 is not counted, so world 1 shows none of its 8 levels done.
        Assert.Contains("LevelSummary/Levels = Levels 0/8", log);
        // Each Skip has to land on the main menu, so the "scene" command reports it exactly twice.
        Assert.Equal(2, log.Split('\n').Count(l => l.Trim() == "Scene: MainMenuScene"));
        Assert.DoesNotContain("Error: Scene", log);
        Assert.Contains("Log: CONTINUING GAME FROM LEVEL 1-1", log);
    }

    /// <summary>Jobs 3 and 5: the boss fires its triggers once a run, a retry resets them, completing 1-8 unlocks BeatSker; bark and switch reach Steam.</summary>
    [Fact]
    public void BossTriggersFireOncePerRunAndBeatingItUnlocksBeatSker()
    {
        var run = AtLevel("1_8");
        string log = run.FromMainMenu(Play, "wait 2", "key X", "wait 1.5", "press Bark", "press Switch", "wait 0.5", "press Switch", "wait 10",
            "show C_InGameMenus/C_GameOverMenu", "click C_InGameMenus/C_GameOverMenu/Buttons/RetryButton", "wait 7.4",
            "hold Jump", "wait 0.4", "release Jump", "wait 10");
        // The first game over text splits the log into the first attempt and the retry.
        int retry = log.IndexOf("C_GameOverMenu/DistanceText");
        Assert.True(retry > 0);
        // Before the retry the attack and the laser fire once each, although the pug stays near
        // the boss for 10 seconds.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.Substring(0, retry), "Animation: SkerShip Sker_Attack"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.Substring(0, retry), "Laser: fire"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.Substring(retry), "Animation: SkerShip Sker_Attack"));
        Assert.Contains("Laser: fire", log.Substring(retry));
        Assert.Contains("Achievement: DPS_SIDE_003", log);
        // The two Switch presses raise the switch stat to 2.
        Assert.Contains("Stat: DPS_SIDE_002_STAT=2", log);
        Assert.Contains("Achievement: DPS_SIDE_008", log);
        // The [^\]]* part keeps the match inside the LevelsCompleted array, so 1_8 counts only
        // when it is listed there.
        Assert.Matches("\"LevelsCompleted\": \\[[^\\]]*\"1_8\"", File.ReadAllText(run.ProfileFile));
    }

    /// <summary>Issue 22: a retry from the pause menu while the boss charges its laser takes the charge glow off the boss.</summary>
    [Fact]
    public void RetryDuringTheLaserChargeLeavesNoLaserOnTheBoss()
    {
        const string Laser = "show LEVEL_DATA/LEVEL_OBJECTS/Boss/Sker/Laser";
        string log = AtLevel("1_8").FromMainMenu(Play, "wait 2", "key X", "wait 5.5", "press Pause", "wait 0.5", Laser,
            "click C_InGameMenus/C_PauseMenu/Buttons/RetryButton", "wait 1", Laser, "wait 12", Laser);
        // The first charge beam in a dump is the one taken just before clicking Retry.
        int retry = log.IndexOf("Laser/Lazor_Charge/Beam = Lazor_Charge");
        Assert.True(retry > 0);
        // Skipping 10 characters steps past that match, so only the later Laser dumps are checked
        // for a leftover beam.
        Assert.DoesNotContain("Lazor_Charge/Beam", log.Substring(retry + 10));
        // The laser still fires after the retry, so the boss's triggers work again.
        Assert.Contains("Laser: fire", log.Substring(retry));
    }

    /// <summary>Job 4: completing 4-8 plays the outro with the OUTRO playlist, then the credits.</summary>
    [Fact]
    public void FinalLevelPlaysTheOutroThenCredits()
    {
        // The final "scene" command reports the active scene once the outro and video have had
        // time to finish.
        string log = AtLevel("4_8").FromMainMenu(Play, "wait 2", "key X", "wait 1", "show C_InGameMenus/C_InGameMenuUI/ProgressBar", "wait 19", "scene");
        // 4-8 is not completed yet (3-7 is): its furthest marker starts short of the end
        Assert.DoesNotContain("ProgressBar/FurthestMarker = 1\n", log);
        // The OUTRO playlist is started on the play playlist controller before the video and
        // credits.
        Assert.Contains("Playlist: start OUTRO on MA_Prefab_Play_PlaylistController", log);
        Assert.Contains("Video: OutroVideo plays", log);
        Assert.Contains("Achievement: DPS_SIDE_009", log);
        Assert.Contains("Scene: Credits", log);
    }
}
