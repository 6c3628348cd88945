/*
 * Saves a level editor scene to a line-per-object JSON text file under the project's
 * Resources/LEVEL_DATA folder, and rebuilds a scene from such a file. Saving writes one MAIN
 * header line first, then trigger events, platforms, level objects, obstacles and trigger boxes,
 * each as a serialized LevelObjectData. Saving finds the scene roots by the names that
 * LevelSceneData gives them ("LEVEL_OBJECTS", "LEVEL_PLATFORMS", "LEVEL_OBSTACLES"). Loading sends
 * each line to a loader chosen by its objectID. It holds platform lines back, sorts them and
 * builds them last. Helpers report per-level file states, list prop prefabs and keep editor
 * settings in a separate settings file.
 */
using System;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using System.IO;

/// <summary>
/// Stateless static API; every method works on files and the active scene, so the scene roots built
/// by LevelSceneData must exist before saving.
/// </summary>
public class SaveLoadManager
{
    // -- PATHS -- \\
    public static string LevelDataPath
    {
        // Absolute folder for level files. Loading goes through Resources.Load("LEVEL_DATA/..."),
        // so saved files are read back from this same folder.
        get { return Application.dataPath + "/Resources/LEVEL_DATA/"; }
    }

    // -- SAVE -- \\

    public static bool SaveCurrentSettings(LevelEditorSettings settings)
    {
        // Serializes the whole settings object as one JSON line, replacing any previous settings
        // file.
        StreamWriter writer = OpenWriteFile("/Resources/LEVEL_DATA/", "LEVEL_SETTINGS.txt");
        if (writer == null)
        {
            return false;
        }
        writer.WriteLine(JsonUtility.ToJson(settings));
        writer.Flush();
        writer.Close();
        return true;
    }

    /// <summary>
    /// The MAIN line must come first: it carries the kill Y value in its y coordinate and the world
    /// dimension in its dimension field, which LoadLevelData reads back. The remaining groups can
    /// be in any order, because platform lines are collected and sorted on load regardless of where
    /// they sit.
    /// </summary>
    public static bool SaveLevel(LevelSceneData sceneData)
    {
        using StreamWriter writer = OpenWriteFile("/Resources/LEVEL_DATA/", string.Format("{0}.txt", sceneData.LevelName));
        // OpenWriteFile has already deleted any existing file of this name, so the level is always
        // fully rewritten, never appended.
        if (writer == null)
        {
            return false;
        }

        LevelObjectData mainData = new LevelObjectData(
            new Vector2(0, sceneData.KillYValue),
            (int)OBJECT_TYPE.MAIN, 
            "MAIN",
            (int)sceneData.worldDimension,
            0, 0);
        writer.WriteLine(JsonUtility.ToJson(mainData));

        // -- LEVEL TRIGGERS -- \\
        WriteLevelTriggers(sceneData, writer);

        // -- LEVEL DATA -- \\
        WritePlatformData(writer); // Note: Platform data should be loaded first; they set the size and position for the platform boundaries.
        // Level objects, obstacles and trigger boxes follow the platforms; each writer appends one
        // JSON line per entry.
        WriteLevelObjectData(writer);
        WriteObstacleData(writer);
        WriteTriggerBoxes(sceneData, writer);

        writer.Flush();
        writer.Close();

        return true;
    }

    /// <summary>
    /// Stores each trigger box's position and scale, with the object type as ID. The name field
    /// carries type-specific data that the matching loader parses back.
    /// </summary>
    private static void WriteTriggerBoxes(LevelSceneData sceneData, StreamWriter writer)
    {
        foreach (TriggerBox triggerBox in sceneData.triggerBoxes)
        {
            OBJECT_TYPE type = triggerBox.GetBoxObjectType();
            string name = type.ToString(); 

            switch (type)
            {
          
                case OBJECT_TYPE.CAM_POINT:
                    // Whatever string ToDataString returns is stored as-is in name and handed back
                    // to CameraFocusPoint's constructor on load.
                    name = (triggerBox as CameraFocusPoint).ToDataString; // this is annoying, but odd camera influences are considered invalid generically.
                    break;

                case OBJECT_TYPE.CAM_PEEK:
                    // Produces names like "CAM_PEEK_2". LoadCameraPeekBox splits on '_' and reads
                    // the third part, so the text before the direction must keep exactly two
                    // underscores.
                    name = "CAM_PEEK_" + (triggerBox as CameraPeekBox).dir;
                    break;
            }

            LevelObjectData levelData = new LevelObjectData(
                triggerBox.box.position,
                (int)type,
                name,
                0, // WORLD_DIMENSION
                triggerBox.box.scale.x,
                triggerBox.box.scale.y
            );

            writer.WriteLine(JsonUtility.ToJson(levelData));
        }
    }

    /// <summary>
    /// Trigger events keep only a position and a packed name string. Width, height and dimension
    /// are written as zero because the loader ignores them for this type.
    /// </summary>
    private static void WriteLevelTriggers(LevelSceneData sceneData, StreamWriter writer)
    {
        foreach (TriggerEvent triggerEvent in sceneData.LevelTriggers)
        {
            string param = triggerEvent.ToDataString;

            LevelObjectData levelData = new LevelObjectData(
                    triggerEvent.positionParam,
                    (int)OBJECT_TYPE.TRIGGER, // This object ID indicates it is a trigger; it is read in these params for reference/loading.
                    param, // note: I am overloading the 'name' param to also store: [trigger number]-[trigger type]-[string param]
                    0,
                    0,
                    0
            );

            writer.WriteLine(JsonUtility.ToJson(levelData));
        }
    }

    /// <summary>
    /// Only direct, active children of LEVEL_OBJECTS are written, since GetComponentsInChildren
    /// without includeInactive skips inactive objects. Props keep their GameObject name, which is
    /// later used as the prefab name to load; other types store just the type name.
    /// </summary>
    private static void WriteLevelObjectData(StreamWriter writer)
    {
        GameObject levelObjects = GameObject.Find("LEVEL_OBJECTS");

        foreach (Transform child in levelObjects.GetComponentsInChildren<Transform>())
        {
            // GetComponentsInChildren returns the root itself and every descendant, so this filter
            // keeps only the first level of the hierarchy.
            if (child == levelObjects.transform || child.parent != levelObjects.transform)
            {
                continue; // Skip parents and grand children
            }

            LevelProp prop = child.GetComponent<LevelProp>();

            if (prop == null)
            {
                Debug.LogErrorFormat("Found an object with no prop script attached! {0}", child.name);
                continue;
            }

            OBJECT_TYPE type = prop.objectType;
            string name = type == OBJECT_TYPE.PROP ? prop.name : type.ToString();

            LevelObjectData levelData = new LevelObjectData(
                child.position,
                (int)type,
                name,
                0,
                0,
                0
            );

            writer.WriteLine(JsonUtility.ToJson(levelData));
        }
    }

    /// <summary>
    /// Platforms are written with the BLOCK type regardless of their shape. The GameObject name
    /// must parse as a PLATFORM_TYPE, because LoadPlatforms runs Enum.Parse on it.
    /// </summary>
    private static void WritePlatformData(StreamWriter writer)
    {
        GameObject levelPlatforms = GameObject.Find("LEVEL_PLATFORMS");
        if (levelPlatforms == null)
        {
            return;
        }

        foreach (Transform child in levelPlatforms.GetComponentsInChildren<Transform>())
        {
            if (child == levelPlatforms.transform || child.parent != levelPlatforms.transform)
            {
                continue; // Skip parents and grand children
            }

            DimensionSwitcher platWorld = child.GetComponent<DimensionSwitcher>();
            BoxCollider2D collider = child.GetComponent<BoxCollider2D>();

            // Objects tagged "Floor" may lack a DimensionSwitcher; they are saved with dimension
            // 0.
            if (platWorld == null && !child.CompareTag("Floor"))
            {
                Debug.LogErrorFormat("Found an object with no dimension script attached! {0}", child.name);
                continue;
            }

            if (collider == null)
            {
                Debug.LogErrorFormat("Found an object with no box collider attached! {0}", child.name);
                continue;
            }

            int dimension = platWorld != null ? (int)platWorld.dimensionType : 0;

            // Truncates toward zero: a collider 3.5 wide becomes 7, and one 3.25 wide becomes 6
            // rather than 6.5.
            int width = collider != null ? (int)(collider.size.x * 2) : 0; // times two because the block size is really 0.25f
            int height = collider != null ? (int)(collider.size.y * 2) : 0;

            LevelObjectData levelData = new LevelObjectData(
                child.position,
                (int) OBJECT_TYPE.BLOCK,
                child.name,
                dimension,
                width, height
            );

            writer.WriteLine(JsonUtility.ToJson(levelData));
        }
    }

    /// <summary>
    /// Obstacles store only position, dimension and name. The name must be a valid OBSTACLE_TYPE
    /// name, because LoadLevelData parses it with Enum.Parse.
    /// </summary>
    private static void WriteObstacleData(StreamWriter writer)
    {
        GameObject levelObstacles = GameObject.Find("LEVEL_OBSTACLES");
        if (levelObstacles == null)
        {
            return;
        }

        foreach (Transform child in levelObstacles.GetComponentsInChildren<Transform>())
        {
            if (child == levelObstacles.transform ||
                child.parent != levelObstacles.transform)
            {
                continue; // Skip parents and grand children
            }

            DimensionSwitcher switcher = child.GetComponent<DimensionSwitcher>();

            int dimension = switcher != null ? (int) switcher.dimensionType : 0;

            LevelObjectData levelData = new LevelObjectData(
                child.position,
                (int)OBJECT_TYPE.OBSTACLE,
                child.name,
                dimension,
                0,
                0
            );

            writer.WriteLine(JsonUtility.ToJson(levelData));
        }
    }

    /// <summary>
    /// Builds the path from Application.dataPath plus the given directory. It removes an existing
    /// file first, so the new writer starts from an empty file.
    /// </summary>
    private static StreamWriter OpenWriteFile(string directory, string fileName)
    {
        string fullPath = Application.dataPath + directory; 
        fullPath = Helper.CheckFilePath(fullPath);
        string pathAndFileName = Path.Combine(fullPath, fileName);

        if (File.Exists(pathAndFileName))
        {
            File.Delete(pathAndFileName);
        }
        // Create the file.
        return new StreamWriter(pathAndFileName);
    }

    // -- LOAD -- \\
    public static bool LoadFirstLevel(ref LevelSceneData sceneData, bool isRuntime)
    {
        // Scans worlds in the outer loop and levels in the inner loop, so LEVEL_1_1 wins over
        // LEVEL_1_2, which wins over LEVEL_2_1. The first file that exists is loaded even if its
        // load fails; no later file is tried.
        for (int i = 1; i <= LevelEditor.WORLD_COUNT; i++)
        {
            for (int j = 1; j <= LevelEditor.LEVEL_COUNT; j++)
            {
                string levelName = string.Format("LEVEL_{0}_{1}.txt", i, j);
                if (LevelDataExists(levelName))
                {
                    // Constructing LevelSceneData destroys any existing LEVEL_DATA root and builds
                    // a fresh one, replacing the caller's scene data through the ref parameter.
                    sceneData = new LevelSceneData(i, j);
                    return LoadLevelData(sceneData, levelName, i, isRuntime);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false with newSettings set to null when the file is missing, or when the JSON yields
    /// no object.
    /// </summary>
    public static bool LoadCurrentSettings(out LevelEditorSettings newSettings)
    {
        newSettings = null;
        string fileName = Application.dataPath + "/Resources/LEVEL_DATA/" + "LEVEL_SETTINGS.txt";
        if (!File.Exists(fileName))
        {
            return false;
        }

        string jsonData = Helper.LoadSingleJSONStringData(fileName, 1);
        newSettings = JsonUtility.FromJson<LevelEditorSettings>(jsonData);
        return newSettings != null;
    }

    /// <summary>
    /// Convenience overload that builds the "LEVEL_world_level.txt" name for the string overload.
    /// </summary>
    public static bool LoadLevelData(LevelSceneData sceneData, int world, int level, bool isRuntime)
    {
        string levelName = string.Format("LEVEL_{0}_{1}.txt", world, level);
        return LoadLevelData(sceneData, levelName, world, isRuntime);
    }

    /// <summary>
    /// Strips the four-character ".txt" extension because Resources.Load takes asset paths without
    /// extensions: "LEVEL_2_3.txt" becomes "LEVEL_DATA/LEVEL_2_3". Returns false only when the
    /// asset is missing; individual bad lines are skipped or logged.
    /// </summary>
    public static bool LoadLevelData(LevelSceneData sceneData, string levelName, int world, bool isRuntime)
    {
        TextAsset levelData = Resources.Load<TextAsset>(string.Format("LEVEL_DATA/{0}", levelName.Substring(0, levelName.Length - 4)));
        if (levelData == null)
        {
            return false;
        }

        // Splitting on '\n' can yield an empty final entry after the last WriteLine; entries that
        // deserialize to null are skipped below.
        string[] splitString = levelData.text.Split('\n');
        List<string> platformJsonData = new List<string>();

        for (int i = 0; i < splitString.Length; i++)
        {
            string line = splitString[i];
            // Lines whose compact JsonUtility output contains this exact objectID text are set
            // aside for LoadPlatforms and never reach the switch. This depends on the
            // LevelObjectData field name and on JsonUtility writing no spaces.
            if (line.Contains("objectID\":3"))
            {
                platformJsonData.Add(line);
                continue;
            }

            LevelObjectData data = JsonUtility.FromJson<LevelObjectData>(line);
            if (data == null)
            {
                continue;
            }

            // -- Load data based on type -- \\
            OBJECT_TYPE type = (OBJECT_TYPE)data.objectID;
            switch (type)
            {
                case OBJECT_TYPE.MAIN:
                    // Reverses the MAIN line layout from SaveLevel: dimension holds the world
                    // dimension, and position.y holds the kill Y, truncated to int.
                    sceneData.worldDimension = (WORLD_DIMENSION)data.dimension;
                    sceneData.KillYValue = (int)data.Position.y;
                    break;
                case OBJECT_TYPE.START:
                case OBJECT_TYPE.END:
                    LoadLevelObject(data);
                    break;
                case OBJECT_TYPE.PROP:
                    LoadProp(data, sceneData);
                    break;
                case OBJECT_TYPE.TRIGGER:
                    LoadTrigger(data, sceneData);
                    break;
                case OBJECT_TYPE.CAM_POINT:
                    LoadCameraFocusPoint(data, sceneData, isRuntime);
                    break;
                case OBJECT_TYPE.KILL_BOX:
                    LoadKillBox(data, sceneData, isRuntime);
                    break;
                case OBJECT_TYPE.CAM_PEEK:
                    LoadCameraPeekBox(data, sceneData, isRuntime);
                    break;
                case OBJECT_TYPE.OBSTACLE:
                    // Enum.Parse throws on a name that is not an OBSTACLE_TYPE, which aborts the
                    // rest of the load. NONE is skipped through continue, which moves on to the
                    // next line.
                    OBSTACLE_TYPE obstacleType = (OBSTACLE_TYPE)Enum.Parse(typeof(OBSTACLE_TYPE), data.name);
                    if (obstacleType == OBSTACLE_TYPE.NONE)
                    {
                        continue;
                    }
                    // The world number passed here is levelNumber.row, the world index given to
                    // the LevelSceneData constructor.
                    if (!new ObstacleBuilder(obstacleType, (WORLD_DIMENSION)data.dimension,  sceneData.levelNumber.row, isRuntime).BuildObstacle(data.Position, manualSwitch: false))
                    {
                        Debug.Log("Failed to load an obstacle");
                    }
                    break;
                default:
                    continue;
            }
        }
        // Orders platforms by a text key: the first of BLOCK, FLOOR or CEILING found in the line,
        // plus the dimension digit. For example, "BLOCK 2" comes before "CEILING 0", which comes
        // before "FLOOR 1". Lines matching neither BLOCK nor FLOOR count as CEILING, and lines
        // matching dimension 0 or 1 count as 2.
        platformJsonData.Sort((string a, string b) => {
            string aDim = a.Contains("BLOCK") ? "BLOCK" : (a.Contains("FLOOR") ? "FLOOR" : "CEILING");
            string bDim = b.Contains("BLOCK") ? "BLOCK" : (b.Contains("FLOOR") ? "FLOOR" : "CEILING");

            aDim += a.Contains("dimension\":0") ? " 0" : (a.Contains("dimension\":1") ? " 1" : " 2");
            bDim += b.Contains("dimension\":0") ? " 0" : (b.Contains("dimension\":1") ? " 1" : " 2");

            return aDim.CompareTo(bDim);
        });
        // Platforms are built only after every other line has been handled, and in the sorted
        // order.
        LoadPlatforms(ref platformJsonData, world, isRuntime);
        Resources.UnloadUnusedAssets();

        return true;
    }

    /// <summary>
    /// Builds each platform from its stored size, position, name and dimension. One builder
    /// instance is reused across the whole batch so it can track recycling and counts.
    /// </summary>
    static void LoadPlatforms(ref List<string> platformJasonData, int world, bool isRuntime)
    {
        // The runtime builder subclass is chosen for play mode; the editor uses the base builder.
        PlatformBuilder builder = isRuntime ? new RuntimePlatformBuilder() : new PlatformBuilder();
        for (int i = 0; i < platformJasonData.Count; i++)
        {
            LevelObjectData data = JsonUtility.FromJson<LevelObjectData>(platformJasonData[i]);

            string platformName = data.name;
            // The stored name must match a PLATFORM_TYPE member, or Enum.Parse throws and stops
            // the remaining platforms.
            PLATFORM_TYPE platformType = (PLATFORM_TYPE)Enum.Parse(typeof(PLATFORM_TYPE), platformName);

            // Because we are using batch builds, we need to check beforehand if we will be recycling and not deleting lovers.
            bool needsDisable = builder.CanRecycle(platformType, (WORLD_DIMENSION)data.dimension, (int)data.height);

            // CanRecycle must be asked before Init, while the builder still reflects the previous
            // platform. Its answer turns off asset loading in CreateNewPlatform.
            builder.Init(
                platformName,
                (int)data.width, (int)data.height, data.Position, platformType,
                (WORLD_DIMENSION) data.dimension, world,
                false, true, false,
                isRuntime, switchOnStart: false);

            if (builder.CreateNewPlatform(loadAssets: !needsDisable))
            {
                GameObject platform = builder.CreatedPlatform;
                // Reapplies the saved dimension to the created platform's DimensionSwitcher when
                // it has one.
                if (platform != null && platform.GetComponent<DimensionSwitcher>())
                {
                    platform.GetComponent<DimensionSwitcher>().dimensionType = (WORLD_DIMENSION)data.dimension;
                }

            }
        }

        // Called once, after every platform in the batch has been processed.
        builder.LogPlatformCounts();
    }

    // -- LOADING -- \\

    static void LoadKillBox(LevelObjectData data, LevelSceneData sceneData, bool isRuntime)
    {
        // Every kill box is recorded in triggerBoxes so the editor can edit and re-save it. A
        // collider object is only created at runtime.
        KillBox kill = new KillBox(new BoxVolume(data));
        sceneData.triggerBoxes.Add(kill);

        // Exit early if we are in the editor
        if (!isRuntime)
        {
            return;
        }

        // The runtime kill box is just a trigger BoxCollider2D sized to the stored scale, placed
        // under TRIGGER_BOXES at the stored position.
        GameObject newKillBox = new GameObject("KILL_BOX");
        BoxCollider2D boxCollider = newKillBox.AddComponent<BoxCollider2D>();
        boxCollider.isTrigger = true;
        boxCollider.size = kill.box.scale;

        newKillBox.transform.SetParent(sceneData.triggerBoxesParent);
        newKillBox.transform.position = kill.box.position;
    }

    /// <summary>
    /// Restores the peek direction from the name written by WriteTriggerBoxes, then adds a runtime
    /// trigger collider with a CameraPeek component when in play mode.
    /// </summary>
    static void LoadCameraPeekBox(LevelObjectData data, LevelSceneData sceneData, bool isRuntime)
    {
        // "CAM_PEEK_3" splits into "CAM", "PEEK" and "3", giving a direction of 3. "CAM_PEEK_-1"
        // gives -1.
        int dir = Convert.ToInt32(data.name.Split('_')[2]);
        CameraPeekBox peek = new CameraPeekBox(new BoxVolume(data), dir);
        sceneData.triggerBoxes.Add(peek);

        // Exit early if we are in the editor
        if (!isRuntime)
        {
            return;
        }

        GameObject newPeekBox = new GameObject("CameraPeekBox");
        BoxCollider2D boxCollider = newPeekBox.AddComponent<BoxCollider2D>();
        boxCollider.isTrigger = true;
        boxCollider.size = peek.box.scale;

        CameraPeek cameraPeek = newPeekBox.AddComponent<CameraPeek>();
        cameraPeek.peekDir = dir; 

        newPeekBox.transform.SetParent(sceneData.triggerBoxesParent);
        newPeekBox.transform.position = peek.box.position;
    }

    static void LoadTrigger(LevelObjectData data, LevelSceneData sceneData)
    {
        // NOTE use [trigger number]-[trigger type]-[string param] to parse trigger data
        string[] dataSplit = data.name.Split(new char[] { '-' }, 3);
        // Names with fewer than two '-' separators are ignored silently rather than raising an
        // error.
        if (dataSplit.Length < 3)
        {
            return;
        }
        // Splitting with a limit of three keeps any further dashes inside the parameter: "4-X-a-b"
        // yields 4, X and "a-b", where X must be a LEVEL_TRIGGER_TYPE name. An empty parameter was
        // saved as "NONE" and comes back as that text.
        int triggerNumber = Convert.ToInt32(dataSplit[0]);
        LEVEL_TRIGGER_TYPE type = (LEVEL_TRIGGER_TYPE)Enum.Parse(typeof(LEVEL_TRIGGER_TYPE), dataSplit[1]);
        string paramData = dataSplit[2]; 
        sceneData.LevelTriggers.Add(new TriggerEvent(triggerNumber, type, data.Position, paramData));
    }

    /// <summary>
    /// Handles only START and END, by instantiating their fixed prefabs. Any other type finds no
    /// prefab and returns without creating anything.
    /// </summary>
    static void LoadLevelObject(LevelObjectData data)
    {
        GameObject loadObject = null; 
        OBJECT_TYPE type = (OBJECT_TYPE)(data.objectID);
        switch (type)
        {
            case OBJECT_TYPE.START:
                loadObject = Resources.Load<GameObject>("prefabs/game/LevelStart");
                break;
            case OBJECT_TYPE.END:
                loadObject = Resources.Load<GameObject>("prefabs/game/LevelEnd");
                break;
        }
        if (loadObject == null)
        {
            return;
        }

        GameObject createdProp = UnityEngine.Object.Instantiate(loadObject, data.Position, Quaternion.identity);
        if (createdProp == null)
        {
            return;
        }

        // Name and set parent
        createdProp.transform.SetParent(GameObject.Find("LEVEL_OBJECTS").transform);
        // The instance is parented under LEVEL_OBJECTS so that WriteLevelObjectData picks it up on
        // the next save.
        createdProp.name = Helper.RemoveCloneFromName(createdProp.name);
    }

    /// <summary>
    /// Resolves the prop prefab from the saved name, trying the common folder first and then the
    /// folder of the level's world. Missing prefabs are logged and skipped.
    /// </summary>
    static void LoadProp(LevelObjectData data, LevelSceneData sceneData)
    { 
        // levelNumber.row is the world index, so props are looked up under that world's prop
        // folder.
        GameObject loadObject = GetPropToLoadFromName(data, sceneData.levelNumber.row); 
        if (loadObject == null)
        {
            Debug.LogErrorFormat("Prop load failed: {0}", data.name);
            return;
        }
        
        GameObject createdProp = UnityEngine.Object.Instantiate(loadObject, data.Position, Quaternion.identity);
        if (createdProp == null)
        {
            return;
        }
        
        // Name and set parent
        createdProp.transform.SetParent(GameObject.Find("LEVEL_OBJECTS").transform);
        createdProp.name = Helper.RemoveCloneFromName(createdProp.name);
    }


    /// <summary>
    /// Rebuilds a camera focus point from its saved data and records it for the editor. At runtime
    /// it also creates a ProCamera2D trigger influence that mirrors the point's shape, mode and
    /// box.
    /// </summary>
    static void LoadCameraFocusPoint(LevelObjectData data, LevelSceneData sceneData, bool isRuntime)
    {
        CameraFocusPoint influence = new CameraFocusPoint(data);
        sceneData.triggerBoxes.Add(influence);

        // Exit early if we are in the editor
        if (!isRuntime)
        {
            return;
        }

        GameObject newPointOfInterest = new GameObject("CameraFocusPoint");

        // ExclusiveInfluencePercentage is fixed at 1.0, while shape and mode come from the loaded
        // CameraFocusPoint.
        ProCamera2DTriggerInfluence pfInfluence = newPointOfInterest.AddComponent<ProCamera2DTriggerInfluence>();
        pfInfluence.TriggerShape = influence.triggerShape;
        pfInfluence.ExclusiveInfluencePercentage = 1.0f;
        pfInfluence.Mode = influence.influenceMode;

        newPointOfInterest.transform.SetParent(sceneData.triggerBoxesParent);
        newPointOfInterest.transform.position = influence.box.position;
        // The box scale becomes the object's localScale, so the influence's trigger area follows
        // the saved box size.
        newPointOfInterest.transform.localScale = influence.box.scale;
    }

    /// <summary>
    /// Counterpart to OpenWriteFile that returns null instead of creating anything when the file
    /// does not exist.
    /// </summary>
    private static StreamReader OpenReadFile(string directory, string fileName)
    {
        string fullPath = Application.dataPath + directory;
        fullPath = Helper.CheckFilePath(fullPath);
        string pathAndFileName = Path.Combine(fullPath, fileName);

        if (!File.Exists(pathAndFileName))
        {
            return null;
        }

        return new StreamReader(pathAndFileName);
    }

    // -- FILE CHECKING -- \\
    // Should only be used for editor
    public static void CheckLevelFiles()
    {
        // Creates an empty file for every world and level slot that has none. After this runs,
        // LevelDataExists is true for every slot and LoadFirstLevel stops at the first slot,
        // LEVEL_1_1.
        for (int i = 1; i <= LevelEditor.WORLD_COUNT; i++)
        {
            for (int j = 1; j <= LevelEditor.LEVEL_COUNT; j++)
            {
                string levelName = string.Format("LEVEL_{0}_{1}.txt", i, j);
                if (!LevelDataExists(levelName))
                {
                    File.Create(Path.Combine(Helper.CheckFilePath(LevelDataPath), levelName)).Dispose();
                }
            }
        }
        return;
    }

    /// <summary>
    /// Fills one state per world and level slot: INVALID when the file is missing, EMPTY when its
    /// first JSON string is null or empty, and IN_PROGRESS otherwise.
    /// </summary>
    public static void CheckFileData(out LevelFileData fileData)
    {
        fileData = new LevelFileData(64);
        for (int i = 1; i <= LevelEditor.WORLD_COUNT; i++)
        {
            for (int j = 1; j <= LevelEditor.LEVEL_COUNT; j++)
            {
                string levelName = string.Format("LEVEL_{0}_{1}.txt", i, j);
                if (!LevelDataExists(levelName))
                {
                    fileData.SetFileState(i, j, (int)LEVEL_FILE_STATE.INVALID);
                    continue;
                }

                // Only the first JSON string is read, so any file whose first line has content
                // counts as in progress, however much else it holds.
                string levelData = Helper.LoadSingleJSONStringData(Path.Combine(Helper.CheckFilePath(LevelDataPath), levelName), 1);
                if (string.IsNullOrEmpty(levelData))
                {
                    fileData.SetFileState(i, j, (int)LEVEL_FILE_STATE.EMPTY);
                    continue;
                }

                fileData.SetFileState(i, j, (int)LEVEL_FILE_STATE.IN_PROGRESS);
                continue;
            }

        }
    }

    /// <summary>
    /// Single-slot version of the CheckFileData rules, returning the state directly instead of
    /// storing it.
    /// </summary>
    public static LEVEL_FILE_STATE GetLevelState(int world, int level)
    {
        string levelName = string.Format("LEVEL_{0}_{1}.txt", world, level);
        if (!LevelDataExists(levelName))
        {
            return LEVEL_FILE_STATE.INVALID;
        }

        string levelData = Helper.LoadSingleJSONStringData(Path.Combine(Helper.CheckFilePath(LevelDataPath), levelName), 1);
        if (string.IsNullOrEmpty(levelData))
        {
            return LEVEL_FILE_STATE.EMPTY;
        }

        return LEVEL_FILE_STATE.IN_PROGRESS;
    }

    /// <summary>
    /// Returns false when the file is missing. Otherwise the level is cleared rather than removed:
    /// an empty file replaces it, so the slot still exists for LevelDataExists.
    /// </summary>
    public static bool DeleteLevelData(RowCol levelNumber)
    {
        string levelName = string.Format("LEVEL_{0}_{1}.txt", levelNumber.row, levelNumber.col);
        if (!LevelDataExists(levelName))
        {
            return false;
        }

        string fileName = Path.Combine(Helper.CheckFilePath(LevelDataPath), levelName);
        File.Delete(fileName);
        File.Create(fileName).Dispose();
        return true;
    }

    /// <summary>
    /// Checks for the file on disk in the level folder, not through Resources, so it is independent
    /// of asset import.
    /// </summary>
    public static bool LevelDataExists(string fileName)
    {
        return File.Exists(Path.Combine(Helper.CheckFilePath(LevelDataPath), fileName));
    }

    /// <summary>
    /// Returns common prop names first, then props specific to the given world. The same name can
    /// appear twice if both folders contain it.
    /// </summary>
    public static List<string> GetPropFiles(int worldNumber)
    {
        List<string> propFiles = new List<string>();
        GetPropsFromDirectory(Application.dataPath + "/Resources/prefabs/props/common", ref propFiles);
        GetPropsFromDirectory(Application.dataPath + "/Resources/prefabs/props/world_" + worldNumber, ref propFiles);
        return propFiles;
    }

    /// <summary>
    /// Creates the folder when it is missing, so a world with no props yields no names instead of
    /// throwing.
    /// </summary>
    static void GetPropsFromDirectory(string filePath, ref List<string> propFiles)
    {
        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }

        var info = new DirectoryInfo(filePath);
        FileInfo[] fileInfo = info.GetFiles();

        foreach (FileInfo file in fileInfo)
        {
            if (file.Name.Contains(".meta"))
            {
                continue;
            }
            // Keeps the text before the first dot: "Rock.prefab" gives "Rock", and
            // "Rock.v2.prefab" also gives "Rock".
            propFiles.Add(file.Name.Split('.')[0]);
        }
    }

    /// <summary>
    /// Any saved name containing "Coin_Purple", such as a numbered variant, loads the single
    /// Coin_Purple prefab. Common props take priority over world props that share a name.
    /// </summary>
    static GameObject GetPropToLoadFromName(LevelObjectData data, int worldNumber)
    {
        string fileName = data.name; 
        if (fileName.Contains("Coin_Purple"))
        {
            fileName = "Coin_Purple";
        }

        GameObject objectToLoad = Resources.Load<GameObject>("prefabs/props/common/" + fileName);
        if (objectToLoad != null)
        {
            return objectToLoad; 
        }

        return Resources.Load<GameObject>("prefabs/props/world_" + worldNumber + "/" + fileName);
    }

    /// <summary>
    /// Public lookup by plain name with the same common-then-world priority, but without the
    /// Coin_Purple mapping.
    /// </summary>
    public static GameObject GetPropToLoadFromName(string name, int worldNumber)
    {
        GameObject objectToLoad = Resources.Load<GameObject>("prefabs/props/common/" + name);
        if (objectToLoad != null)
        {
            return objectToLoad;
        }

        return Resources.Load<GameObject>("prefabs/props/world_" + worldNumber + "/" + name);
    }

    /// <summary>
    /// Counts matching entries across every level of one world; count is reset first, so the caller
    /// gets a fresh total.
    /// </summary>
    public static void QueryLevelData(string dataToFind, ref int count, int worldNumber)
    {
        count = 0;

        for (int j = 1; j <= LevelEditor.LEVEL_COUNT; j++)
        {
            string levelName = string.Format("LEVEL_{0}_{1}.txt", worldNumber, j);

            TextAsset levelData = Resources.Load<TextAsset>(string.Format("LEVEL_DATA/{0}", levelName.Substring(0, levelName.Length - 4)));
            if (levelData == null)
            {
                Debug.LogWarning("Could not open level file for query: " + levelName);
                continue;
            }

            string[] splitString = levelData.text.Split('\n');

            foreach (string line in splitString)
            {
                LevelObjectData data = JsonUtility.FromJson<LevelObjectData>(line);
                if (data == null)
                {
                    continue;
                }

                // Substring matching, so searching for "Coin" also counts entries named
                // "Coin_Purple".
                if (data.name.Contains(dataToFind))
                {
                    count++;
                }

            }
        }
    } 

}

/// <summary>
/// One line of a level file. JsonUtility serializes only these public fields, so their names are
/// the JSON keys. Renaming objectID or dimension breaks the text checks in LoadLevelData.
/// </summary>
[Serializable]
public class LevelObjectData
{
    public float x;
    public float y;
    public int objectID;
    public string name;
    public int dimension;
    public float width;
    public float height;

    // Note: objectID comes from the editor handler; representing OBJECT_TYPE

    public Vector2 Position
    {
        // Position and Scale are properties and are not serialized; they only pair up the stored
        // floats.
        get { return new Vector2(x, y); }
    }

    public Vector2 Scale
    {
        get { return new Vector2(width, height); }
    }

    /// <summary>
    /// Stores the vector components separately so they serialize as plain x and y fields.
    /// </summary>
    public LevelObjectData(Vector2 position, int objectID, string name, int dimension, float width, float height)
    {
        this.x = position.x;
        this.y = position.y;

        this.objectID = objectID;

        this.name = name;
        this.dimension = dimension;

        this.width = width;
        this.height = height;
    }
}

/// <summary>
/// Holds the scene roots and lists for the level being edited or played. Building it, unless
/// loading from a bake, replaces any existing LEVEL_DATA hierarchy with a fresh one.
/// </summary>
public class LevelSceneData
{
    // parents

    public Transform levelDataParent;      // holds the parents below
    public Transform levelObjectsParent;
    public Transform levelPlatformsParent; // holds our platforms (tilemaps)
    public Transform levelCoinsParent;
    public Transform levelPropsParent;
    public Transform levelObstaclesParent;
    
    // game play related
    public Transform triggerBoxesParent;
    public RowCol levelNumber;
    public WORLD_DIMENSION worldDimension;
    
    public List<TriggerBox> triggerBoxes;
    public List<SpecialCoin> purpleCoins;
    
    // runtime and editor related
    public bool needsSaving; // Used to check if an object's state needs to be saved

    public bool loadedFromBake;
    private GameplayLevelBake levelBake;
    private bool isRuntime;

    /// <summary>
    /// Reads and writes the GameplayLevelBake component, so levelBake must have been set by
    /// InitSceneData before use.
    /// </summary>
    public List<TriggerEvent> LevelTriggers
    {
        get { return levelBake.levelTriggers; }
        set { levelBake.levelTriggers = value; }
    }

    /// <summary>
    /// Also stored on the bake component. SaveLevel writes it as the MAIN line's y, and loading
    /// reads it back as an int.
    /// </summary>
    public int KillYValue
    {
        get { return levelBake.killY; }
        set { levelBake.killY = value; }
    }

    public string LevelName
    {
        get
        {
            // Matches the "LEVEL_world_level" file pattern used by the loaders, since levelNumber
            // is built as (world, level).
            return string.Format("LEVEL_{0}_{1}", levelNumber.row, levelNumber.col);
        }
    }

    /// <summary>
    /// Defaults to world 1, level 1 in editor mode, not loaded from a bake, and rebuilds the
    /// hierarchy.
    /// </summary>
    public LevelSceneData()
    {
        levelNumber = new RowCol(1, 1);
        triggerBoxes = new List<TriggerBox>();
        purpleCoins = new List<SpecialCoin>();
        InitSceneData();
    }

    /// <summary>
    /// Both flags are set before InitSceneData, which checks loadedFromBake to decide whether to
    /// build the hierarchy.
    /// </summary>
    public LevelSceneData(int world, int level, bool runtime = false, bool loadFromBake = false)
    {
        loadedFromBake = loadFromBake;
        isRuntime = runtime;
        
        levelNumber = new RowCol(world, level);
        triggerBoxes = new List<TriggerBox>();
        purpleCoins = new List<SpecialCoin>();
        InitSceneData();
    }

    /// <summary>
    /// When loading from a bake, nothing is created here and levelBake stays unset.
    /// </summary>
    private void InitSceneData()
    {
        if (loadedFromBake)
        {
            // Should already have the bake loaded.
            return;
        }
        
        // Removes the previous LEVEL_DATA root first, so old objects are not found by name when
        // saving.
        UnloadCurrentLevelData();

        // These root names are the ones that GameObject.Find looks up when saving and loading, so
        // they must not change independently.
        GameObject dataParent = new GameObject("LEVEL_DATA");
        levelObjectsParent = new GameObject("LEVEL_OBJECTS").transform;
        levelPlatformsParent = new GameObject("LEVEL_PLATFORMS").transform;
        levelCoinsParent = new GameObject("LEVEL_COINS").transform;
        levelPropsParent = new GameObject("LEVEL_PROPS").transform;
        levelObstaclesParent = new GameObject("LEVEL_OBSTACLES").transform;
        triggerBoxesParent = new GameObject("TRIGGER_BOXES").transform;

        levelObstaclesParent.SetParent(dataParent.transform);
        levelPlatformsParent.SetParent(dataParent.transform);
        triggerBoxesParent.SetParent(dataParent.transform);
        levelObjectsParent.SetParent(dataParent.transform);
        levelCoinsParent.SetParent(dataParent.transform);
        levelPropsParent.SetParent(dataParent.transform);

        levelDataParent = dataParent.transform;
        
        levelBake = levelDataParent.gameObject.AddComponent<GameplayLevelBake>(); 
    }

    public void UnloadCurrentLevelData()
    {
        // DestroyImmediate removes the object at once, so the new roots created next cannot clash
        // with the old ones by name.
        if (GameObject.Find("LEVEL_DATA"))
        {
            UnityEngine.Object.DestroyImmediate(GameObject.Find("LEVEL_DATA"));
        }
    }

}

/// <summary>
/// Editor preferences stored as one JSON line by SaveCurrentSettings and read by
/// LoadCurrentSettings.
/// </summary>
[Serializable]
public class LevelEditorSettings
{
    public bool disableSnap;
    public string lastSavedLevel = "";
    public bool autoSave = true;
    public bool gridOn = true;
    public int gridRows = 500;
    public int gridCols = 1500;
}


/// <summary>
/// Drag rectangle for placing a platform. startPoint stays fixed while the end point moves, and the
/// size can be negative when dragging left or down.
/// </summary>
public class PlatformRect
{
    // Rect is used for drawing visual indicators 
    private Rect rect;

    // These points are used for restriction placement and main positioning logic
    public Vector2 startPoint;
    /// <summary>
    /// Last position passed to UpdateEndPosition; the rect is rebuilt from it together with
    /// startPoint.
    /// </summary>
    public Vector2 endPoint;

    public float Height
    {
        get { return rect.height; }
    }

    public float Width
    {
        get { return rect.width; }
    }

    public float X
    {
        get { return startPoint.x; }
    }

    public float Y
    {
        get { return startPoint.y; }
    }

    /// <summary>
    /// Divides the absolute height by 0.25 and truncates, then halves using integer division. A
    /// height of -1.5 gives 6, then 3 tiles.
    /// </summary>
    public int TileHeight
    {
        get { return (int)Mathf.Abs((rect.height / 0.25f)) / 2; }
    }

    /// <summary>
    /// Same rule for width: a width of 0.9 gives 3.6, truncated to 3, then 1 tile.
    /// </summary>
    public int TileWidth
    {
        get { return (int)Mathf.Abs((rect.width / 0.25f)) / 2; }
    }

    public string AsString
    {
        get { return rect.ToString(); }
    }

    /// <summary>
    /// Starts as a zero-size rect at the start point until an end point is given.
    /// </summary>
    public PlatformRect(Vector2 startPoint)
    {
        this.startPoint = startPoint;
        this.rect = new Rect(startPoint.x, startPoint.y, 0, 0);
    }

    /// <summary>
    /// Goes through UpdateEndPosition so the rect and endPoint are set together.
    /// </summary>
    public PlatformRect(Vector2 startPoint, Vector2 endPoint)
    {
        this.startPoint = startPoint;
        this.rect = new Rect(startPoint.x, startPoint.y, 0, 0);
        this.UpdateEndPosition(endPoint);
    }

    ///<summary>
    /// Sets the end point and updates the visual indicator size.
    ///</summary>
    public void UpdateEndPosition(Vector2 endPoint)
    {
        // The rect takes the signed difference, so its width and height keep the drag direction.
        this.endPoint = endPoint;
        this.rect = new Rect(startPoint, endPoint - startPoint);
    }

    /// <summary>
    /// Uses the same formula as TileHeight, but for a candidate point, without changing the rect.
    /// </summary>
    public int CalculateTileHeight(Vector2 point)
    {
        Rect pRect = new Rect(startPoint, point - startPoint);
        return (int)Mathf.Abs((pRect.height / 0.25f)) / 2;
    }

    public int CalculateTileWidth(Vector2 point)
    {
        Rect pRect = new Rect(startPoint, point - startPoint);
        return (int)Mathf.Abs((pRect.width / 0.25f)) / 2;
    }

    /// <summary>
    /// Corners in order: the start corner, start y at the far x, the far corner, and the far y at
    /// start x. With negative sizes this still traces the rectangle.
    /// </summary>
    public Vector2[] PlatformRectAsPoints()
    {
        Vector2[] points = new Vector2[] {
            new Vector2(rect.x, rect.y),
            new Vector2(rect.xMax, rect.y),
            new Vector2(rect.xMax, rect.yMax),
            new Vector2(rect.x, rect.yMax)
        };
        return points;
    }

    /// <summary>
    /// A platform needs at least 2 tiles of width and 1 of height. That means an absolute width of
    /// at least 1.0 and an absolute height of at least 0.5.
    /// </summary>
    public bool IsValidPlatform()
    {
        if (TileWidth < 2)
        {
            return false;
        }

        if (TileHeight < 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Midpoint between start and end, valid in any drag direction.
    /// </summary>
    public Vector2 GetMiddle()
    {
        Vector2 boxSize = (endPoint - startPoint) / 2;
        return startPoint + boxSize;
    }

}

/// <summary>
/// A scripted level event keyed by trigger point, with an optional string parameter. Its position
/// is saved as the line's position.
/// </summary>
[Serializable]
public class TriggerEvent
{
    public int triggerPoint;
    public LEVEL_TRIGGER_TYPE type;
    public string param;
    public Vector2 positionParam;
    public bool IsTriggered;
    
    /// <summary>
    /// Packs the event as "point-type-param", with "NONE" standing in for an empty parameter.
    /// LoadTrigger splits it back into three parts on the first two dashes.
    /// </summary>
    public string ToDataString
    {
        get
        {
            string paramData = string.IsNullOrEmpty(param) ? "NONE" : param;
            return "" + triggerPoint + "-" + type + "-" + paramData;
        }
    }

    /// <summary>
    /// Display text only; it is not parsed anywhere in this code.
    /// </summary>
    public string ToReadableString
    {
        get
        {
            string paramData = string.IsNullOrEmpty(param) ? "NONE" : param;
            return "Point: " + triggerPoint + " - Type: " + type + " - Param: " + paramData;
        }
    }

    /// <summary>
    /// New events start untriggered; IsTriggered is not part of the saved data string.
    /// </summary>
    public TriggerEvent(int triggerPoint, LEVEL_TRIGGER_TYPE type, Vector2 positionParam, string param)
    {
        this.triggerPoint = triggerPoint;
        this.type = type;
        this.positionParam = positionParam;
        this.param = param;
        IsTriggered = false;
    }

    /// <summary>
    /// Clears the fired flag so the event can trigger again.
    /// </summary>
    public void Reset()
    {
        IsTriggered = false;
    }
}
