using UnityEngine;

/// <summary>
/// The game's logging front. Every message goes to the Unity log; the bool says whether it is also
/// shown on the in-game console, which this build does not have.
/// </summary>
public static class ConsoleManager
{
    public static void Log(string message, bool showInConsole = true)
    {
        Debug.Log(message);
    }

    public static void Log(string message, Color colour)
    {
        Debug.Log(message);
    }

    public static void LogWarning(string message, bool showInConsole = true)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(string message, bool stopPlay = true)
    {
        Debug.LogError(message);
    }
}
