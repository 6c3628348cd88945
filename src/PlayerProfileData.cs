using System.Collections.Generic;

/// <summary>
/// The saved values of a player profile: counters and settings by name in IntTypes, and lists of
/// ids (levels as "world_level", hat names, purple coin ids) by name in ListTypes.
/// </summary>
[System.Serializable]
public class PlayerProfileData
{
    public string ProfileName;
    public Dictionary<string, int> IntTypes = new Dictionary<string, int>();
    public Dictionary<string, List<string>> ListTypes = new Dictionary<string, List<string>>();
}
