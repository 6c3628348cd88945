using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections.Generic;

public class ProgressBar : MonoBehaviour
{
    public static List<LevelCheckpoint> CheckpointsInLevel = new List<LevelCheckpoint>();

    //main slider
    public Slider slider;

    private GameObject player;

    // Get image components from bars
    private Image fillImage;
    private Image FPfillImage;

    private Vector3 levelStartPos;
    private Vector3 levelEndPos;

    //sprite light mode fill colour
    public Color lightColor;
    //sprite dark mode fill colour
    public Color darkColor;
    //furthest point fill color
    public Color FarthestDistanceColor;

    private float levelLength;

    private UnityAction swap_dimension_action;
    private UnityAction reset;

    private bool init = false;

    //furthest point slider marker
    public Slider FurthestMarker;

    private bool levelComplete = false;

    private GameObject levelStart;
    private GameObject levelEnd;

    private void OnEnable()
    {
        LevelDataEventManager.OnPlayerSpawned += OnPlayerSpawned;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        LevelDataEventManager.OnPlayerSpawned -= OnPlayerSpawned;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
    }

    private void OnPlayerSpawned()
    {
        // Display the main progress bar and the furthest point
        slider.gameObject.SetActive(true);
        FurthestMarker.gameObject.SetActive(true);

        // Find the player in the scene (make sure your player GameObject has the "Player" tag)
        player = GameObject.FindGameObjectWithTag("Player");

        if (player == null)
        {
            Debug.LogWarning("There is no player in the scene - aborting progress bar function");
            // Disabling the component stops Update. The init flag also stays false, so no
            // per-frame work runs without a player.
            this.enabled = false;
            return;
        }

        // Finding all slider/fill level objects in the scene
        slider = GameObject.Find("Slider").GetComponent<Slider>();

        if (!slider)
        {
            // Execution continues after this error, so fillImage stays unset and later colour code
            // depends on the slider checks.
            ConsoleManager.LogError("Progress Bar missing slider component");
        }
        else
        {
            fillImage = GameObject.Find("BarFill").GetComponent<Image>();
            fillImage.color = lightColor;
        }

        FPfillImage = GameObject.Find("FPBarFill").GetComponent<Image>();
        FPfillImage.color = FarthestDistanceColor;

        levelStart = GameObject.Find("LevelStart");
        levelEnd = GameObject.Find("LevelEnd");

        if (!levelStart)
        {
            ConsoleManager.LogError("Progress Bar missing LevelStart gameobject");
        }
        else
        {
            levelStartPos = levelStart.transform.position;
        }

        if (!levelEnd)
        {
            ConsoleManager.LogError("Progress Bar missing LevelEnd gameobject");
        }
        else
        {
            levelEndPos = levelEnd.transform.position;
        }

        // If LevelStart or LevelEnd is missing, the matching position stays at its default of
        // zero. A zero length then makes the division in Update produce infinity or NaN.
        levelLength = levelEndPos.x - levelStartPos.x;

        // Add callback for DimensionSwitch
        //localise to this script
        swap_dimension_action += SwapDimension;
        // Listeners are added on spawn and removed in OnDestroy.
        DimensionSwitch.dimension_switch_event.AddListener(swap_dimension_action);

        // Add reset callback
        reset += ResetState;
        GameManager.reset_switch_state.AddListener(reset);

        init = true;

        // Reset the furthest point if it hasn't been set yet
        if (PlayerProfile.activeProfile.FurthestDistancePerLevel.Count < 5)
        {
            ResetFurthestPoint();
        }

        PlaceGraveStone();

        // Level data is 1-based, and the profile lists are indexed from 0.
        int world = LevelManager.levelData.world - 1; // 0-indexed
        int level = LevelManager.levelData.level - 1; // 0-indexed

        // If the level has been completed, set the slider to 1
        if (PlayerProfile.activeProfile.HasCompletedLevel(LevelManager.levelData.world, LevelManager.levelData.level))
        {
            slider.value = 1;
            levelComplete = true;
        }

        CheckpointsInLevel.Clear();
        // Only the active checkpoints of the loaded scenes, not prefab assets.
        CheckpointsInLevel.AddRange(FindObjectsOfType<LevelCheckpoint>());
        for (int i = 0; i < CheckpointsInLevel.Count; i++)
        {
            // Checkpoint x is normalised against the level's start-to-end span, then scaled to a
            // 170-unit bar width (180 - 10). For example, a checkpoint halfway along the level
            // lands at 85 before the parent-scale multiply.
            var pos = (CheckpointsInLevel[i].gameObject.transform.position.x - levelStartPos.x) / (levelEndPos.x - levelStartPos.x) * (180f - 10f);
            GameObject checkpointMarker = Instantiate(CheckpointBase, new Vector3(0, -.5f, 0), transform.rotation);
            checkpointMarker.transform.SetParent(gameObject.transform.GetChild(0));
            checkpointMarker.GetComponent<RectTransform>().localPosition = new Vector3(pos * transform.parent.localScale.x, -.819f, 0);
            checkpointMarker.transform.localScale = new Vector3(.8f, .8f, 0);
        }
    }

    private void OnDestroy()
    {
        // The listeners exist once a spawn has set init.
        if (init)
        {
            DimensionSwitch.dimension_switch_event.RemoveListener(swap_dimension_action);
            GameManager.reset_switch_state.RemoveListener(reset);
        }
    }

    private void ResetState()
    {

        if (slider)
        {
            // A state other than A or B leaves the colour unchanged.
            if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A))
            {
                fillImage.color = lightColor;
            }
            else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B))
            {
                fillImage.color = darkColor;
            }
        }
    }

    private void Update()
    {
        //update slider

        // Get the player's x position and convert it to a normalized value (0 to 1)
        // across the range defined by 'levelStartMarker' and 'levelEndMarker'
        if (!init)
        {
            return;
        }

        // 0 is the start marker and 1 is the end marker. For example, with the start at x=10, a
        // length of 200 and the player at x=110, this gives 0.5.
        float playerXPos = (player.transform.position.x - levelStartPos.x) / levelLength;

        //clamp the player position
        if (playerXPos < 0) { playerXPos = 0; }

        // Handle level complete
        if (playerXPos >= 1f && PlayerAliveState.player_alive_state != ALIVE_STATE.DEAD && !GameManager.instance.completedTriggered)
        {
            LevelSessionData.player.GetComponent<MovementController>().FreezeMovement(true);
            LevelSessionData.player.GetComponent<MovementController>().CheckFreezeState(true);
            GameObject.FindObjectOfType<InGameMenu>().OnLevelEndReached();
            LevelDataEventManager.RuntimeLevelComplete();
        }

        // Update the slider value to match the player's position
        if (slider)
        {
            slider.value = playerXPos;

        }

        //skip update if in tutorial stage
        if (Helper.IsTutorialStage())
        {
            return;
        }

        // The furthest-point marker is updated after the slider, because its fallback branch
        // copies slider.value.
        SetFurthestPoint(playerXPos);
    }

    // handle changing colours of the progress bar
    private void SwapDimension()
    {
        if (slider)
        {
            // This toggles against the current tint rather than reading the dimension state.
            // ResetState re-syncs the tint from DimensionSwitch.
            if (fillImage.color == lightColor)
            {
                fillImage.color = darkColor;
            }
            else
            {
                fillImage.color = lightColor;
            }
        }
    }

    private void SetFurthestPoint(float FP)
    {
        FPfillImage.color = FarthestDistanceColor;
        // Get world and level indexes
        int world = LevelManager.levelData.world - 1; // 0-indexed
        int level = LevelManager.levelData.level - 1; // 0-indexed


        // Check if the level has been completed
        bool isLevelCompleted = PlayerProfile.activeProfile.HasCompletedLevel(LevelManager.levelData.world, LevelManager.levelData.level);
        if (!isLevelCompleted)
        {
            // Ensure FurthestDistancePerLevel is populated and calculations are valid
            if (PlayerProfile.activeProfile.FurthestDistancePerLevel.Count != 0 && levelLength != 0 && LevelManager.levelData.world >= 0 && LevelManager.levelData.level >= 0)
            {
                // Indexing here assumes the profile holds at least world+1 lists, each with at
                // least level+1 entries.
                float furthestDistance = PlayerProfile.activeProfile.FurthestDistancePerLevel[world][level];

                // Check if the current player position is less than the furthest point
                if (FP < (furthestDistance / levelLength))
                {
                    float newFP = (furthestDistance / levelLength);
                    // Set FurthestMarker to the last known furthest distance
                    if (FurthestMarker)
                    {
                        FurthestMarker.value = newFP;
                    }
                }
                else
                {
                    // Default to the current progress if there is no reference furthest distance
                    FurthestMarker.value = slider.value;
                }
            }
        }
        else
        {
            // A completed level always shows the marker at the finish.
            FurthestMarker.value = 1;
        }
    }


    private void ResetFurthestPoint()
    {
        // First, reset furthest points
        PlayerProfile pp = PlayerProfile.activeProfile;

        // Reset the furthest point pinpoint positions to 0

        pp.FurthestDistancePerLevel = new List<List<float>>{
        new List<float>{0, 0, 0, 0, 0, 0, 0, 0,},
        new List<float>{0, 0, 0, 0, 0, 0, 0, 0,},
        new List<float>{0, 0, 0, 0, 0, 0, 0, 0,},
        new List<float>{0, 0, 0, 0, 0, 0, 0, 0,},
        new List<float>{0, 0, 0, 0, 0, 0, 0, 0,},
    };

        // Save changed settings
        SaveLoad.SaveActivePlayerProfile();
    }

    public void PlaceGraveStone()
    {
    }

    public Vector3 LastDeathPoint;
    public float dist;

    public GameObject CheckpointBase;
}
