using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The player's progress and settings. Everything lives in PlayerProfileData by name, except the
/// furthest distances, so SaveLoad writes both to the profile's JSON file.
/// Levels are kept as "world_level" text, for example "2_7"; level 0 is the tutorial.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class PlayerProfile
{
    public static PlayerProfile activeProfile;

    private const int WorldCount = 5;
    private static readonly string[] hatFiles = { "generic", "world_1", "world_2", "world_3", "world_4" };
    private static readonly string[] worldCoinKeys =
    {
        "TotalWorldOneCoinsCollected", "TotalWorldTwoCoinsCollected",
        "TotalWorldThreeCoinsCollected", "TotalWorldFourCoinsCollected"
    };

    [JsonProperty]
    private PlayerProfileData data;

    /// <summary>
    /// Furthest x reached past the level start, [world - 1][level - 1], 5 worlds of 8 levels.
    /// </summary>
    [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
    public List<List<float>> FurthestDistancePerLevel;

    /// <summary>
    /// A blank profile with the starting values; it is not made the active one.
    /// </summary>
    public PlayerProfile()
    {
        data = new PlayerProfileData();

        string[] stats =
        {
            "TotalJumps", "TotalSwitches", "TotalDeaths", "TotalDistance", "TotalPlaytime",
            "TotalGenericCoinsCollected", "TotalCoinsSpent", "TotalPurpleCoinsCollected",
            "TotalPurpleCoinsSpent", "TotalWorldsComplete", "CurrentCoinsBalance",
            "CurrentPurpleCoinsBalance", "GameStarted", "CurrentWorld", "CurrentLevel"
        };
        foreach (string stat in stats)
        {
            data.IntTypes[stat] = 0;
        }
        foreach (string key in worldCoinKeys)
        {
            data.IntTypes[key] = 0;
        }

        // No hat is worn until one is equipped.
        data.IntTypes["CurrentHatEquipped"] = -1;
        data.IntTypes["CurrentWorldHatEquipped"] = -1;
        data.IntTypes["CurrentLanguage"] = (int)LocalisationManager.LANGUAGE.ENGLISH;
        data.IntTypes["MusicVolume"] = 100;
        data.IntTypes["SoundVolume"] = 100;

        string[] lists = { "LevelsCompleted", "LevelsCompletedDeathless", "LevelsUnlocked", "HatsOwned", "HatsUnlocked", "PurpleCoinsCollected" };
        foreach (string list in lists)
        {
            data.ListTypes[list] = new List<string>();
        }

        // The first level of the first world is open from the start.
        data.ListTypes["LevelsUnlocked"].Add(LevelKey(1, 1));

        FurthestDistancePerLevel = new List<List<float>>();
        for (int i = 0; i < WorldCount; i++)
        {
            FurthestDistancePerLevel.Add(new List<float>(new float[LevelsPerWorld]));
        }
    }

    /// <summary>
    /// A new profile with the starting values, made the active one unless it is temporary.
    /// </summary>
    public PlayerProfile(string name, bool isTemporary = false) : this()
    {
        data.ProfileName = name;

        if (!isTemporary)
        {
            activeProfile = this;
        }
    }

    // -- DATA -- \\

    public string ProfileName
    {
        get { return data.ProfileName; }
    }

    /// <summary>
    /// Brings the totals that are counted from the lists up to date before handing the data out.
    /// </summary>
    public PlayerProfileData GetPlayerProfileData()
    {
        data.IntTypes["TotalPurpleCoinsCollected"] = PurpleCoinsCollected.Count;
        for (int i = 0; i < worldCoinKeys.Length; i++)
        {
            data.IntTypes[worldCoinKeys[i]] = GetPurpleCoinsCollectedFromWorld(i + 1);
        }

        int worldsComplete = 0;
        for (int world = 1; world <= WorldCount; world++)
        {
            int complete = 0;
            for (int level = 1; level <= LevelsPerWorld; level++)
            {
                if (HasCompletedLevel(world, level))
                {
                    complete++;
                }
            }
            if (complete == LevelsPerWorld)
            {
                worldsComplete++;
            }
        }
        data.IntTypes["TotalWorldsComplete"] = worldsComplete;

        return data;
    }

    private int GetInt(string key)
    {
        int value;
        return data.IntTypes.TryGetValue(key, out value) ? value : 0;
    }

    private void SetInt(string key, int value)
    {
        data.IntTypes[key] = value;
    }

    private List<string> GetList(string key)
    {
        List<string> list;
        if (!data.ListTypes.TryGetValue(key, out list) || list == null)
        {
            list = new List<string>();
            data.ListTypes[key] = list;
        }
        return list;
    }

    private static string LevelKey(int world, int level)
    {
        return string.Format("{0}_{1}", world, level);
    }

    // -- STATS -- \\

    public int GameStarted
    {
        get { return GetInt("GameStarted"); }
        set { SetInt("GameStarted", value); }
    }

    public int TotalJumps
    {
        get { return GetInt("TotalJumps"); }
        set { SetInt("TotalJumps", value); }
    }

    public int TotalSwitches
    {
        get { return GetInt("TotalSwitches"); }
        set { SetInt("TotalSwitches", value); }
    }

    public int TotalDeaths
    {
        get { return GetInt("TotalDeaths"); }
        set { SetInt("TotalDeaths", value); }
    }

    public int TotalDistance
    {
        get { return GetInt("TotalDistance"); }
        set { SetInt("TotalDistance", value); }
    }

    // -- SETTINGS -- \\

    /// <summary>
    /// Volumes are 0 to 100; the F versions are the 0 to 1 values MasterAudio takes.
    /// </summary>
    public int MusicVolume
    {
        get { return GetInt("MusicVolume"); }
        set { SetInt("MusicVolume", value); }
    }

    public int SoundVolume
    {
        get { return GetInt("SoundVolume"); }
        set { SetInt("SoundVolume", value); }
    }

    public float FMusicVolume
    {
        get { return MusicVolume / 100f; }
    }

    public float FSoundVolume
    {
        get { return SoundVolume / 100f; }
    }

    public LocalisationManager.LANGUAGE CurrentLanguage
    {
        get { return (LocalisationManager.LANGUAGE)GetInt("CurrentLanguage"); }
        set { SetInt("CurrentLanguage", (int)value); }
    }

    // -- COINS -- \\

    /// <summary>
    /// Gold coins: the balance is what was collected less what was spent.
    /// </summary>
    public int CurrentCoinsBalance
    {
        get { return GetInt("CurrentCoinsBalance"); }
    }

    public int TotalGenericCoinsCollected
    {
        get { return GetInt("TotalGenericCoinsCollected"); }
    }

    public int TotalCoinsSpent
    {
        get { return GetInt("TotalCoinsSpent"); }
        set { SetInt("TotalCoinsSpent", value); }
    }

    /// <summary>
    /// Changes the gold balance; a positive amount is coins collected and also counts toward the
    /// collected total.
    /// </summary>
    public void AddCoinBalance(int amount)
    {
        SetInt("CurrentCoinsBalance", CurrentCoinsBalance + amount);
        if (amount > 0)
        {
            SetInt("TotalGenericCoinsCollected", TotalGenericCoinsCollected + amount);
        }
    }

    public void UpdateCoinBalance()
    {
        SetInt("CurrentCoinsBalance", TotalGenericCoinsCollected - TotalCoinsSpent);
    }

    /// <summary>
    /// Ids of the purple coins banked so far; ids start with their world number ("2_5_1").
    /// </summary>
    public List<string> PurpleCoinsCollected
    {
        get { return GetList("PurpleCoinsCollected"); }
    }

    public int CurrentPurpleCoinsBalance
    {
        get { return GetInt("CurrentPurpleCoinsBalance"); }
        set { SetInt("CurrentPurpleCoinsBalance", value); }
    }

    public int TotalPurpleCoinsSpent
    {
        get { return GetInt("TotalPurpleCoinsSpent"); }
        set { SetInt("TotalPurpleCoinsSpent", value); }
    }

    public int GetPurpleCoinsCollectedFromWorld(int world)
    {
        int count = 0;
        foreach (string id in PurpleCoinsCollected)
        {
            int digits = 0;
            while (digits < id.Length && char.IsDigit(id[digits]))
            {
                digits++;
            }

            if (digits > 0 && int.Parse(id.Substring(0, digits)) == world)
            {
                count++;
            }
        }
        return count;
    }

    // -- HATS -- \\

    public List<string> HatsOwned
    {
        get { return GetList("HatsOwned"); }
        set { data.ListTypes["HatsOwned"] = value; }
    }

    public List<string> HatsUnlocked
    {
        get { return GetList("HatsUnlocked"); }
        set { data.ListTypes["HatsUnlocked"] = value; }
    }

    /// <summary>
    /// The equipped hat is an index into a world's hat file (world 0 is the generic hats); -1 is
    /// no hat.
    /// </summary>
    public int CurrentHatEquipped
    {
        get { return GetInt("CurrentHatEquipped"); }
        set { SetInt("CurrentHatEquipped", value); }
    }

    public int CurrentWorldHatEquipped
    {
        get { return GetInt("CurrentWorldHatEquipped"); }
        set { SetInt("CurrentWorldHatEquipped", value); }
    }

    public bool HatIsOwned(string hatName)
    {
        return HatsOwned.Contains(hatName);
    }

    public void BuyHat(string hatName)
    {
        if (!HatsOwned.Contains(hatName))
        {
            HatsOwned.Add(hatName);
        }
    }

    public void UnlockHat(string hatName)
    {
        if (!HatsUnlocked.Contains(hatName))
        {
            HatsUnlocked.Add(hatName);
        }
    }

    /// <summary>
    /// Counts the hats in every hat file, the generic ones included.
    /// </summary>
    public int TotalHats()
    {
        int total = 0;
        foreach (string file in hatFiles)
        {
            List<HatData> hats = HatLoader.LoadHatData(file);
            if (hats != null)
            {
                total += hats.Count;
            }
        }
        return total;
    }

    // -- LEVELS -- \\

    public int LevelsPerWorld
    {
        get { return 8; }
    }

    public List<string> LevelsCompleted
    {
        get { return GetList("LevelsCompleted"); }
    }

    public int CurrentWorld
    {
        get { return GetInt("CurrentWorld"); }
    }

    public int CurrentLevel
    {
        get { return GetInt("CurrentLevel"); }
    }

    public string GetWorldName(int worldIndex)
    {
        return ((LEVEL_WORLD)(worldIndex + 1)).ToString();
    }

    public void SetCurrentLevel(int world, int level)
    {
        SetInt("CurrentWorld", world);
        SetInt("CurrentLevel", level);
    }

    public bool HasCompletedLevel(int world, int level)
    {
        return LevelsCompleted.Contains(LevelKey(world, level));
    }

    public bool HasCompletedLevelDeathless(int world, int level)
    {
        return GetList("LevelsCompletedDeathless").Contains(LevelKey(world, level));
    }

    public bool HasUnlockedLevel(int world, int level)
    {
        return GetList("LevelsUnlocked").Contains(LevelKey(world, level));
    }

    public bool CanPlayLevel(int world, int level)
    {
        return HasCompletedLevel(world, level) || HasUnlockedLevel(world, level);
    }

    public void SetLevelUnlocked(int world, int level)
    {
        if (!HasUnlockedLevel(world, level))
        {
            GetList("LevelsUnlocked").Add(LevelKey(world, level));
        }
    }

    /// <summary>
    /// The tutorial (level 0) is not one of a world's levels and is not recorded.
    /// </summary>
    public void SetLevelCompleteDeathless(int world, int level)
    {
        if (level > 0 && !HasCompletedLevelDeathless(world, level))
        {
            GetList("LevelsCompletedDeathless").Add(LevelKey(world, level));
        }
    }

    /// <summary>
    /// Records the current level as complete and can open the one after it: the next level of the
    /// world, or the first of the next world after the last. The tutorial (1_0) only opens 1-1.
    /// </summary>
    public void CompleteCurrentLevel(bool unlockNext)
    {
        int world = CurrentWorld;
        int level = CurrentLevel;

        if (!HasCompletedLevel(world, level))
        {
            LevelsCompleted.Add(LevelKey(world, level));
        }

        if (!unlockNext)
        {
            return;
        }

        if (level < LevelsPerWorld)
        {
            SetLevelUnlocked(world, level + 1);
        }
        else if (world < WorldCount)
        {
            SetLevelUnlocked(world + 1, 1);
        }
    }

    /// <summary>
    /// The first open level, in world then level order, that is not complete yet. The values
    /// passed in stay when every open level is complete.
    /// </summary>
    public void GetNextAvailableLevelToPlay(ref int world, ref int level)
    {
        for (int w = 1; w <= WorldCount; w++)
        {
            for (int l = 1; l <= LevelsPerWorld; l++)
            {
                if (HasUnlockedLevel(w, l) && !HasCompletedLevel(w, l))
                {
                    world = w;
                    level = l;
                    return;
                }
            }
        }
    }
}
