/*
 * Loads a test level chosen by the active scene's name, then prepares its objects. LoadLevel reads
 * the world and level numbers from the name, replaces any existing LEVEL_DATA root with saved data
 * for that level, and then marks the loaded hierarchy static. The steps must run in this order
 * because each one reads what the previous one set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoaderScene : MonoBehaviour
{
    int worldNumber = 1;
    int levelNumber = 1;

    public void LoadLevel()
    {
        GetLevel();

        LoadLevelData();

        MarkStatic();
    }

    void MarkStatic()
    {
        if (!GameObject.Find("LEVEL_DATA"))
            return;

        Transform[] transforms = GameObject.Find("LEVEL_DATA").GetComponentsInChildren<Transform>();

        foreach (Transform t in transforms)
        {
            if (t.GetComponent<DimensionSwitcher>())
            {
                DimensionSwitcher s = t.GetComponent<DimensionSwitcher>();
                // A switcher flagged to switch on start has the flag cleared and swaps at once
                // during loading.
                if (s.switchOnStart)
                {
                    s.switchOnStart = false;
                    s.OnSwapDimension();
                }
            }

            if (t.GetComponent<Coin>() || t.GetComponent<SpinningCoin>())
                continue;

            t.gameObject.isStatic = true;
        }
    }

    void LoadLevelData()
    {
        if (GameObject.Find("LEVEL_DATA"))
        {
            // DestroyImmediate removes the old root at once, so the later Find in MarkStatic
            // returns the newly loaded one.
            DestroyImmediate(GameObject.Find("LEVEL_DATA"));
        }

        // Set our world state to A
        DimensionSwitch.current_world_dimension_state = WORLD_DIMENSION.A;

        // Load level data
        if (SaveLoadManager.LoadLevelData(new LevelSceneData(worldNumber, levelNumber, true, false), worldNumber, levelNumber, true))
        {
            ConsoleManager.Log(string.Format("Loaded Test Level Data: {0}-{1}", worldNumber, levelNumber), false);
        }
    }

    void GetLevel()
    {
        string sceneString = SceneManager.GetActiveScene().name;

        Debug.Log(sceneString);

        string[] levelString = sceneString.Split('-');

        // A scene named "3-5" gives world 3 and level 5.
        worldNumber = int.Parse(levelString[0]);
        levelNumber = int.Parse(levelString[1]);
    }
}
