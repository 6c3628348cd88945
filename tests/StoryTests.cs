// Issue 5: cutscenes, tutorial, boss and final levels, and achievements through the Steam stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class SteamAchievementTests
{
    [Fact]
    public void StatsClampCommitAutoCommitAndReset()
    {
        var lines = new List<string>();
        var output = HostLog.Output;
        var context = SynchronizationContext.Current;
        HostLog.Output = s => { lock (lines) lines.Add(s); };
        try
        {
            Engine.Reset();
            Engine.RegisterScene("Empty", () => { });
            Engine.Boot(typeof(SplashScreen).Assembly, "Empty");
            var steam = AchievementManager.Instance;
            bool Done(Task<bool> t) { for (int i = 0; i < 50 && !t.IsCompleted; i++) Engine.Step(); return t.Result; }
            int Count(string line) { lock (lines) return lines.Count(l => l == line); }

            Engine.Step();
            Assert.True(Done(steam.UnlockAchievementAsync(AchievementDefinition.BeatSker)));
            Assert.False(Done(steam.UnlockAchievementAsync(AchievementDefinition.PurchaseHats)));
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.PurchaseHats, 4)));
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.PurchaseHats, 3)));
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.PurchaseHats)));
            Assert.False(Done(steam.IncrementStatAsync(AchievementDefinition.BeatSker)));
            Assert.Equal(new[] { "Achievement: DPS_SIDE_008", "Stat: DPS_SIDE_004_STAT=4", "Stat: DPS_SIDE_004_STAT=5" },
                lines.Where(l => l.StartsWith("Achievement:") || l.StartsWith("Stat:")));
            Assert.Equal(3, Count("Log: StoreStats completed!"));

            // Uncommitted changes are stored once, 10 seconds (real time, as Task.Delay) after the last.
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.SwitchDimension, 1, commit: false)));
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.SwitchDimension, 1, commit: false)));
            Assert.Contains("Stat: DPS_SIDE_002_STAT=2", lines);
            var clock = Stopwatch.StartNew();
            while (Count("Log: StoreStats completed!") == 3 && clock.Elapsed.TotalSeconds < 15) { Engine.Step(); Thread.Sleep(20); }
            for (int i = 0; i < 100; i++) Engine.Step();
            Assert.InRange(clock.Elapsed.TotalSeconds, 9, 15);
            Assert.Equal(4, Count("Log: StoreStats completed!"));

            Assert.True(Done(steam.ResetAllAchievementsAsync()));
            Assert.True(Done(steam.UnlockAchievementAsync(AchievementDefinition.BeatSker)));
            Assert.True(Done(steam.IncrementStatAsync(AchievementDefinition.PurchaseHats)));
            Assert.Equal(2, Count("Achievement: DPS_SIDE_008"));
            Assert.Contains("Stat: DPS_SIDE_004_STAT=1", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("Error:") || l.StartsWith("Exception:"));
        }
        finally
        {
            HostLog.Output = output;
            SynchronizationContext.SetSynchronizationContext(context);
            Engine.Reset();
        }
    }
}
