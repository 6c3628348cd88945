/*
 * Implements the achievement backend on Steamworks user stats. The constructor stops early when
 * SteamManager is not initialised, leaving GameID at its default. Otherwise it records the app ID
 * and starts a background loop that requests current stats every 5 seconds until Steam answers OK.
 * Each Steam request (request, store, reset) goes through a wrapper that reuses the in-flight
 * task, so overlapping callers share one Steam call. Increments and unlocks change local values
 * and then either commit immediately or schedule AutoCommit, which stores after 10 quiet seconds
 * and restarts that wait on every new deferred change.
 */
using Steamworks;
using System;
using System.Threading;
using System.Threading.Tasks;

public class SteamAchievementManager : AchievementManager
{
    /// <summary>
    /// Holds the token of the pending deferred commit; AutoCommit cancels it in order to restart
    /// the 10-second delay.
    /// </summary>
    private CancellationTokenSource _autoCommitTokenSource;

    public CGameID GameID { get; }

    /// <summary>
    /// These tasks are cached while in flight and replaced only after they complete, so concurrent
    /// calls share a single request.
    /// </summary>
    private Task<UserStatsReceived_t?> _requestStatsAsync;
    private Task<UserStatsStored_t?> _storeStatsAsync;
    private Task<UserStatsStored_t?> _resetStatsAsync;

    public SteamAchievementManager()
    {
        if (!SteamManager.Initialized)
        {
            AchievementLogger.LogMessage("SteamManager is not initialised!");
            // Returning here skips Initialize, so no stats are requested at startup and GameID
            // stays at its default.
            return;
        }
        GameID = new CGameID(SteamUtils.GetAppID());
        AchievementLogger.LogMessage($"SteamManager correctly initialised, app ID: {GameID.AppID().m_AppId}");

        Initialize();
    }

    /// <summary>
    /// This async void method runs fire-and-forget from the constructor. The loop ends only on an
    /// OK result; a null result, meaning the request was rejected, also leads to another attempt
    /// after 5 seconds.
    /// </summary>
    private async void Initialize()
    {
        AchievementLogger.LogMessage("Fetching initial achievements data.");
        while (true)
        {
            var requestCurrentStatsResult = await RequestStatsAsync();
            if (requestCurrentStatsResult?.m_eResult == EResult.k_EResultOK)
            {
                break;
            }

            AchievementLogger.LogError("Fetching initial achievements data failed, retrying in 5 seconds.");
            await Task.Delay(5000);
        }
    }

    /// <summary>
    /// Both failure kinds become false: null means StoreStats was rejected or Steam was not
    /// initialised, and a non-OK result means Steam answered with an error.
    /// </summary>
    public async Task<bool> TryStoreStatsAsync()
    {
        var result = await StoreStatsAsync();
        if (result == null)
        {
            AchievementLogger.LogError("StoreStats failed!");
            return false;
        }

        if (result.Value.m_eResult != EResult.k_EResultOK)
        {
            AchievementLogger.LogError($"StoreStats failed! {result.Value.m_eResult}");
            return false;
        }

        AchievementLogger.LogMessage($"StoreStats completed!");
        return true;
    }

    public Task<UserStatsReceived_t?> RequestStatsAsync()
    {
        // Example: two calls made while a request is pending return the same task, and a call made
        // after it finished starts a new request.
        if (_requestStatsAsync == null || _requestStatsAsync.IsCompleted)
        {
            _requestStatsAsync = RequestStatsAsyncInternal(GameID);
        }

        return _requestStatsAsync;
    }

    public Task<UserStatsStored_t?> StoreStatsAsync()
    {
        if (_storeStatsAsync == null || _storeStatsAsync.IsCompleted)
        {
            _storeStatsAsync = StoreStatsAsyncInternal(GameID);
        }

        return _storeStatsAsync;
    }

    public Task<UserStatsStored_t?> ResetStatsAsync()
    {
        if (_resetStatsAsync == null || _resetStatsAsync.IsCompleted)
        {
            _resetStatsAsync = ResetAsyncInternal(GameID);
        }

        return _resetStatsAsync;
    }

    /// <summary>
    /// Reads the current value, returns true unchanged if it already equals Max, raises a value
    /// below Min up to Min, adds step, clamps the sum to Max and writes it back. With Min 0, Max
    /// 500 and a current value of 498, a step of 5 gives 503, which is clamped to 500. Returns
    /// false for non-stat definitions or when Steam is not initialised.
    /// </summary>
    public override async Task<bool> IncrementStatAsync(AchievementDefinition achievementDefinition, int step = 1, bool commit = true)
    {
        if (!SteamManager.Initialized)
        {
            return false;
        }

        if (!achievementDefinition.IsStat)
        {
            return false;
        }

        if (SteamUserStats.GetStat(achievementDefinition.NativeId, out int currentValue))
        {
            var range = achievementDefinition.Range.Value;
            // Only exact equality returns early; a value above Max still passes through the clamp
            // below.
            if (currentValue == range.Max)
            {
                return true;
            }

            if (currentValue < range.Min)
            {
                currentValue = range.Min;
            }

            currentValue += step;
            if (currentValue > range.Max)
            {
                currentValue = range.Max;
            }

            if (SteamUserStats.SetStat(achievementDefinition.NativeId, currentValue))
            {
                AchievementLogger.LogMessage($"Set stat {achievementDefinition.NativeId} to {currentValue}");
                if (commit)
                {
                    // ConfigureAwait(true) resumes on the captured context, which is Unity's main
                    // thread when the call started there.
                    return await CommitAsync().ConfigureAwait(true);
                }
                else
                {
                    // The new value stays local to the Steam client until AutoCommit stores it.
                    AutoCommit();
                    return true;
                }
            }
            else
            {
                AchievementLogger.LogError($"Failed to set stat {achievementDefinition.NativeId}");
            }
        }
        else
        {
            AchievementLogger.LogError($"Failed to get stat {achievementDefinition.NativeId}");
        }

        return false;
    }

    /// <summary>
    /// Only non-stat definitions can be unlocked. The base class declares commit = true, but this
    /// override gives no default, so calls made through AchievementManager get true while calls
    /// typed as SteamAchievementManager must pass commit.
    /// </summary>
    public override async Task<bool> UnlockAchievementAsync(AchievementDefinition definition, bool commit)
    {
        if (!SteamManager.Initialized)
        {
            return false;
        }

        if (definition.IsStat)
        {
            return false;
        }

        if (SteamUserStats.SetAchievement(definition.NativeId))
        {
            if (commit)
            {
                return await CommitAsync().ConfigureAwait(true);
            }
            else
            {
                AutoCommit();
                return true;
            }
        }
        else
        {
            AchievementLogger.LogError($"Failed to unlock {definition.NativeId}");
        }

        return false;
    }

    /// <summary>
    /// Each call cancels the previous timer and starts a new 10-second one, so a burst of deferred
    /// changes ends in a single store 10 seconds after the last change. Cancellation is caught
    /// silently and other exceptions have their stack trace logged.
    /// </summary>
    private async void AutoCommit()
    {
        _autoCommitTokenSource?.Cancel();
        _autoCommitTokenSource = new CancellationTokenSource();
        try
        {
            await Task.Delay(10 * 1000, _autoCommitTokenSource.Token).ConfigureAwait(true);
            // This call is not awaited; its outcome is only logged inside CommitAsync.
            CommitAsync();
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.StackTrace);
        }
    }

    public override async Task<bool> CommitAsync()
    {
        AchievementLogger.LogMessage("Storing achievements.");
        var storeStatsSuccess = await TryStoreStatsAsync().ConfigureAwait(true);
        if (!storeStatsSuccess)
        {
            AchievementLogger.LogError("Store achievements failed.");
        }
        else
        {
            AchievementLogger.LogMessage("Stored achievements.");
        }

        return storeStatsSuccess;
    }

    /// <summary>
    /// A null result covers a rejected reset or uninitialised Steam; otherwise success means Steam
    /// reported OK.
    /// </summary>
    public override async Task<bool> ResetAllAchievementsAsync()
    {
        var resetStatsResult = await ResetStatsAsync().ConfigureAwait(true);
        if (resetStatsResult == null)
        {
            return false;
        }
        return resetStatsResult.Value.m_eResult == EResult.k_EResultOK;
    }

    /// <summary>
    /// Registers a Steam callback filtered to this game's ID, issues the request, then yields
    /// repeatedly until the callback fills result. The using declaration disposes the callback on
    /// exit. If Steam rejects the request, the method returns null at once.
    /// </summary>
    private static async Task<UserStatsReceived_t?> RequestStatsAsyncInternal(CGameID thisGameId)
    {
        if (!SteamManager.Initialized)
        {
            return null;
        }

        UserStatsReceived_t? result = null;
        using var callback = Callback<UserStatsReceived_t>.Create((callbackResult) =>
        {
            if (callbackResult.m_nGameID != (ulong)thisGameId)
            {
                return;
            }

            result = callbackResult;
        });
        if (!SteamUserStats.RequestCurrentStats())
        {
            AchievementLogger.LogError($"RequestCurrentStats failed!");
            callback.Dispose();
            return null;
        }

        while (result == null)
        {
            await Task.Yield();
        }

        return result;
    }

    /// <summary>
    /// Follows the same pattern as RequestStatsAsyncInternal, using StoreStats and its
    /// UserStatsStored_t callback.
    /// </summary>
    private static async Task<UserStatsStored_t?> StoreStatsAsyncInternal(CGameID thisGameId)
    {
        if (!SteamManager.Initialized)
        {
            return null;
        }

        UserStatsStored_t? result = null;
        using var callback = Callback<UserStatsStored_t>.Create((callbackResult) =>
        {
            if (callbackResult.m_nGameID != (ulong)thisGameId)
            {
                return;
            }

            result = callbackResult;
        });
        if (!SteamUserStats.StoreStats())
        {
            AchievementLogger.LogError($"StoreStats failed!");
            callback.Dispose();
            return null;
        }

        while (result == null)
        {
            await Task.Yield();
        }

        return result;
    }

    /// <summary>
    /// Follows the same pattern for ResetAllStats, whose true argument also resets achievements;
    /// completion arrives as a UserStatsStored_t callback.
    /// </summary>
    private static async Task<UserStatsStored_t?> ResetAsyncInternal(CGameID thisGameId)
    {
        if (!SteamManager.Initialized)
        {
            return null;
        }

        UserStatsStored_t? result = null;
        using var callback = Callback<UserStatsStored_t>.Create((callbackResult) =>
        {
            if (callbackResult.m_nGameID != (ulong)thisGameId)
            {
                return;
            }

            result = callbackResult;
        });
        if (!SteamUserStats.ResetAllStats(true))
        {
            AchievementLogger.LogError($"ResetAllStats failed!");
            callback.Dispose();
            return null;
        }

        while (result == null)
        {
            await Task.Yield();
        }

        return result;
    }
}
