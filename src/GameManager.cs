/*
 * Sets up a level run and puts it back to its starting state. When the player-spawned event fires,
 * InitGameManager finds the player and snapshots each active "Falling" object as an inactive copy
 * under "Obstacles". It also gathers coins and power-ups, places the player and starts the level.
 * RetryLevel destroys the live falling objects, rebuilds them from those copies, and resets the
 * player, the environment and the collectables. SetCheckpoint changes where ResetPlayerPosition
 * respawns the player, and completedDeathless records whether the run counts as deathless. Each
 * player reset ends by invoking the static reset_switch_state event.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Invoked at the end of every ResetPlayer, after DimensionSwitch.switching is cleared, so
    /// listeners can drop leftover switch state.
    /// </summary>
    public static UnityEvent reset_switch_state = new UnityEvent();

    /// <summary>
    /// Assigned in Awake, so the last GameManager to wake is the one other code reaches.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Live falling objects in the scene; RetryLevel destroys these and adds fresh copies made from
    /// cachedFalling.
    /// </summary>
    private List<GameObject> falling = new List<GameObject>();
    /// <summary>
    /// Inactive copies taken at initialisation; they are only ever cloned, never destroyed, so
    /// every retry rebuilds from the same starting layout.
    /// </summary>
    private List<GameObject> cachedFalling = new List<GameObject>();
    private List<Coin> coins = new List<Coin>();
    private List<PowerUp> powerUps = new List<PowerUp>();

    public GameObject player;

    private LevelCollectables collectables;

    /// <summary>
    /// Read once when the component is created, so a later change to the active profile does not
    /// update this field.
    /// </summary>
    public PlayerProfile player_profile = PlayerProfile.activeProfile;

    public bool deathTriggered;
    public bool completedTriggered;

    //this is to solve a bug with speaker, there will be AudioSource in the games, still need to investigate the issue further
    private bool IDontWantMyEardrumsBlownOutEveryTimeTheGameStarts;

    private GameObject spawnPortal;

    /// <summary>
    /// Set by SetCheckpoint and cleared by a full retry; it chooses which branch
    /// ResetPlayerPosition takes.
    /// </summary>
    public bool HasCheckpoint { get; set; }
    private Vector3 checkpointPosition;

    /// <summary>
    /// Holds the player's position just before each respawn move, read through LastPos.
    /// </summary>
    private Vector3 lastPos;
    public Vector3 LastPos => lastPos;

    public bool completedDeathless = true;
    public bool PerfectRun => completedDeathless;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        spawnPortal = GameObject.Find("SpawnPortal");
    }

    private void OnEnable()
    {
        LevelDataEventManager.OnPlayerSpawned += OnPlayerSpawned;
    }

    private void OnDisable()
    {
        LevelDataEventManager.OnPlayerSpawned -= OnPlayerSpawned;
    }

    private void OnPlayerSpawned()
    {
        InitGameManager();
    }

    public void InitGameManager()
    {
        // Without a Player-tagged object the component disables itself and skips all of the setup
        // below.
        player = GameObject.FindGameObjectWithTag("Player");

        if (player == null)
        {
            this.enabled = false;
            return;
        }

        // Replaces the list with the falling objects present at spawn, before any of them have
        // moved.
        falling = GameObject.FindGameObjectsWithTag("Falling").ToList();

        GameObject parent = GameObject.Find("Obstacles");


        // Requires a scene object named "Obstacles" to parent the copies under.
        foreach (GameObject distruptor in falling)
        {
            GameObject copy = Instantiate(distruptor);
            // Instantiate appends "(Clone)" to names, so the original name is restored.
            copy.name = distruptor.name;
            copy.transform.parent = parent.transform;
            copy.transform.position = distruptor.transform.position;
            // Kept inactive so the template never takes part in play.
            copy.SetActive(false);
            cachedFalling.Add(copy);
        }


        // The player is placed before ResetEnvironment starts the level, and checkpoint skins are
        // reset last.
        InitCoins();
        ResetPlayer();
        ResetEnvironment();
        InitialiseCheckpoints();

        // Plays music assigned in each level in Unity
        LevelManager.instance.PlayLevelMusic();

        if (IDontWantMyEardrumsBlownOutEveryTimeTheGameStarts)
        {
            MuteAllAudioSources();
        }

        completedDeathless = true;
    }

    private void InitCoins()
    {
        // FindGameObjectsWithTag returns only active objects, so this must run before any
        // collectable is picked up and hidden.
        GameObject[] tmpCoins = GameObject.FindGameObjectsWithTag("Coin");

        for (int i = 0; i < tmpCoins.Length; i++)
        {
            coins.Add(tmpCoins[i].GetComponent<Coin>());
        }

        GameObject[] tmpPowerUps = GameObject.FindGameObjectsWithTag("PowerUp");

        for (int i = 0; i < tmpPowerUps.Length; i++)
        {
            powerUps.Add(tmpPowerUps[i].GetComponent<PowerUp>());
        }
    }

    private void InitialiseCheckpoints()
    {
        LevelCheckpoint[] checkpoints = Resources.FindObjectsOfTypeAll<LevelCheckpoint>();
        // FindObjectsOfTypeAll also returns inactive objects and assets, and the array order is not
        // guaranteed, so every entry is reset.
        for (int i = 0; i < checkpoints.Length; i++)
        {
            // Each checkpoint is briefly activated so InitialiseSkin can run on an active object,
            // then given back its own active state.
            bool active = checkpoints[i].gameObject.activeSelf;
            checkpoints[i].gameObject.SetActive(true);
            checkpoints[i].InitialiseSkin();
            checkpoints[i].gameObject.SetActive(active);
        }
    }

    //this will reset the entire game

    public void RetryLevel(bool fromStart = true)
    {
        // A full retry forgets the checkpoint and restarts the deathless flag; retrying from a
        // checkpoint always marks the run as not deathless.
        if (fromStart)
        {
            HasCheckpoint = false;
            completedDeathless = true;

            // The count includes inactive objects and assets; with exactly one LevelCheckpoint
            // found, the run is not counted as deathless even on a full retry.
            if (Resources.FindObjectsOfTypeAll<LevelCheckpoint>().Length == 1)
            {
                completedDeathless = false;
            }

            InitialiseCheckpoints();
        }

        else
        {
            completedDeathless = false;
        }

        // Destroy takes effect at the end of the frame, so the old objects are gone before the new
        // copies act.
        foreach (GameObject deleted in falling)
        {
            Destroy(deleted);
        }

        GameObject parent = GameObject.Find("Obstacles");

        foreach (GameObject distruptor in cachedFalling)
        {
            // Clones of the cached templates are activated, and the templates themselves stay
            // untouched for the next retry.
            GameObject copy = Instantiate(distruptor);
            copy.transform.parent = parent.transform;
            copy.transform.position = distruptor.transform.position;
            copy.SetActive(true);
            copy.name = distruptor.name;
            falling.Add(copy);
        }

        ResetPlayer();
        ResetEnvironment();
        ResetCollectables();

        GameObject.Find("C_InGameMenus").SetActive(true);
        LevelManager.instance.PlayLevelMusic();
        LevelDataEventManager.RuntimeLevelRestarted(LevelManager.levelData);

        // The order is: notify listeners of the restart, make the player jump from the portal,
        // replay the portal, then commit the achievement progress counted so far.
        LevelSessionData.player.GetComponent<MovementController>().JumpFromPortal();
        StartCoroutine(LevelManager.instance.ReplaySpawnPortal());
        AchievementManager.Instance.CommitAsync();
    }

    public void ResetPlayerPosition()
    {
        lastPos = player.transform.position;

        Vector3 spawnPos = Vector3.zero;

        if (HasCheckpoint)
        {
            // The same offset as LevelStart; a checkpoint at (10, 2, 0) gives a spawn at (10,
            // 2.25, -0.15).
            spawnPos = checkpointPosition + new Vector3(0.0f, 0.25f, -0.15f);


            // Only checkpoints further right than the saved one have InitialiseSkin run again;
            // those at or left of it keep their current state.
            LevelCheckpoint[] checkpoints = Resources.FindObjectsOfTypeAll<LevelCheckpoint>();
            for (int i = 0; i < checkpoints.Length; i++)
            {
                if (checkpoints[i].transform.position.x > checkpointPosition.x)
                {
                    bool active = checkpoints[i].gameObject.activeSelf;
                    checkpoints[i].gameObject.SetActive(true);
                    checkpoints[i].InitialiseSkin();
                    checkpoints[i].gameObject.SetActive(active);
                }
            }
        }
        else
        {
            // The quick-play position is written through ref when it exists; otherwise LevelStart
            // is used, and if that is missing an error is logged and the player stays at the
            // origin.
            bool quickPlay = Helper.GetQuickPlayPosition(ref spawnPos);

            if (!quickPlay)
            {
                GameObject startPosition = GameObject.Find("LevelStart");

                if (!startPosition)
                {
                    ConsoleManager.LogError(
                        "There is no gameObject called 'LevelStart' to set the players position to",
                        stopPlay: false
                    );
                }
                else
                {
                    spawnPos = startPosition.transform.position + new Vector3(0.0f, 0.25f, -0.15f);
                }

            }
        }


        player.transform.position = spawnPos;
    }

    /// <summary>
    /// Returns true only for a new or moved checkpoint; saving the same position twice returns
    /// false the second time.
    /// </summary>
    public bool SetCheckpoint(Vector3 position)
    {
        if (HasCheckpoint && checkpointPosition == position)
        {
            return false;
        }

        checkpointPosition = position;
        HasCheckpoint = true;
        return true;
    }

    private void ResetPlayer()
    {
        ResetPlayerPosition();
        // Runs after ResetPlayerPosition, so the camera snaps straight to the player's new camera
        // track instead of moving there.
        ProCamera2D.Instance.enabled = true;

        LevelSessionData.player.GetComponent<MovementController>().ResetCameraTrack();
        ProCamera2D.Instance.MoveCameraInstantlyToPosition((Vector2)LevelSessionData.player.GetComponent<MovementController>().cameraTrack.position);

        // Sets the body back to Dynamic so physics moves the player again.
        player.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

        player.SetActive(true);
        deathTriggered = false;
        completedTriggered = false;

        // The shared static states are put back to their start values: running, unpaused, alive,
        // dimension A, moving right.
        DimensionSwitch.current_switch_coolOff = 0;
        InGameMenuState.ingame_menu_state = InGameMenuState.INGAME_MENU_STATE.DEACTIVATED;
        GamePlayState.gameplay_state = GamePlayState.GAMEPLAY_STATE.RUNNING;
        if (player.GetComponent<PlayerAliveState>())
        {
            PlayerAliveState.player_alive_state = ALIVE_STATE.ALIVE;
        }

        player.GetComponent<PlayerAliveState>().creatureObject.SetActive(true);

        DimensionSwitch.current_world_dimension_state = WORLD_DIMENSION.A;
        PlayerStates.player_movement_state = PlayerStates.CURRENT_MOVEMENT.RUNNING;
        PlayerStates.player_direction_state = PlayerStates.PLAYER_DIRECTION.RIGHT;
        InGameMenuUI.playerPaused = false;

        player.GetComponent<MovementController>().enabled = true;
        player.GetComponent<BoxCollider2D>().enabled = true;

        if (player.GetComponent<PowerUpManager>())
        {
            player.GetComponent<PowerUpManager>().ResetPowerUps();
        }

        DimensionSwitch.switching = false;
        reset_switch_state.Invoke();
    }

    private void ResetEnvironment()
    {
        if (LevelManager.instance != null)
        {
            LevelManager.instance.OnStartLevel();
        }
    }

    private void ResetCollectables()
    {
        // Special coins stay collected across retries; every other collected coin is reset.
        for (int i = 0; i < coins.Count; i++)
        {
            if (coins[i].collected == true)
            {
                if (!(coins[i] as SpecialCoin))
                {
                    coins[i].ResetCoin();
                }
            }
        }

        for (int i = 0; i < powerUps.Count; i++)
        {
            if (powerUps[i].collected == true)
            {
                powerUps[i].ResetPowerUp();
            }
        }
    }

    private void MuteAllAudioSources()
    {
        // Mutes and disables every active AudioSource found in the scene.
        AudioSource[] sounds = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        for (int i = 0; i < sounds.Length; i++)
        {
            sounds[i].mute = true;
            sounds[i].enabled = false;
        }
    }

    /// <summary>
    /// Needs a RuntimeLevelLoader on the same object to supply the world and level numbers.
    /// </summary>
    public void CheckIfCompletedDeathless()
    {
        if (completedDeathless)
        {
            RuntimeLevelLoader loader = GetComponent<RuntimeLevelLoader>();
            PlayerProfile.activeProfile.SetLevelCompleteDeathless(loader.worldNumber, loader.levelNumber);
        }
    }
}
