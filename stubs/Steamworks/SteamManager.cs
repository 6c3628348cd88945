// Stand-in for Steamworks.NET's SteamManager script (Steam is not on this machine): Steam counts as
// always running. The first ask for Initialized creates the manager on its own GameObject, kept across
// scene loads, and its Update delivers the queued Steam callbacks each frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    public static bool Initialized
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("SteamManager").AddComponent<SteamManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return true;
        }
    }

    private void Update()
    {
        SteamAPI.RunCallbacks();
    }
}
