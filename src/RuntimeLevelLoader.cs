using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the profile's current level into the Play scene from its level file, puts the player at
/// LevelStart and tells the level that it is loaded and that the player has spawned. It sits on
/// the LEVEL_MANAGER object next to GameManager.
/// </summary>
public class RuntimeLevelLoader : MonoBehaviour
{
    public static RuntimeLevelLoader instance;

    /// <summary>
    /// Used when there is no profile, or the profile has no current level yet.
    /// </summary>
    public int worldNumber = 1;
    public int levelNumber = 1;

    private const int LevelsPerWorld = 8;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The spawn is announced a frame after the load, once every object in the scene has run its
    /// Start, since GameManager and the HUD set themselves up from it.
    /// </summary>
    private IEnumerator Start()
    {
        if (!LoadLevel())
        {
            yield break;
        }

        yield return null;

        LevelDataEventManager.PlayerSpawned();
    }

    private bool LoadLevel()
    {
        PlayerProfile profile = PlayerProfile.activeProfile;
        if (profile != null && profile.CurrentWorld > 0)
        {
            worldNumber = profile.CurrentWorld;
            levelNumber = profile.CurrentLevel;
        }

        // Each dimension switches the transparency of the chunks, so the level is built in A.
        DimensionSwitch.current_world_dimension_state = WORLD_DIMENSION.A;

        LevelSceneData sceneData = new LevelSceneData(worldNumber, levelNumber, true, false);
        if (!SaveLoadManager.LoadLevelData(sceneData, worldNumber, levelNumber, true))
        {
            ConsoleManager.LogError(string.Format("Could not load level {0}-{1}", worldNumber, levelNumber), false);
            return false;
        }

        ConsoleManager.Log(string.Format("Loaded Level Data: {0}-{1}", worldNumber, levelNumber), false);

        LevelManager.levelData.world = worldNumber;
        LevelManager.levelData.level = levelNumber;
        LevelManager.levelData.distanceTravelled = 0;
        LevelManager.levelData.sceneData = sceneData;

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject start = GameObject.Find("LevelStart");
        if (player == null || start == null)
        {
            ConsoleManager.LogError("The level needs an object tagged Player and a LevelStart", false);
            return false;
        }

        // The same spot GameManager puts the player on a retry from the start.
        player.transform.position = start.transform.position + new Vector3(0.0f, 0.25f, -0.15f);
        LevelSessionData.player = player;

        LevelDataEventManager.RuntimeLevelLoaded(worldNumber, levelNumber, sceneData);
        return true;
    }

    /// <summary>
    /// Makes the level after this one the profile's current level and loads the Play scene again
    /// for it. After a world's last level comes the first level of the next world; the tutorial
    /// (level 0) is followed by level 1.
    /// </summary>
    public void LoadNextLevel()
    {
        int world = worldNumber;
        int level = levelNumber + 1;
        if (level > LevelsPerWorld)
        {
            world++;
            level = 1;
        }

        if (PlayerProfile.activeProfile != null)
        {
            PlayerProfile.activeProfile.SetCurrentLevel(world, level);
            SaveLoad.SaveActivePlayerProfile();
        }

        if (bl_SceneLoaderUtils.GetLoader != null)
        {
            bl_SceneLoaderUtils.GetLoader.LoadLevel("Play");
        }
        else
        {
            ConsoleManager.LogWarning("Check loading screen prefab is active!");
            SceneManager.LoadScene("Play");
        }
    }
}
