using System;

/// <summary>
/// Level-wide events. Scripts subscribe in OnEnable and leave in OnDisable; the raisers below are
/// the only way to fire them.
/// </summary>
public static class LevelDataEventManager
{
    public static event Action OnPlayerSpawned;
    public static event Action<int, int, LevelSceneData> OnRuntimeLevelLoaded;
    public static event Action<int, int, LevelSceneData> OnRuntimeLevelRestarted;
    public static event Action OnRuntimeLevelCompleted;
    public static event Action OnPlayerFailed;
    public static event Action OnPlayerRetriedLevelFromStart;
    public static event Action OnCheckpointTriggered;
    public static event Action OnCutsceneStarted;
    public static event Action OnCutsceneFinished;

    // -- LEVEL -- \\

    public static void RuntimeLevelLoaded(int world, int level, LevelSceneData sceneData)
    {
        OnRuntimeLevelLoaded?.Invoke(world, level, sceneData);
    }

    public static void RuntimeLevelRestarted(LevelData levelData)
    {
        OnRuntimeLevelRestarted?.Invoke(levelData.world, levelData.level, levelData.sceneData);
    }

    public static void RuntimeLevelComplete()
    {
        OnRuntimeLevelCompleted?.Invoke();
    }

    /// <summary>
    /// Back on the main menu no level is running, so the session's player is let go.
    /// </summary>
    public static void MainMenuLoaded()
    {
        LevelSessionData.player = null;
    }

    // -- PLAYER -- \\

    public static void PlayerSpawned()
    {
        OnPlayerSpawned?.Invoke();
    }

    public static void PlayerFailed()
    {
        OnPlayerFailed?.Invoke();
    }

    public static void PlayerRetriedLevelFromStart()
    {
        OnPlayerRetriedLevelFromStart?.Invoke();
    }

    /// <summary>
    /// The coin manager banks the purple coins.
    /// </summary>
    public static void CheckpointTriggered()
    {
        OnCheckpointTriggered?.Invoke();
    }

    public static void PlayerRetriedLevelFromCheckpoint()
    {
    }

    // -- CUTSCENES -- \\

    public static void CutsceneStarted()
    {
        OnCutsceneStarted?.Invoke();
    }

    public static void CutsceneFinished()
    {
        OnCutsceneFinished?.Invoke();
    }
}
