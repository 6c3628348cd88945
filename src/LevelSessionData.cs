using UnityEngine;

/// <summary>
/// What the running level shares between its scripts. The level start sets the player.
/// </summary>
public static class LevelSessionData
{
    public static GameObject player;
}
