using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Counts the coins picked up in the running level and hands them to the profile when the level is
/// completed. Gold picked up is lost on a retry, because the gold coins come back; purple coins
/// stay collected for the whole level session.
/// Purple coin ids are "world_level_index", the index counting the level's purple coins from left
/// to right from 0, so the last digit is also the coin's icon in the HUD.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public static CoinManager instance;

    /// <summary>
    /// Both carry the new value to show: the gold balance, and the purple coins of this level that
    /// are collected.
    /// </summary>
    public static UnityEvent<int> goldCoinChangedEvent = new UnityEvent<int>();
    public static UnityEvent<int> purpleCoinChangedEvent = new UnityEvent<int>();

    public InGameCoinUI InGameCoinUI;

    /// <summary>
    /// Ids picked up in this level session and not yet recorded in the profile.
    /// </summary>
    public List<string> PurpleCoinsCollected = new List<string>();

    /// <summary>
    /// Ids of this level's purple coins that the profile already holds.
    /// </summary>
    public List<string> PurpleCoinsBanked = new List<string>();

    private List<SpecialCoin> purpleCoins = new List<SpecialCoin>();
    private int goldCoinsCollected;

    private void Awake()
    {
        instance = this;

        // The events are static, so the HUD of a scene loaded earlier would still be listening.
        goldCoinChangedEvent.RemoveAllListeners();
        purpleCoinChangedEvent.RemoveAllListeners();
    }

    private void OnEnable()
    {
        LevelDataEventManager.OnRuntimeLevelLoaded += OnRuntimeLevelLoaded;
        LevelDataEventManager.OnPlayerSpawned += OnPlayerSpawned;
        LevelDataEventManager.OnRuntimeLevelRestarted += OnRuntimeLevelRestarted;
        LevelDataEventManager.OnCheckpointTriggered += BankPurpleCoins;
    }

    private void OnDisable()
    {
        LevelDataEventManager.OnRuntimeLevelLoaded -= OnRuntimeLevelLoaded;
        LevelDataEventManager.OnPlayerSpawned -= OnPlayerSpawned;
        LevelDataEventManager.OnRuntimeLevelRestarted -= OnRuntimeLevelRestarted;
        LevelDataEventManager.OnCheckpointTriggered -= BankPurpleCoins;
    }

    private void OnRuntimeLevelLoaded(int world, int level, LevelSceneData sceneData)
    {
        goldCoinsCollected = 0;
        PurpleCoinsCollected.Clear();
        PurpleCoinsBanked.Clear();

        purpleCoins = new List<SpecialCoin>();
        foreach (GameObject c in GameObject.FindGameObjectsWithTag("Coin"))
        {
            if (c.GetComponent<SpecialCoin>())
            {
                purpleCoins.Add(c.GetComponent<SpecialCoin>());
            }
        }
        purpleCoins.Sort((SpecialCoin a, SpecialCoin b) => a.transform.position.x.CompareTo(b.transform.position.x));

        for (int i = 0; i < purpleCoins.Count; i++)
        {
            // Ids given in the scene are kept.
            if (string.IsNullOrEmpty(purpleCoins[i].coinID))
            {
                purpleCoins[i].coinID = string.Format("{0}_{1}_{2}", world, level, i);
            }

            if (PlayerProfile.activeProfile != null && PlayerProfile.activeProfile.PurpleCoinsCollected.Contains(purpleCoins[i].coinID))
            {
                PurpleCoinsBanked.Add(purpleCoins[i].coinID);
            }
        }
    }

    /// <summary>
    /// The HUD has started by the time the player spawns, so it is brought up to date here.
    /// </summary>
    private void OnPlayerSpawned()
    {
        goldCoinChangedEvent.Invoke(GetGoldCoinBalance());
        purpleCoinChangedEvent.Invoke(GetPurpleCoinBalance());
    }

    private void OnRuntimeLevelRestarted(int world, int level, LevelSceneData sceneData)
    {
        goldCoinsCollected = 0;
        goldCoinChangedEvent.Invoke(GetGoldCoinBalance());
    }

    public void OnGoldCoinCollected()
    {
        goldCoinsCollected++;
        goldCoinChangedEvent.Invoke(GetGoldCoinBalance());
    }

    public void OnPurpleCoinCollected(string id)
    {
        if (!PurpleCoinsCollected.Contains(id))
        {
            PurpleCoinsCollected.Add(id);
        }
        purpleCoinChangedEvent.Invoke(GetPurpleCoinBalance());
    }

    public int PurpleCoinsCount()
    {
        return purpleCoins.Count;
    }

    public List<SpecialCoin> GetPurpleCoins()
    {
        return purpleCoins;
    }

    /// <summary>
    /// index is the coin's place in GetPurpleCoins.
    /// </summary>
    public bool HasBeenBanked(int index)
    {
        return index >= 0 && index < purpleCoins.Count && PurpleCoinsBanked.Contains(purpleCoins[index].coinID);
    }

    /// <summary>
    /// The profile's gold plus what was picked up in this run of the level.
    /// </summary>
    public int GetGoldCoinBalance()
    {
        int balance = goldCoinsCollected;
        if (PlayerProfile.activeProfile != null)
        {
            balance += PlayerProfile.activeProfile.CurrentCoinsBalance;
        }
        return balance;
    }

    /// <summary>
    /// How many of this level's purple coins are collected, now or on an earlier visit.
    /// </summary>
    public int GetPurpleCoinBalance()
    {
        int count = PurpleCoinsBanked.Count;
        foreach (string id in PurpleCoinsCollected)
        {
            if (!PurpleCoinsBanked.Contains(id))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// A checkpoint banks the purple coins picked up so far: they go into the profile, which the
    /// checkpoint then saves, and are kept whatever happens later in the level.
    /// </summary>
    private void BankPurpleCoins()
    {
        PlayerProfile profile = PlayerProfile.activeProfile;
        if (profile == null)
        {
            return;
        }

        foreach (string id in PurpleCoinsCollected)
        {
            if (!profile.PurpleCoinsCollected.Contains(id))
            {
                profile.PurpleCoinsCollected.Add(id);
                profile.CurrentPurpleCoinsBalance += 1;
            }

            if (!PurpleCoinsBanked.Contains(id))
            {
                PurpleCoinsBanked.Add(id);
            }
        }
        PurpleCoinsCollected.Clear();
        purpleCoinChangedEvent.Invoke(GetPurpleCoinBalance());
    }

    /// <summary>
    /// Moves this run's coins into the profile. A purple coin is paid for only the first time its
    /// id reaches the profile. Calling it again records nothing twice.
    /// </summary>
    public void RecordProgress()
    {
        PlayerProfile profile = PlayerProfile.activeProfile;
        if (profile == null)
        {
            return;
        }

        profile.AddCoinBalance(goldCoinsCollected);
        goldCoinsCollected = 0;

        BankPurpleCoins();
    }
}
