/*
 * Installs a SteamAchievementManager as AchievementManager.Instance before the first scene loads,
 * using Unity's RuntimeInitializeOnLoadMethod.
 */
using UnityEngine;

public class SteamAchievementManagerInstaller
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Install()
    {
        AchievementManager.Instance = new SteamAchievementManager();
    }
}
