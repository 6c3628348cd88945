/*
 * Fills the pause-screen progress bar each time it is enabled. It finds the tagged player, or else
 * the first PlayerAliveState, then measures the level as the x distance from LevelStart to
 * LevelEnd. It places a marker for each checkpoint and sets the main slider to the player's share
 * of that distance. A second slider shows the profile's furthest distance, or full once the level
 * is completed, and the bar colour follows the world dimension.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseProgressBar : MonoBehaviour
{
    /*
    * 
    * Components
    * 
    * */

    [Header("Sliders")]
    [SerializeField] private Slider mainSlider;
    /// <summary>
    /// Furthest-point slider, set in SetFurthestPoint from the profile's stored distance.
    /// </summary>
    [SerializeField] private Slider furthestMarkerSlider;
    [SerializeField] private Image barFillImage;
    [SerializeField] private Image fpFillImage;
    [Header("Colours")]
    [SerializeField] private Color lightColour;
    [SerializeField] private Color darkColour;
    [SerializeField] private Color furthestDistanceColour;

    [Header("Prefabs & Others")]
    [SerializeField] private GameObject checkpointPrefab;

    List<LevelCheckpoint> CheckpointsInLevel = new List<LevelCheckpoint>();
    /// <summary>
    /// Markers made by SetUpCheckpoints, kept so that the next opening can destroy them.
    /// </summary>
    List<GameObject> checkpointMarkers = new List<GameObject>();
    GameObject player;
    GameObject levelStart;
    GameObject levelEnd;
    /// <summary>
    /// Level width in world x units (LevelEnd minus LevelStart); it keeps its last value if either
    /// object is missing.
    /// </summary>
    float levelLength;
    Vector3 deathPosition;
    bool useDeathPosition;

    void Start()
    {
    }

    void Update()
    {
    }



    private void OnEnable()
    {
        Initialise();
    }

    void Initialise()
    {
        mainSlider.gameObject.SetActive(true);
        furthestMarkerSlider.gameObject.SetActive(true);

        SetImageColours();

        // FindObjectsOfTypeAll also returns inactive objects, so a player disabled after death can
        // still be found.
        PlayerAliveState[] player_states = Resources.FindObjectsOfTypeAll<PlayerAliveState>();

        player = GameObject.FindGameObjectWithTag("Player");
        useDeathPosition = GameManager.instance.deathTriggered;
        if (player == false)
        {
            if(player_states.Length != 0)
            {
                Debug.Log("This could work!");
                player = player_states[0].gameObject;
                useDeathPosition = true;
                deathPosition = player_states[0].DeathPosition;
            }
            else
            {
                Debug.LogError("No Player Found");
                return;
            }
        }


        // Order matters: the level length and levelStart set here are used by the checkpoint and
        // fill calculations, which are skipped while either end of the level is missing.
        CalculateLevelLength();
        if (!levelStart || !levelEnd) return;
        SetUpCheckpoints();
        CalculateFillPercentages();
    }

    void CalculateLevelLength()
    {
        levelStart = GameObject.Find("LevelStart");
        levelEnd = GameObject.Find("LevelEnd");
        if (!levelStart || !levelEnd)
        {
            Debug.LogError("Either Level Start or Level End Not Found");
            return;
        }
        levelLength = levelEnd.transform.position.x - levelStart.transform.position.x;
    }

    void CalculateFillPercentages()
    {
        float positionInLevel = 0;
        // Example: LevelStart at x 0, LevelEnd at 200 and a position of 50 give 0.25. Positions
        // before the start or past the end clamp to 0 and 1.
        if (!useDeathPosition)
        {
            positionInLevel = player.transform.position.x - levelStart.transform.position.x;
        }
        else
        {
            positionInLevel = GameManager.instance.LastPos.x - levelStart.transform.position.x;
        }

        float newSliderValue = positionInLevel / levelLength;

        if (newSliderValue < 0)
        {
            newSliderValue = 0;
        }
        else if (newSliderValue > 1)
        {
            newSliderValue = 1;
        }

        mainSlider.value = newSliderValue;

        SetFurthestPoint(newSliderValue);
    }

    void SetUpCheckpoints()
    {
        // The markers of an earlier opening go first, so each checkpoint keeps one marker.
        foreach (GameObject marker in checkpointMarkers) Destroy(marker);
        checkpointMarkers.Clear();
        for (var index = 0; index < ProgressBar.CheckpointsInLevel.Count; index++)
        {
            // Each checkpoint's fraction of the level, scaled to 170 local units: a checkpoint
            // halfway along sits at 85.
            float sliderPos = (ProgressBar.CheckpointsInLevel[index].gameObject.transform.position.x - levelStart.transform.position.x) / (levelEnd.transform.position.x - levelStart.transform.position.x) * 170;

            GameObject check = Instantiate(checkpointPrefab, new Vector3(0, -0.5f, 0), transform.rotation);
            // Parented under the first child, so the marker uses that child's local space; its x
            // is then scaled by the parent's x scale.
            check.transform.SetParent(gameObject.transform.GetChild(0));
            check.GetComponent<RectTransform>().localPosition = new Vector3(sliderPos * transform.parent.localScale.x, -0.819f, 0);
            check.transform.localScale = new Vector3(0.8f, 0.8f, 0);
            checkpointMarkers.Add(check);
        }
    }

    void SetImageColours()
    {
        barFillImage.color = lightColour;
        fpFillImage.color = furthestDistanceColour;

        // Dimension A keeps the light colour set above, dimension B uses the dark colour, and any
        // other state keeps the light colour.
        if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A))
        {
            barFillImage.color = lightColour;
        }
        else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B))
        {
            barFillImage.color = darkColour;
        }
    }

    void SetFurthestPoint(float FP)
    {
        // Errors such as a missing profile or a level entry outside the stored lists are logged
        // instead of thrown.
        try
        {
            fpFillImage.color = furthestDistanceColour;

            // Profile lists are indexed from zero while world and level count from one: world 2,
            // level 3 reads [1][2].
            int adjustedWorld = LevelManager.levelData.world - 1;
            int adjustedLevel = LevelManager.levelData.level - 1;

            if (!PlayerProfile.activeProfile.HasCompletedLevel(LevelManager.levelData.world, LevelManager.levelData.level))
            {
                // Without stored distances or with a zero length, the marker slider is left
                // unchanged.
                if (PlayerProfile.activeProfile.FurthestDistancePerLevel.Count > 0 && levelLength != 0
                    && LevelManager.levelData.world >= 0 && LevelManager.levelData.level >= 0)
                {
                    // The stored distance over the level length gives a fraction, so 150 of 200 is
                    // 0.75. It is shown only if it lies beyond the current fill; otherwise the
                    // marker matches the main slider.
                    if (FP < PlayerProfile.activeProfile.FurthestDistancePerLevel[adjustedWorld][adjustedLevel] / levelLength)
                    {
                        float FPSliderValue = PlayerProfile.activeProfile.FurthestDistancePerLevel[adjustedWorld][adjustedLevel] / levelLength;
                        if (furthestMarkerSlider)
                        {
                            furthestMarkerSlider.value = FPSliderValue;
                        }
                    }
                    else
                    {
                        furthestMarkerSlider.value = mainSlider.value;
                    }
                }
            }
            else
            {
                furthestMarkerSlider.value = 1;
            }
        }
        catch (System.NullReferenceException e) { Debug.LogError(e.Message); }
        catch (System.ArgumentOutOfRangeException e) { Debug.LogError(e.Message); }
        catch (System.Exception e) { Debug.Log(e.Message); }
    }
}
