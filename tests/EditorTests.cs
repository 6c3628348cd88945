// Issue 6: the level editor's calls (save, load, file states, counts, delete, props, settings, test
// scenes) and the legacy dialogue file, called in-process as the editor calls them, on a copy of the
// game's Resources folder so that nothing shipped is touched.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests in one xUnit collection do not run in parallel, and these need that because each swaps
/// static state: Application.dataPath, HostLog.Output and the engine.
/// </summary>
[Collection("engine")]
public class EditorTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own uniquely named temporary
    /// copy.
    /// </summary>
    readonly string data = Path.Combine(Path.GetTempPath(), "editor-test-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Kept with the log sink below so Dispose can put both back for later tests.
    /// </summary>
    readonly string shippedDataPath = Application.dataPath;
    readonly Action<string> output = HostLog.Output;
    /// <summary>
    /// Collects each host log line, such as "Warning: No level data exists for 1-2", which the
    /// tests search by prefix and text.
    /// </summary>
    readonly List<string> log = new List<string>();

    /// <summary>
    /// Copies every file of the Resources folder beside the test binary into data/Resources,
    /// keeping subfolders, then points dataPath and the log at the test's own, so the game's loads
    /// and saves use the copy; the engine is reset and the scenes registered after that switch.
    /// </summary>
    public EditorTests()
    {
        string from = Path.Combine(AppContext.BaseDirectory, "Resources");
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(data, "Resources", Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        Application.dataPath = data;
        HostLog.Output = log.Add;
        Engine.Reset();
        Scenes.RegisterAll();
    }

    /// <summary>
    /// Undoes the constructor: restores the shipped dataPath and log sink, resets the engine and
    /// deletes the copy with all its subfolders.
    /// </summary>
    public void Dispose()
    {
        Application.dataPath = shippedDataPath;
        HostLog.Output = output;
        Engine.Reset();
        Directory.Delete(data, true);
    }

    /// <summary>
    /// For example world 1, level 3 gives data/Resources/LEVEL_DATA/LEVEL_1_3.txt.
    /// </summary>
    string LevelFile(int world, int level) => Path.Combine(data, "Resources", "LEVEL_DATA", $"LEVEL_{world}_{level}.txt");

    /// <summary>
    /// Builds one level record, a single JSON line, with the OBJECT_TYPE stored as its int
    /// objectID; dimension, width and height default to 0.
    /// </summary>
    static string Line(float x, float y, OBJECT_TYPE type, string name, int dimension = 0, float width = 0, float height = 0) =>
        JsonUtility.ToJson(new LevelObjectData(new Vector2(x, y), (int)type, name, dimension, width, height));

    /// <summary>What a load built: every object under LEVEL_DATA with its position, the triggers, boxes and MAIN values.</summary>
    static List<string> Built(LevelSceneData scene)
    {
        Transform root = GameObject.Find("LEVEL_DATA").transform;
        // Path below LEVEL_DATA, built by walking up the parents, e.g. LEVEL_OBJECTS/LevelStart
        // for a start placed under LEVEL_OBJECTS.
        string PathOf(Transform t) => t.parent == root ? t.name : PathOf(t.parent) + "/" + t.name;
        var built = root.GetComponentsInChildren<Transform>(true).Where(t => t != root).Select(t => PathOf(t) + " " + t.position).ToList();
        built.AddRange(scene.LevelTriggers.Select(t => "trigger " + t.ToDataString + " " + t.positionParam));
        built.AddRange(scene.triggerBoxes.Select(b => b.GetBoxObjectType() + " " + b.box.position + " " + b.box.scale));
        built.Add("main " + scene.KillYValue + " " + scene.worldDimension);
        // Sorted ordinally so that two loads compare equal whatever order they created objects in.
        built.Sort(StringComparer.Ordinal);
        return built;
    }

    [Fact]
    public void SavedLevelsHoldTheirRecordsInOrderAndLoadBackTheSame()
    {
        // A level of every kind of record, beside the shipped levels.
        File.WriteAllLines(LevelFile(1, 3), new[] {
            Line(0, -12, OBJECT_TYPE.MAIN, "MAIN", 1),
            Line(-4, -1, OBJECT_TYPE.START, "START"),
            Line(30, -1, OBJECT_TYPE.END, "END"),
            Line(12, 0, OBJECT_TYPE.TRIGGER, "12-SPAWN_POOLED_OBJECT-Missile"),
            Line(4, -2, OBJECT_TYPE.BLOCK, "BLOCK", 1, 4, 2),
            Line(0, -3, OBJECT_TYPE.BLOCK, "HORIZONTAL", 2, 20, 2),
            Line(9, 3, OBJECT_TYPE.BLOCK, "CEILING", 0, 6, 1),
            Line(6, 1, OBJECT_TYPE.PROP, "Coin_Purple"),
            Line(7, -2, OBJECT_TYPE.OBSTACLE, "SPIKE_UP", 0),
            Line(8, -2, OBJECT_TYPE.OBSTACLE, "SPIKE_BLOCK_CROSS", 1),
            Line(20, -8, OBJECT_TYPE.KILL_BOX, "KILL_BOX", 0, 10, 2),
            Line(14, 0, OBJECT_TYPE.CAM_PEEK, "CAM_PEEK_1", 0, 4, 4),
            Line(16, 0, OBJECT_TYPE.CAM_POINT, "ExclusiveInfluence-RECTANGLE-True", 0, 6, 3),
        });
        // MAIN, triggers, platforms, start/end/props, obstacles, trigger boxes.
        int Rank(int id) => Array.FindIndex(new[] { new[] { 0 }, new[] { 5 }, new[] { 3 }, new[] { 1, 2, 4 }, new[] { 9 }, new[] { 6, 7, 8 } }, g => g.Contains(id));

        // The shipped levels too, the story's (1-0, 1-8, 4-8) with their props, before any Play scene was built.
        foreach (var (world, level) in new[] { (1, 0), (1, 1), (1, 2), (1, 3), (1, 8), (4, 8) })
        {
            // Each shipped line is read and written back through JsonUtility so that both sides
            // share one formatting, then sorted, so the later comparison ignores line order.
            var shipped = File.ReadAllLines(LevelFile(world, level)).Select(l => JsonUtility.ToJson(JsonUtility.FromJson<LevelObjectData>(l))).OrderBy(l => l);
            var scene = new LevelSceneData(world, level);
            Assert.True(SaveLoadManager.LoadLevelData(scene, world, level, false));
            var loaded = Built(scene);
            // Saving overwrites this level's file in the copy with the loaded scene's records.
            Assert.True(SaveLoadManager.SaveLevel(scene));

            var records = File.ReadAllLines(LevelFile(world, level)).Select(JsonUtility.FromJson<LevelObjectData>).ToList();
            // The saved file must start with MAIN and hold exactly the shipped records, in any
            // order, as many times each as they were shipped.
            Assert.Equal("MAIN", records[0].name);
            Assert.Equal(shipped, records.Select(r => JsonUtility.ToJson(r)).OrderBy(l => l));
            // Ranks must never fall along the file, so sorting them changes nothing: objectIDs 0,
            // 5, 3 give ranks 0, 1, 2 and pass, while 0, 3, 5 give 0, 2, 1 and fail.
            Assert.Equal(records.Select(r => Rank(r.objectID)).OrderBy(r => r), records.Select(r => Rank(r.objectID)));

            var again = new LevelSceneData(world, level);
            Assert.True(SaveLoadManager.LoadLevelData(again, world, level, false));
            // Loading the saved file again must build the same objects, triggers, boxes and MAIN
            // values as the first load did.
            Assert.Equal(loaded, Built(again));
        }
        // Level 1-3 is one of the looped levels, so after its save the file must still hold the 13
        // records written above.
        Assert.Equal(13, File.ReadAllLines(LevelFile(1, 3)).Length);
        // No load or save in the loop may have logged an error or an exception.
        Assert.DoesNotContain(log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
    }

    [Fact]
    public void FileStatesAndTheLevelSelectRefusesAnEmptyLevel()
    {
        // An empty 1-2 file and a missing 1-3 file, while 1-1 keeps its shipped content.
        File.WriteAllText(LevelFile(1, 2), "");
        File.Delete(LevelFile(1, 3));
        SaveLoadManager.CheckFileData(out LevelFileData files);
        // GetFileState gives an int, hence the casts; GetLevelState below gives the enum for the
        // same three cases.
        Assert.Equal((int)LEVEL_FILE_STATE.IN_PROGRESS, files.GetFileState(1, 1));
        Assert.Equal((int)LEVEL_FILE_STATE.EMPTY, files.GetFileState(1, 2));
        Assert.Equal((int)LEVEL_FILE_STATE.INVALID, files.GetFileState(1, 3));
        Assert.Equal(LEVEL_FILE_STATE.IN_PROGRESS, SaveLoadManager.GetLevelState(1, 1));
        Assert.Equal(LEVEL_FILE_STATE.EMPTY, SaveLoadManager.GetLevelState(1, 2));
        Assert.Equal(LEVEL_FILE_STATE.INVALID, SaveLoadManager.GetLevelState(1, 3));

        var holder = Kit.Go("LevelSelect", null, false);
        var select = holder.AddComponent<LevelSelectManager>();
        // Only the button at [0, 1] exists; pressing level 1-2 is expected to log the warning and
        // reset that button's scale from 0.35 to one.
        var buttons = new Button[8, 8];
        buttons[0, 1] = Kit.Button(holder, "Level2");
        buttons[0, 1].transform.localScale = new Vector3(0.35f, 0.35f, 1);
        Kit.Set(select, "buttons", buttons);
        select.OnPressLevelButton(1, 2);
        Assert.Contains("Warning: No level data exists for 1-2", log);
        Assert.Equal(Vector3.one, buttons[0, 1].transform.localScale);
    }

    [Fact]
    public void QueryCountsTheNamesOverAWorldsLevels()
    {
        File.WriteAllLines(LevelFile(5, 1), new[] { Line(0, -10, OBJECT_TYPE.MAIN, "MAIN"), Line(1, 1, OBJECT_TYPE.PROP, "Coin_Purple"),
            Line(2, 1, OBJECT_TYPE.PROP, "Coin"), Line(3, 1, OBJECT_TYPE.PROP, "Coin_Purple") });
        File.WriteAllLines(LevelFile(5, 5), new[] { Line(0, -10, OBJECT_TYPE.MAIN, "MAIN"), Line(1, 1, OBJECT_TYPE.PROP, "Coin_Purple_7") });
        File.WriteAllText(LevelFile(5, 6), "");
        // Starts at 99 to show the query replaces the count: 99 becomes 3, from the two
        // Coin_Purple in 5-1 and Coin_Purple_7 in 5-5, so a match need not be exact.
        int count = 99;
        SaveLoadManager.QueryLevelData("Coin_Purple", ref count, 5);
        Assert.Equal(3, count);
        SaveLoadManager.QueryLevelData("Coin", ref count, 5);
        Assert.Equal(4, count);
        // For a level file it cannot open, the query logs a warning naming the file and still
        // returns its count.
        Assert.Contains("Warning: Could not open level file for query: LEVEL_5_8.txt", log);
    }

    [Fact]
    public void DeletePropsSettingsAndTheFirstLevel()
    {
        // Deleting a level empties its file to zero bytes rather than removing it, so its state
        // becomes EMPTY.
        Assert.True(SaveLoadManager.DeleteLevelData(new RowCol(1, 1)));
        Assert.Equal(0, new FileInfo(LevelFile(1, 1)).Length);
        Assert.Equal(LEVEL_FILE_STATE.EMPTY, SaveLoadManager.GetLevelState(1, 1));
        Assert.False(SaveLoadManager.DeleteLevelData(new RowCol(7, 7)));

        // The editor lists the prop prefabs on disk: the common ones and the world's own, without Unity's .meta files.
        string world2 = Path.Combine(data, "Resources", "prefabs", "props", "world_2");
        Directory.CreateDirectory(world2);
        // A prefab with its .meta file beside it, in the props folder of world 2 only.
        File.WriteAllText(Path.Combine(world2, "Vine.prefab"), "");
        File.WriteAllText(Path.Combine(world2, "Vine.prefab.meta"), "");
        var common = Directory.GetFiles(Path.Combine(data, "Resources", "prefabs", "props", "common")).Select(Path.GetFileNameWithoutExtension).ToList();
        Assert.NotEmpty(common);
        // World 2 lists the common props plus Vine, once and with no .meta entry; world 3 is
        // expected to list only the common ones.
        Assert.Equal(common.Append("Vine").OrderBy(n => n), SaveLoadManager.GetPropFiles(2).OrderBy(n => n));
        Assert.Equal(common.OrderBy(n => n), SaveLoadManager.GetPropFiles(3).OrderBy(n => n));
        Assert.True(Helper.GetAssetFileNames(out List<string> listed, world2));
        Assert.Equal(new[] { "Vine" }, listed);
        // Asking for *.meta finds nothing, although Vine.prefab.meta exists, and the call returns
        // false.
        Assert.False(Helper.GetAssetFileNames(out listed, world2, "*.meta"));

        // Before any save, loading reports false and gives null.
        Assert.False(SaveLoadManager.LoadCurrentSettings(out LevelEditorSettings none));
        Assert.Null(none);
        var settings = new LevelEditorSettings { disableSnap = true, lastSavedLevel = "LEVEL_1_2", autoSave = false, gridOn = false, gridRows = 40, gridCols = 90 };
        Assert.True(SaveLoadManager.SaveCurrentSettings(settings));
        Assert.True(SaveLoadManager.LoadCurrentSettings(out LevelEditorSettings kept));
        // Compared through their JSON, so every serialized field must survive the save and the
        // load.
        Assert.Equal(JsonUtility.ToJson(settings), JsonUtility.ToJson(kept));

        // Level 1-1 is now empty and is still the first file; without it the search goes on to 1-2.
        File.Delete(LevelFile(1, 1));
        LevelSceneData first = null;
        // first starts null and comes back as the loaded scene, whose objects the load has also
        // built.
        Assert.True(SaveLoadManager.LoadFirstLevel(ref first, false));
        Assert.Equal("LEVEL_1_2", first.LevelName);
        Assert.NotNull(GameObject.Find("LEVEL_DATA/LEVEL_OBJECTS/LevelStart"));
    }

    [Fact]
    public void TestScenesLoadTheirLevel()
    {
        // Scene 1-2 is registered to build just a loader; the test steps the engine once after
        // LoadScene before looking the loader up.
        Engine.RegisterScene("1-2", () => Kit.Go("Loader").AddComponent<LevelLoaderScene>());
        SceneManager.LoadScene("1-2");
        Engine.Step();
        UnityEngine.Object.FindObjectOfType<LevelLoaderScene>().LoadLevel();
        Assert.Contains("Log: Loaded Test Level Data: 1-2", log);
        var start = GameObject.Find("LEVEL_DATA/LEVEL_OBJECTS/LevelStart");
        var startRecord = File.ReadAllLines(LevelFile(1, 2)).Select(JsonUtility.FromJson<LevelObjectData>).Single(r => r.objectID == (int)OBJECT_TYPE.START);
        // The level start sits at its record's position, the Vector2 taken with z 0.
        Assert.Equal((Vector3)startRecord.Position, start.transform.position);
        Assert.NotEmpty(GameObject.Find("LEVEL_DATA/LEVEL_PLATFORMS").GetComponentsInChildren<BoxCollider2D>());
        var all = GameObject.Find("LEVEL_DATA").GetComponentsInChildren<Transform>();
        // Every built object except the coins must be static, and at least one coin must exist and
        // not be static.
        Assert.All(all.Where(t => !t.GetComponent<Coin>() && !t.GetComponent<SpinningCoin>()), t => Assert.True(t.gameObject.isStatic, t.name));
        Assert.Contains(all, t => t.GetComponent<Coin>() && !t.gameObject.isStatic);

        // Cleared so that the next load message must come from the tester, not from the loader
        // above.
        log.Clear();
        // The tester's worldNumber and levelNumber are set to 1 and 2 when the scene builds; the
        // test steps twice before checking.
        Engine.RegisterScene("Tester", () => { Kit.MainCamera(); Kit.Go("Tester").Add<RuntimeLevelTester>(("worldNumber", 1), ("levelNumber", 2)); });
        SceneManager.LoadScene("Tester");
        Engine.Step();
        Engine.Step();
        Assert.Contains("Log: Loaded Test Level Data: 1-2", log);
        // The camera ends one unit behind the start: a start record at (x, y) puts it at (x, y,
        // -1).
        Assert.Equal((Vector3)startRecord.Position + Vector3.back, Camera.main.transform.position);
    }

    /// <summary>Issue 22: baking the cells of a loaded test level, with the editor's checkpoint prop loaded, takes the level's
    /// objects, not the prefabs.</summary>
    [Fact]
    public void BakedCellsHoldTheLevelsObjectsOnly()
    {
        Engine.RegisterScene("1-2", () => Kit.Go("Loader").AddComponent<LevelLoaderScene>());
        SceneManager.LoadScene("1-2");
        Engine.Step();
        UnityEngine.Object.FindObjectOfType<LevelLoaderScene>().LoadLevel();
        // The Checkpoint prop prefab is loaded, so it is present while BakeLevel runs.
        Assert.NotNull(SaveLoadManager.GetPropToLoadFromName("Checkpoint", 1));
        var cells = Kit.Go("Cells").AddComponent<LevelCellsManager>();
        cells.BakeLevel();
        // Exactly one baked object carries LevelCheckpoint, and the first cell lists it among its
        // object indices.
        Assert.Single(cells.cellsObjects, c => c.obj.GetComponent<LevelCheckpoint>());
        Assert.Contains(cells.levelCells[0].objIDs, i => cells.cellsObjects[i].obj.GetComponent<LevelCheckpoint>());
    }

    [Fact]
    public void ARuntimeSpikeBlockOfDimensionBShowsItsTiles()
    {
        File.WriteAllLines(LevelFile(1, 3), new[] { Line(0, -12, OBJECT_TYPE.MAIN, "MAIN"), Line(-4, -1, OBJECT_TYPE.START, "START"),
            Line(8, -2, OBJECT_TYPE.OBSTACLE, "SPIKE_BLOCK_CROSS", 1) });
        // The obstacle record has dimension 1, the B of the test's name.
        Assert.True(SaveLoadManager.LoadLevelData(new LevelSceneData(1, 3, true, false), 1, 3, true));
        // In dimension A a B block shows its A_B tiles, as an A block shows its A_A tiles.
        Assert.True(GameObject.Find("LEVEL_DATA/LEVEL_OBSTACLES/SPIKE_BLOCK_CROSS/BLOCK/DIMENSION_A_B").activeSelf);
    }

    [Fact]
    public void LegacyDialogueFileIsParsed()
    {
        // A build ships no dialogue folder: an error is logged and nothing is read.
        Assert.Null(DialogueSystem.ParseFile("lab_intro"));
        Assert.Contains(log, l => l.StartsWith("Error: ") && l.Contains("lab_intro.json"));
        // The folder and file are made in the copy only, and the next parse reads them.
        string dir = Path.Combine(data, "Resources", "dialogue");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "lab_intro.json"),
            "{\"name\":\"lab_intro\",\"scenes\":[{\"name\":\"arrival\",\"sections\":[{\"focus\":true,\"actor\":\"Professor\",\"position\":\"left\"," +
            "\"dialogue\":[{\"speed\":2,\"anim\":\"talk\",\"emotion\":\"happy\",\"text\":\"Welcome to the lab.\"},{\"speed\":1,\"anim\":\"idle\",\"emotion\":\"calm\",\"text\":\"Mind the spikes.\"}]}]}]}");
        var story = DialogueSystem.ParseFile("lab_intro");
        Assert.Equal("lab_intro", story.name);
        var section = story.scenes.Single().sections.Single();
        Assert.Equal(("arrival", true, "Professor", "left"), (story.scenes[0].name, section.focus, section.actor, section.position));
        // Each line is read as speed, animation, emotion and text, in the order the JSON gives
        // them.
        Assert.Equal(new[] { "2 talk happy Welcome to the lab.", "1 idle calm Mind the spikes." },
            section.dialogue.Select(d => $"{d.speed} {d.anim} {d.emotion} {d.text}"));

        // A missing file gives null and an error naming the file, as in the build case above.
        Assert.Null(DialogueSystem.ParseFile("no_such_file"));
        Assert.Contains(log, l => l.StartsWith("Error: ") && l.Contains("no_such_file.json"));
    }
}
