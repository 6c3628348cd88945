/*
 * Makes sure a player profile exists at start. If none is active, it loads the demo profile by its
 * fixed name, and creates and saves a new one if loading leaves the profile null.
 */
using UnityEngine;

public class InitProfile : MonoBehaviour
{
    void Start ()
    {
        InitPlayerProfile();
    }

    void Awake()
    {

    }

    void InitPlayerProfile()
    {
        // if there is an active player profile
        if(PlayerProfile.activeProfile != null)
        {
            // An already active profile is left as it is, so loading runs only once per session.
            return;
        }

        string ProfileName = "Demo_Player 2.0";
        PlayerProfile profile = null;
        SaveLoad.LoadPlayerProfile(ref profile, ProfileName);
        if (profile == null)
        {
            Debug.Log("no player profile found, creating new one");
            profile = new PlayerProfile(ProfileName);
            SaveLoad.SaveActivePlayerProfile();
        }
    }
}
