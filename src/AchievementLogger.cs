/*
 * Static wrappers over Unity's Debug logging that drop every message while Enabled is false;
 * Enabled starts out true.
 */
using UnityEngine;

public class AchievementLogger
{
    public static bool Enabled { get; set; } = true;

    public static void LogMessage(string message)
    {
        if (Enabled)
        {
            Debug.Log(message);
        }
    }

    public static void LogError(string message)
    {
        if (Enabled)
        {
            Debug.LogError(message);
        }
    }
}
