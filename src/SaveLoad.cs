using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads and writes player profiles as JSON files named after the profile, in
/// Application.persistentDataPath.
/// </summary>
public class SaveLoad : MonoBehaviour
{
    private static string ProfilePath(string profileName)
    {
        return Path.Combine(Application.persistentDataPath, profileName + ".json");
    }

    /// <summary>
    /// Loads the named profile and makes it the active one. Leaves profile null when none is saved
    /// or the file can't be read.
    /// </summary>
    public static void LoadPlayerProfile(ref PlayerProfile profile, string profileName)
    {
        profile = null;

        string path = ProfilePath(profileName);
        if (!File.Exists(path))
        {
            return;
        }

        try
        {
            profile = JsonConvert.DeserializeObject<PlayerProfile>(File.ReadAllText(path));
        }
        catch (JsonException e)
        {
            Debug.LogWarningFormat("Failed to read the player profile {0}: {1}", path, e.Message);
            profile = null;
        }

        if (profile != null)
        {
            PlayerProfile.activeProfile = profile;
        }
    }

    public static void SaveActivePlayerProfile()
    {
        PlayerProfile profile = PlayerProfile.activeProfile;
        if (profile == null)
        {
            return;
        }

        // Refreshes the counted totals so the file matches what the profile screen shows.
        profile.GetPlayerProfileData();

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(ProfilePath(profile.ProfileName), JsonConvert.SerializeObject(profile, Formatting.Indented));
    }
}
