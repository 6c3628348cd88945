using System.Collections;
using UnityEngine;

/// <summary>
/// Which level is running and how far the player got in it. World and level are 1-based (the
/// tutorial is 1-0); zero means no level has been loaded yet.
/// </summary>
public class LevelData
{
    public int world;
    public int level;
    public float distanceTravelled;
    public LevelSceneData sceneData;
}

/// <summary>
/// Per-level session helper on the LEVEL_MANAGER object: the level's music, the spawn portal and
/// the player's death.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    /// <summary>
    /// Static so that menus and helpers can read it before or without a level manager in the scene.
    /// </summary>
    public static LevelData levelData = new LevelData();

    public bool isCutscene;

    private GameObject spawnPortal;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Found once while it is active, so the portal can still be replayed after it was hidden.
        spawnPortal = GameObject.Find("SpawnPortal");
    }

    private void OnEnable()
    {
        LevelDataEventManager.OnCutsceneStarted += OnCutsceneStarted;
        LevelDataEventManager.OnCutsceneFinished += OnCutsceneFinished;
    }

    private void OnDisable()
    {
        LevelDataEventManager.OnCutsceneStarted -= OnCutsceneStarted;
        LevelDataEventManager.OnCutsceneFinished -= OnCutsceneFinished;
    }

    private void OnCutsceneStarted()
    {
        isCutscene = true;
    }

    private void OnCutsceneFinished()
    {
        isCutscene = false;
    }

    /// <summary>
    /// Each world has its own clip in the game playlist, named after the world ("LAB_0").
    /// </summary>
    public void PlayLevelMusic()
    {
        if (levelData.world < (int)LEVEL_WORLD.LAB || levelData.world > (int)LEVEL_WORLD.DARK)
        {
            return;
        }

        SoundManager.SetPlaylistClip(string.Concat((LEVEL_WORLD)levelData.world, "_0"));
    }

    /// <summary>
    /// Called at the start of the level and on every retry; the distance counts from LevelStart
    /// again.
    /// </summary>
    public void OnStartLevel()
    {
        levelData.distanceTravelled = 0;
    }

    /// <summary>
    /// Stops the dead player where it is. GameManager.ResetPlayer turns the movement and the body
    /// back on when the player respawns.
    /// </summary>
    public void PlayerDie()
    {
        GameObject player = LevelSessionData.player;
        if (player == null)
        {
            return;
        }

        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        if (body != null)
        {
            body.velocity = Vector2.zero;
            body.bodyType = RigidbodyType2D.Kinematic;
        }

        MovementController movement = player.GetComponent<MovementController>();
        if (movement != null)
        {
            movement.enabled = false;
        }
    }

    /// <summary>
    /// Shows the spawn portal at LevelStart again, for the player to jump out of.
    /// </summary>
    public IEnumerator ReplaySpawnPortal()
    {
        if (spawnPortal == null)
        {
            yield break;
        }

        GameObject start = GameObject.Find("LevelStart");
        if (start != null)
        {
            spawnPortal.transform.position = start.transform.position;
        }

        spawnPortal.SetActive(true);
    }
}
