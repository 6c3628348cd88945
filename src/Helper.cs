/*
 * Static helper methods shared across the game: timestamp and file I/O utilities, conversions of
 * 2D colliders, rects and transforms into four-corner point arrays, PlayerPrefs round-trips for
 * the playtest level and quick-play position, a fixed demo-level sequence, tutorial and demo-mode
 * checks, per-world tile colours and small input and maths helpers. The class holds no state of
 * its own apart from MAX_COLOUR; shared state lives in PlayerPrefs, so Set and Get methods must
 * agree on key names and on the underscore-joined format. The demo methods share one ordering:
 * GetDemoLevel by index, GetDemoLevelIndex as its inverse, and GetDemoLevel without an index
 * stepping to the next entry.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Helper
{
    /// <summary>
    /// Colour components below are written as 0-255 values and divided by this to get Unity's 0-1
    /// range; for example 128 / 255 gives about 0.5 alpha.
    /// </summary>
    public const float MAX_COLOUR = 255f;

    // Scripting
    // --------------------------------------------------

    public static string GetDateTime() { return System.DateTime.Now.ToString().Replace("/", "-").Replace(" ", "_").Replace(":", "-"); }

    /// <summary>
    /// Prepends the culture-formatted current time, with slashes turned into dashes, spaces into
    /// underscores and colons into dashes, followed by one space before the message.
    /// </summary>
    public static string InsertDateTime(string message) { return message.Insert(0, string.Format("{0} ", GetDateTime())); }

    /// <summary>
    /// Creates the directory when it is missing and hands back the same path, so a caller can wrap
    /// a path in this and use it straight away, as GetAssetFileNames does.
    /// </summary>
    public static string CheckFilePath(string filePath)
    {
        if (!Directory.Exists(filePath)) { Directory.CreateDirectory(filePath); }
        return filePath;
    }
    /// <summary>
    /// Returns the line at 1-based position lineIndex by reading that many lines and keeping the
    /// last one read. Reading stops early at the first empty line or end of file, which is then
    /// returned as empty or null; a lineIndex of 0 or less returns "".
    /// </summary>
    public static string LoadSingleJSONStringData(string fileName, int lineIndex = 1)
    {
        StreamReader sr = new StreamReader(fileName);

        if (sr == null)
        {
            return "";
        }

        int lineCounter = 0;
        string line = "";

        // Example: with lineIndex 3 and lines "a", "", "c", the loop stops on the second line and
        // returns "".
        for (lineCounter = 0; lineCounter < lineIndex; lineCounter++)
        {
            line = sr.ReadLine();

            if (string.IsNullOrEmpty(line))
            {
                break;
            }
        }

        sr.Close();
        return line;
    }

    /// <summary>
    /// Cuts at the first "(Clone)", the suffix Unity adds to instantiated objects, so
    /// "Crate(Clone)" becomes "Crate"; names without it come back unchanged.
    /// </summary>
    public static string RemoveCloneFromName(string name)
    {
        int index = name.IndexOf("(Clone)");

        if (index >= 0)
        {
            return name.Substring(0, index);
        }

        return name;
    }

    /// <summary>
    /// Maps 0 to 3 to fixed dimension-pair names; any other index, including negatives, falls to
    /// default and gives "".
    /// </summary>
    public static string GetDimensionNameFromIndex(int i)
    {
        switch (i)
        {
            default: return "";
            case 0: return "DIMENSION_A_A";
            case 1: return "DIMENSION_A_B";
            case 2: return "DIMENSION_B_A";
            case 3: return "DIMENSION_B_B";
        }
    }

    public static string RemoveAnyLineEndings(string s)
    {
        // Strips every LF and CR character anywhere in the string, not only at the end.
        return s.Replace("\n", "").Replace("\r", "");
    }

    /// <summary>
    /// Collects the names of every scene currently loaded, in SceneManager order; IsTutorialStage
    /// searches these names.
    /// </summary>
    public static string[] GetActiveSceneNames()
    {
        string[] names = new string[SceneManager.sceneCount];

        for(int i = 0; i < SceneManager.sceneCount; i++)
        {
            names[i] = SceneManager.GetSceneAt(i).name;
        }

        return names;
    }

    /// <summary>
    /// Treats position as a centre and scale as full width and height, returning corners in NW, NE,
    /// SE, SW order; the Vector3 entries convert to Vector2, dropping z.
    /// </summary>
    public static Vector2[] PositionAndScaleToPoints(Vector2 position, Vector3 scale)
    {
        // Extents
        float n = position.y + scale.y / 2.0f; // 100 -> 50
        // Example: position (0, 0) and scale (100, 40) give n 20, s -20, w -50, e 50, so the first
        // corner is (-50, 20).
        float s = position.y - scale.y / 2.0f;
        float w = position.x - scale.x / 2.0f;
        float e = position.x + scale.x / 2.0f;

        return new Vector2[] { new Vector2(w, n), new Vector3(e, n), new Vector3(e, s), new Vector3(w, s) };
    }

    /// <summary>
    /// Same corner order as PositionAndScaleToPoints but in the collider's local space, built from
    /// its offset and size with no transform applied.
    /// </summary>
    public static Vector2[] BoxColliderToPoints(BoxCollider2D collider)
    {
        // Extents
        float n = collider.offset.y + collider.size.y / 2.0f; // 100 -> 50
        float s = collider.offset.y - collider.size.y / 2.0f;
        float w = collider.offset.x - collider.size.x / 2.0f;
        float e = collider.offset.x + collider.size.x / 2.0f;
        
        return new Vector2[] { new Vector2(w, n), new Vector3(e, n), new Vector3(e, s), new Vector3(w, s) };
    }

    /// <summary>
    /// Builds the local corners as BoxColliderToPoints does, then maps each one through t into
    /// world space.
    /// </summary>
    public static Vector2[] BoxColliderToWorldPoints(Transform t, BoxCollider2D collider)
    {
        // Extents
        float n = collider.offset.y + collider.size.y / 2.0f; // 100 -> 50
        float s = collider.offset.y - collider.size.y / 2.0f;
        float w = collider.offset.x - collider.size.x / 2.0f;
        float e = collider.offset.x + collider.size.x / 2.0f;

        var points = new Vector2[] { t.TransformPoint(new Vector2(w, n)), t.TransformPoint(new Vector3(e, n)), t.TransformPoint(new Vector3(e, s)), t.TransformPoint(new Vector3(w, s)) };

        // A negative y scale flips the box vertically, so the transformed top corners land at the
        // bottom; swapping 0 with 3 and 1 with 2 restores the NW, NE, SE, SW order.
        if(t.localScale.y < 0)
        {
            // Swap without a temporary: a = a + b, b = a - b, a = a - b. With points[0] (0, -1)
            // and points[3] (0, 1): the sum is (0, 0), then points[0] becomes (0, 1) and points[3]
            // becomes (0, -1).
            points[3] = points[0] + points[3];
            points[0] = points[3] - points[0];
            points[3] = points[3] - points[0];

            points[2] = points[1] + points[2];
            points[1] = points[2] - points[1];
            points[2] = points[2] - points[1];
        }

        return points;
    }

    /// <summary>
    /// Takes the axis-aligned bounds of the polygon's local points and returns their four
    /// transformed corners in NW, NE, SE, SW order.
    /// </summary>
    public static Vector2[] PolygonColliderToBoxPoints(Transform t, PolygonCollider2D polygonCollider2D)
    {
        // Extents start at zero, so the box always includes the local origin; points (1, 1) and
        // (3, 2) give w 0, s 0, e 3, n 2.
        var n = 0f;
        var s = 0f;
        var w = 0f;
        var e = 0f;

        for (var i = 0; i < polygonCollider2D.points.Length; i++)
        {
            var p = polygonCollider2D.points[i];

            w = Mathf.Min(w, p.x);
            s = Mathf.Min(s, p.y);

            e = Mathf.Max(e, p.x);
            n = Mathf.Max(n, p.y);
        }

        return new Vector2[] { t.TransformPoint(new Vector2(w, n)), t.TransformPoint(new Vector3(e, n)), t.TransformPoint(new Vector3(e, s)), t.TransformPoint(new Vector3(w, s)) };
    }

    /// <summary>
    /// Returns the square of side 2 × radius centred on the transform's local origin, transformed
    /// to world space, in the same corner order.
    /// </summary>
    public static Vector2[] CircleColliderToBoxPoints(Transform t, CircleCollider2D circle)
    {
        // Extents
        float n = circle.radius;
        float s = -circle.radius;
        float w = -circle.radius;
        float e = circle.radius;

        return new Vector2[] { t.TransformPoint(new Vector2(w, n)), t.TransformPoint(new Vector3(e, n)), t.TransformPoint(new Vector3(e, s)), t.TransformPoint(new Vector3(w, s)) };
    }

    public static Vector2[] RectAsPoints(Rect r)
    {
        // Corners start at (x, y) and run through (xMax, y), (xMax, yMax) and (x, yMax), a
        // different starting corner from the collider helpers.
        return new Vector2[] { new Vector2(r.x, r.y), new Vector2(r.xMax, r.y), new Vector2(r.xMax, r.yMax), new Vector2(r.x, r.yMax) };
    }

    public static Vector3 RectMiddle(Rect position)
    {
        // Centre of the rect with z left at 0; a rect at (10, 20) sized 4 by 6 gives (12, 23, 0).
        return new Vector3(position.x + position.width / 2.0f, position.y + position.height / 2.0f);
    }

    /// <summary>
    /// Reads a "world_level" string from PlayerPrefs under key and parses both halves as integers;
    /// a stored "2_7" yields world 2 and level 7. It expects the format SetLevelToLoad writes.
    /// </summary>
    public static void GetLevelToLoad(string key, out int worldNumber, out int levelNumber)
    {
        string selectedLevel = PlayerPrefs.GetString(key);
        worldNumber = System.Convert.ToInt32(selectedLevel.Split('_')[0]);
        levelNumber = System.Convert.ToInt32(selectedLevel.Split('_')[1]);
    }

    public static void SetLevelToLoad(int worldNumber, int levelNumber)
    {
        var levelToLoad = string.Format("{0}_{1}", worldNumber, levelNumber);
        // This is the only key written here, so GetLevelToLoad must be called with "LevelPlaytest"
        // to read the value back.
        PlayerPrefs.SetString("LevelPlaytest", levelToLoad);
    }

    public static void SetQuickPlayPosition(Vector2 position)
    {
        // Stored as "x_y", e.g. (3.5, -2) becomes "3.5_-2"; GetQuickPlayPosition splits on the
        // same underscore.
        var pos = string.Format("{0}_{1}", position.x, position.y);
        PlayerPrefs.SetString("QuickPlayPosition", pos);
    }

    /// <summary>
    /// Maps demo index 1 to 8 to a world and level; any other index leaves both ref values as they
    /// were. GetDemoLevelIndex performs the reverse lookup.
    /// </summary>
    public static void GetDemoLevel(ref int world, ref int level, int levelIndex)
    {
        switch(levelIndex)
        {
            case 1:
                world = 1;
                level = 1;
                break;
            case 2:
                world = 1;
                level = 2;
                break;
            case 3:
                world = 1;
                level = 3;
                break;
            case 4:
                world = 2;
                level = 1;
                break;

            case 5:
                world = 2;
                level = 7;
                break;

            case 6:
                world = 3;
                level = 1;
                break;

            case 7:
                world = 4;
                level = 4;
                break;

            case 8:
                world = 1;
                level = 8;
                break;
        }
    }

    /// <summary>
    /// Advances world and level to the next entry of the same demo order, e.g. 2-1 to 2-7, with 1-8
    /// wrapping back to 1-1; pairs outside the order are left unchanged.
    /// </summary>
    public static void GetDemoLevel(ref int world, ref int level)
    {
        string str = string.Format("{0}-{1}", world, level);
        switch (str)
        {
            default:
                break;
            case "1-1":
                world = 1;
                level = 2;
                break;
            case "1-2":
                world = 1;
                level = 3;
                break;
            case "1-3":
                world = 2;
                level = 1;
                break;
            case "2-1":
                world = 2;
                level = 7;
                break;
            case "2-7":
                world = 3;
                level = 1;
                break;
            case "3-1":
                world = 4;
                level = 4;
                break;
            case "4-4":
                world = 1;
                level = 8;
                break;
            case "1-8":
                world = 1;
                level = 1;
                break;
        }
    }

    /// <summary>
    /// Gives every transform the same position, in world space unless local is true.
    /// </summary>
    public static void SetPositions(Transform[] t, Vector3 position, bool local = false)
    {
        for(int i = 0; i < t.Length; i++)
        {
            if(local == false)
            {
                t[i].position = position;
            }
            else
            {
                t[i].localPosition = position;
            }
        }
    }

    /// <summary>
    /// Every transform gets the same localScale; an empty array does nothing.
    /// </summary>
    public static void SetScales(Transform[] t, Vector3 scale)
    {
        for (int i = 0; i < t.Length; i++)
        {
            t[i].localScale = scale;
        }
    }

    /// <summary>
    /// Moves the scale a fraction of the remaining way toward targetScale on each call. With speed
    /// 10 and deltaTime 0.016 the fraction is 0.16; Vector3.Lerp clamps it to 0-1, so a fraction of
    /// 1 or more snaps to the target. With delta false the fraction is speed itself. A null
    /// transform is ignored.
    /// </summary>
    public static void LerpScale(Transform t, Vector3 targetScale, float speed, bool delta = true)
    {
        if(t == null)
        {
            return;
        }

        t.localScale = Vector3.Lerp(t.localScale, targetScale, speed * (delta ? Time.deltaTime : 1.0f));
    }

    /// <summary>
    /// Same as LerpScale but driven by unscaledDeltaTime, so it keeps moving while Time.timeScale
    /// is 0.
    /// </summary>
    public static void LerpScaleUnscaled(Transform t, Vector3 targetScale, float speed, bool delta = true)
    {
        if (t == null)
        {
            return;
        }

        t.localScale = Vector3.Lerp(t.localScale, targetScale, speed * (delta ? Time.unscaledDeltaTime : 1.0f));
    }

    public static bool IsTutorialStage(int world, int level)
    {
        // Level 0 of world 1 counts as the tutorial.
        return world == 1 && level == 0;
    }

    /// <summary>
    /// First looks for a loaded scene whose name contains "1-0"; only when none is found and an
    /// object named LEVEL_DATA exists does it ask LevelManager.levelData for world 1, level 0.
    /// </summary>
    public static bool IsTutorialStage()
    {
        var sceneNames = GetActiveSceneNames();
        var result = System.Array.Find(sceneNames, element => element.Contains("1-0"));
        if (string.IsNullOrEmpty(result) && GameObject.Find("LEVEL_DATA"))
        {
            return LevelManager.levelData.world == 1 && LevelManager.levelData.level == 0;
        }
        return !string.IsNullOrEmpty(result);
    }

    public static bool IsDimAOrB(WORLD_DIMENSION platformDimension)
    {
        return platformDimension == WORLD_DIMENSION.A || platformDimension == WORLD_DIMENSION.B;
    }

    /// <summary>
    /// Writes data as the whole file content, creating the file or replacing what was there, then
    /// flushes and closes it; returns true once that completes.
    /// </summary>
    public static bool WriteStringData(string data, string fileName)
    {
        StreamWriter sw = new StreamWriter(fileName);

        if (sw == null)
        {
            ConsoleManager.LogError(string.Format("FILE ERROR: Failed to write data: {0}", data), false);
            return false;
        }

        //Write Json
        sw.Write(data);
        sw.Flush();
        sw.Close();

        return true;
    }

    /// <summary>
    /// Fills the list name files.
    /// </summary>
    public static bool GetAssetFileNames(out List<string> files, string filePath, string fileType = "")
    {
        files = new List<string>();


        // The directory is created first if missing, so a new empty folder leads to a false
        // result.
        DirectoryInfo directory = new DirectoryInfo(Helper.CheckFilePath(filePath));

        // With no type given every file is listed.
        var type = fileType != "" ? fileType : "*";

        // No matching files means false, with files left as an empty list.
        if (directory.GetFiles(type).Length == 0)
        {
            return false;
        }

        FileInfo[] files_ = directory.GetFiles(type);

        for (int i = 0; i < files_.Length; i++)
        {
            // Unity .meta sidecar files are skipped.
            if (files_[i].Name.Contains(".meta"))
            {
                continue;
            }

            // Keeps only the text before the first dot, so "level.01.json" is listed as "level";
            // the result is false when every match was skipped.
            files.Add(files_[i].Name.Split('.')[0]);
        }

        return files.Count > 0;
    }

    /// <summary>
    /// Inclusive at both ends: InRange(5, 0, 5) is true.
    /// </summary>
    public static bool InRange(int v, int min, int max)
    {
        return v >= min && v <= max;
    }

    /// <summary>
    /// Even-odd ray casting: each polygon edge crossed by a horizontal ray running right from point
    /// flips inside. j trails i by one vertex, so every edge, including the last-to-first one, is
    /// tested once.
    /// </summary>
    public static bool IsPointInPolygon(Vector2[] polygon, Vector2 point)
    {
        var inside = false;
        // Example: square (0,0), (2,0), (2,2), (0,2) and point (1,1): only the edges at x 0 and x
        // 2 span y 1, and only x 2 lies right of the point, so one flip gives true.
        var j = polygon.Length - 1;

        for (int i = 0; i < polygon.Length; i++)
        {
            // Horizontal edges never pass this test, which keeps the division below from having a
            // zero denominator.
            if (polygon[i].y > point.y != polygon[j].y > point.y) // point is between the two y-s of a line
            {
                if (point.x < (polygon[j].x - polygon[i].x) * (point.y - polygon[i].y) / (polygon[j].y - polygon[i].y) + polygon[i].x) // if the point, on its axis, to the left of the intersection of the line with the point's axis
                {
                    inside = !inside;
                }
            }
            j = i;
        }

        return inside;
    }

    
    /// <summary>
    /// Full Demo Mode
    /// </summary>
    public static bool IsDemoMode()
    {
        // True only when the DemoMode key exists and holds 1; any other value or a missing key
        // means false.
        return PlayerPrefs.HasKey("DemoMode") && PlayerPrefs.GetInt("DemoMode") == 1;
    }

    /// <summary>
    /// Returns false and leaves position untouched when nothing was stored; otherwise parses the
    /// "x_y" string written by SetQuickPlayPosition and sets z to 0.
    /// </summary>
    public static bool GetQuickPlayPosition(ref Vector3 position)
    { 
        if (!PlayerPrefs.HasKey("QuickPlayPosition"))
        {
            return false;
        }

        string selectedPosition = PlayerPrefs.GetString("QuickPlayPosition");

        float x = (float)System.Convert.ToDouble(selectedPosition.Split('_')[0]);
        float y = (float)System.Convert.ToDouble(selectedPosition.Split('_')[1]);
        position = new Vector2(x, y);
        return true;
    }

    /// <summary>
    /// Casts a 2D ray against layers up to length; on a hit it writes the contact point and returns
    /// true, and on a miss hitPoint keeps its old value.
    /// </summary>
    public static bool GetObstructionHitPoint(ref Vector2 hitPoint, Vector2 position, Vector2 direction, float length, LayerMask layers)
    {
        RaycastHit2D hit = Physics2D.Raycast(position, direction, length, layers);

        if (hit.collider == null)
            return false;

        hitPoint = hit.point;

        return true;
    }

    /// <summary>
    /// Reverse of GetDemoLevel by index: 2-1 gives 4, 1-8 gives 8, and any pair outside the demo
    /// order gives -1.
    /// </summary>
    public static int GetDemoLevelIndex(int world, int level)
    {
        string id = string.Format("{0}-{1}", world, level);
        switch (id)
        {
        
            case "1-1": 
            {
                return 1;
            }
            case "1-2":
            {
                return 2;
            }
            case "1-3":
            {
                return 3;
            }
            case "2-1":
            {
                return 4;
            }
            case "2-7":
            {
                return 5;
            }
            case "3-1":
            {
                return 6;
            }
            case "4-4":
                {
                    return 7;
                }
            case "1-8":
            {
                return 8;
            }
        }

        return -1;
    }




    // Level Design
    // --------------------------------------------------
#region LEVEL_DESIGN
    public static Color GetFillTileColour(int worldNumber, WORLD_DIMENSION worldDimension, WORLD_DIMENSION platformDimension)
    {
        // Colours are chosen by world, then by the platform's dimension; a platform of dimension A
        // shown while the world is in B, or the reverse, gets alpha 128 to fade it, otherwise
        // alpha is 255.
        int alpha = 255;
        // worldNumber is cast directly to LEVEL_WORLD; a number with no matching case, or a
        // platform dimension other than A, B or NEUTRAL, ends at white.
        LEVEL_WORLD world = (LEVEL_WORLD)worldNumber;
        switch (world)
        {
            case LEVEL_WORLD.LAB:
                {
                    if (platformDimension == WORLD_DIMENSION.A)
                    {
                        if (worldDimension == WORLD_DIMENSION.B)
                        {
                            alpha = 128;
                        }
                        return new Color(6, 27, 30, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.B)
                    {
                        if (worldDimension == WORLD_DIMENSION.A)
                        {
                            alpha = 128;
                        }
                        return new Color(60, 39, 0, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.NEUTRAL)
                    {
                        // NEUTRAL platforms use the same opaque grey in every world and ignore the
                        // world dimension.
                        return new Color(47, 52, 53, 255) / MAX_COLOUR;
                    }
                    break;
                }
            case LEVEL_WORLD.JUNGLE:
                {
                    if (platformDimension == WORLD_DIMENSION.A)
                    {
                        if (worldDimension == WORLD_DIMENSION.B)
                        {
                            alpha = 128;
                        }
                        return new Color(7, 51, 23, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.B)
                    {
                        if (worldDimension == WORLD_DIMENSION.A)
                        {
                            alpha = 128;
                        }
                        return new Color(135, 46, 0, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.NEUTRAL)
                    {
                        return new Color(47, 52, 53, 255) / MAX_COLOUR;
                    }
                    break;
                }
            case LEVEL_WORLD.FIRE:
                {
                    if (platformDimension == WORLD_DIMENSION.A)
                    {
                        if (worldDimension == WORLD_DIMENSION.B)
                        {
                            alpha = 128;
                        }
                        return new Color(96, 26, 19, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.B)
                    {
                        if (worldDimension == WORLD_DIMENSION.A)
                        {
                            alpha = 128;
                        }
                        return new Color(76, 40, 1, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.NEUTRAL)
                    {
                        return new Color(47, 52, 53, 255) / MAX_COLOUR;
                    }
                    break;
                }
            case LEVEL_WORLD.SPACE:
                {
                    if (platformDimension == WORLD_DIMENSION.A)
                    {
                        if (worldDimension == WORLD_DIMENSION.B)
                        {
                            alpha = 128;
                        }
                        return new Color(139, 57, 139, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.B)
                    {
                        if (worldDimension == WORLD_DIMENSION.A)
                        {
                            alpha = 128;
                        }
                        return new Color(216, 148, 0, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.NEUTRAL)
                    {
                        return new Color(47, 52, 53, 255) / MAX_COLOUR;
                    }
                    break;
                }
            // DARK uses the same A and B colours as LAB.
            case LEVEL_WORLD.DARK:
                {
                    if (platformDimension == WORLD_DIMENSION.A)
                    {
                        if (worldDimension == WORLD_DIMENSION.B)
                        {
                            alpha = 128;
                        }
                        return new Color(6, 27, 30, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.B)
                    {
                        if (worldDimension == WORLD_DIMENSION.A)
                        {
                            alpha = 128;
                        }
                        return new Color(60, 39, 0, alpha) / MAX_COLOUR;
                    }
                    else if (platformDimension == WORLD_DIMENSION.NEUTRAL)
                    {
                        return new Color(47, 52, 53, 255) / MAX_COLOUR;
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }

        return Color.white;
    }
    #endregion //LEVEL_DESIGN

    #region INPUT_DESIGN
    /// <summary>
    /// Fraction of the way value lies from min to max, not clamped: with min 10 and max 20, 15
    /// gives 0.5 and 25 gives 1.5.
    /// </summary>
    public static float PercentWithinRange(float min, float max, float value)
    {
        return ((value - min) / (max - min));
    }

    /// <summary>
    /// Reduces the scroll axis to its sign: 1 for up, -1 for down, 0 when the wheel is still.
    /// </summary>
    public static int GetMouseScroll()
    {
        float direction = Input.GetAxis("Mouse ScrollWheel");

        if (direction > 0f) // scroll up
        {
            return (1);
        }
        else if (direction < 0f) // scroll down
        {
            return (-1);
        }

        return (0);
    }
    #endregion //INPUT_DESIGN
}
