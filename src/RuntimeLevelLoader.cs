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

        // A level that opens with a cutscene has its dialogue runner out by now; the pug spawns
        // once it has closed and the level's menus are back.
        if (DialogueInstancer.dialogueSceneRunnerInstance != null)
        {
            LevelDataEventManager.CutsceneStarted();
            while (DialogueInstancer.dialogueSceneRunnerInstance != null)
            {
                yield return null;
            }
        }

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
        GiveTriggersToBoss(sceneData);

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
        player.GetComponent<PlayerAliveState>().killYValue = sceneData.KillYValue;
        LevelSessionData.player = player;

        LevelDataEventManager.RuntimeLevelLoaded(worldNumber, levelNumber, sceneData);
        return true;
    }

    /// <summary>
    /// A boss level's file holds its trigger lines; each becomes a LevelTriggerObject at its
    /// trigger point's x, which the boss fires as it passes.
    /// </summary>
    private void GiveTriggersToBoss(LevelSceneData sceneData)
    {
        BossLevelController bossLevel = FindObjectOfType<BossLevelController>();
        if (bossLevel == null)
        {
            return;
        }

        LevelTriggerObject[] triggers = new LevelTriggerObject[sceneData.LevelTriggers.Count];
        for (int i = 0; i < triggers.Length; i++)
        {
            TriggerEvent trigger = sceneData.LevelTriggers[i];
            triggers[i] = new GameObject("Trigger_" + trigger.ToDataString).AddComponent<LevelTriggerObject>();
            triggers[i].trigger = trigger;
            triggers[i].transform.SetParent(sceneData.triggerBoxesParent);
            triggers[i].transform.position = new Vector3(trigger.triggerPoint, trigger.positionParam.y);
        }
        bossLevel.triggers = triggers;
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
