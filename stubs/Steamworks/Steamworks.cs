// Stand-in for Steamworks.NET (Valve's Steam API; Steam is not on this machine): stats and achievements
// live in memory for this run. Requests answer through callbacks that wait in a queue until
// SteamAPI.RunCallbacks (called by SteamManager each frame) hands them to the registered Callback<T>s.
// Each unlock prints "Achievement: NAME" and each stat change "Stat: NAME=VALUE".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public struct CGameID
    {
        public ulong m_GameID;

        // A plain app's game id is its app id in the low 24 bits.
        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId & 0xFFFFFFu;
        }

        public AppId_t AppID()
        {
            return new AppId_t((uint)(m_GameID & 0xFFFFFFu));
        }

        public static explicit operator ulong(CGameID gameID)
        {
            return gameID.m_GameID;
        }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public static class SteamAPI
    {
        private static readonly Queue<Action> pending = new Queue<Action>();

        internal static void Post(Action deliver)
        {
            pending.Enqueue(deliver);
        }

        /// <summary>
        /// Delivers the callbacks queued before this call; ones they queue wait for the next call.
        /// </summary>
        public static void RunCallbacks()
        {
            Action[] due = pending.ToArray();
            pending.Clear();
            foreach (Action deliver in due)
            {
                deliver();
            }
        }
    }

    /// <summary>
    /// Registered from Create until Dispose; receives every T that RunCallbacks delivers meanwhile.
    /// </summary>
    public sealed class Callback<T> : IDisposable
    {
        private static readonly List<Callback<T>> registered = new List<Callback<T>>();
        private readonly Action<T> func;

        private Callback(Action<T> func)
        {
            this.func = func;
        }

        public static Callback<T> Create(Action<T> func)
        {
            var callback = new Callback<T>(func);
            registered.Add(callback);
            return callback;
        }

        public void Dispose()
        {
            registered.Remove(this);
        }

        internal static void Dispatch(T result)
        {
            foreach (Callback<T> listener in registered.ToArray())
            {
                listener.func(result);
            }
        }
    }

    public static class SteamUtils
    {
        // The stand-in runs as app 480, Valve's public test app.
        public static AppId_t GetAppID()
        {
            return new AppId_t(480);
        }
    }

    /// <summary>
    /// As in Steam, nothing can be read or written until RequestCurrentStats' answer has been delivered.
    /// Any stat name reads 0 until set (the app's stat list is not known here).
    /// </summary>
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        private static readonly HashSet<string> achievements = new HashSet<string>();
        private static bool received;

        private static ulong GameID => (ulong)new CGameID(SteamUtils.GetAppID());

        public static bool RequestCurrentStats()
        {
            SteamAPI.Post(() =>
            {
                received = true;
                Callback<UserStatsReceived_t>.Dispatch(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            });
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            stats.TryGetValue(pchName, out pData);
            return received;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!received)
            {
                return false;
            }
            if (stats.TryGetValue(pchName, out int old) && old == nData)
            {
                return true;
            }
            stats[pchName] = nData;
            HostLog.Print("Stat", pchName + "=" + nData);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!received)
            {
                return false;
            }
            if (!achievements.Add(pchName))
            {
                return true;
            }
            HostLog.Print("Achievement", pchName);
            return true;
        }

        public static bool StoreStats()
        {
            if (!received)
            {
                return false;
            }
            PostStored();
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!received)
            {
                return false;
            }
            stats.Clear();
            if (bAchievementsToo)
            {
                achievements.Clear();
            }
            PostStored();
            return true;
        }

        private static void PostStored()
        {
            SteamAPI.Post(() => Callback<UserStatsStored_t>.Dispatch(new UserStatsStored_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK }));
        }
    }
}
