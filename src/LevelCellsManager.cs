/*
 * Splits the level along x into equal cells starting at x = 0, and keeps active only the scene
 * objects near a tracked target. BakeLevel builds the cells, gathers valid Collider2D objects into
 * cellsObjects and stores in each cell the indices of the objects that overlap it. At runtime,
 * Update maps the target's x to a cell. When that cell changes, every cell tells each of its
 * objects whether the cell lies within one cell of the target. OnDrawGizmos draws cell borders and
 * marks the objects of one cell.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles culling and enabling level objects depending on the player's position.
/// </summary>
public class LevelCellsManager : MonoBehaviour
{
    [Range(1, 100)]
    public int cellCount = 15;
    /// <summary>
    /// Baked cells keep the width they were built with, but UpdateCellPosition divides by the
    /// current value, so changing this needs a new bake.
    /// </summary>
    [Range(1, 100)]
    public int cellSize = 30;
    public bool visualiseCells;
    public bool highlightCellObjects;
    [Range(0, 100)]
    public int cellIndex;
    /// <summary>
    /// The starting -1 makes the first frame run a pass, unless the target's cell also computes to
    /// -1.
    /// </summary>
    int prevCellPosition = -1;
    int cellPosition = -1;
    LevelCell left, right;

    public Transform trackTarget;
    /// <summary>
    /// Each objIDs entry is an index into cellsObjects, so both must come from the same bake.
    /// </summary>
    public LevelCell[] levelCells;
    public List<CellObject> cellsObjects;

    [System.Serializable]
    public class LevelCell
    {
        public int start;
        public int end;
        public List<int> objIDs;

        /// <summary>
        /// The sum is divided as integers: start 30 and end 60 give 45, while an odd sum loses its
        /// half.
        /// </summary>
        public float Middle { get { return (start + end) / 2; } }
        public float Size { get { return end - start; } }

        public bool isOn = true;

        public LevelCell()
        {
            objIDs = new List<int>();
        }

        public void DrawPoints()
        {
            Gizmos.DrawLine(new Vector2(start, -100), new Vector2(start, 100));
            Gizmos.DrawLine(new Vector2(end, -100), new Vector2(end, 100));
        }

        public bool PointWithinCell(Vector2 pos, float padding)
        {
            // Only x is tested, inclusive at both ends and widened by padding: start 30, end 60
            // and padding 5 accept x from 25 to 65.
            return pos.x >= start - padding && pos.x <= end + padding;
        }

        public void SetOverrideState(bool state)
        {

        }

        public void CheckState(bool state)
        {
            for(int i = 0; i < objIDs.Count; i++)
            {
            }
        }
    }

    [System.Serializable]
    public class CellObject
    {
        /// <summary>
        /// Number of cells the object overlaps; at 0 it is in no cell and is never toggled.
        /// </summary>
        public int cellCount;
        public GameObject obj;

        private int checkCount;
        private bool shouldTurnOn;

        public Vector3 Position { get { if (obj != null) return obj.transform.position; return Vector3.zero; } }

        public CellObject(GameObject obj)
        {
            cellCount = 0;
            this.obj = obj;
        }

        /// <summary>
        /// Each cell holding the object calls this once per pass, and on the last call the object
        /// turns on if any call passed true. Example: for an object in cells 3 and 4 with the
        /// target in cell 5, the cells pass false then true, so with cellCount 2 the object is
        /// activated.
        /// </summary>
        public void CheckState(bool state)
        {
            try
            {
                checkCount++;
                if (state)
                    shouldTurnOn = true;

                if (checkCount < cellCount)
                    return;

                if (obj != null)
                {
                    if (shouldTurnOn && !obj.activeSelf)
                        obj.SetActive(true);
                    else if (!shouldTurnOn && obj.activeSelf)
                        obj.SetActive(false);

                }

                shouldTurnOn = false;
                checkCount = 0;
            }
            catch(System.NullReferenceException e)
            {
                Debug.LogError(e.Message);
            }
        }
    }

    void Start()
    {
        visualiseCells = false;
        highlightCellObjects = false;
    }

    void Update()
    {
        if (trackTarget == null)
        {
            if (LevelSessionData.player == null)
                return;

            if (trackTarget == null)
                trackTarget = LevelSessionData.player.transform;
        }

        UpdateCellPosition();
    }

    void UpdateCellPosition()
    {
        // Float division truncated toward zero: x 75 with cellSize 30 gives cell 2, and any x
        // between -30 and 30 gives cell 0.
        cellPosition = (int)(trackTarget.position.x / cellSize);

        if (cellPosition != prevCellPosition)
            UpdateCellVisibility();
    }

    void UpdateCellVisibility()
    {
        prevCellPosition = cellPosition;

        for(int l = 0; l < levelCells.Length; l++)
        {
            // With the target in cell 4, cells 3, 4 and 5 pass true and all others pass false.
            bool state = Mathf.Abs(cellPosition - l) <= 1;

            for(int o = 0; o < levelCells[l].objIDs.Count; o++)
            {
                int index = levelCells[l].objIDs[o];
                cellsObjects[index].CheckState(state);
            }
        }
    }

    void HighlightCellObjects()
    {
        if (levelCells.Length == 0)
            return;

        if (cellsObjects.Count <= 0)
            return;

        Gizmos.color = Color.red;
        cellIndex = Mathf.Clamp(cellIndex, 0, levelCells.Length - 1);

        for (int l = 0; l < levelCells[cellIndex].objIDs.Count; l++)
        {
            int index = levelCells[cellIndex].objIDs[l];
            Gizmos.DrawSphere(cellsObjects[index].Position, 1f);
        }
    }

    public void BakeLevel()
    {
        cellIndex = 0;
        levelCells = new LevelCell[cellCount];

        // Create our level cells
        for (int i = 0; i < cellCount; i++)
        {
            LevelCell l = new LevelCell();
            l.start = i * cellSize;
            l.end = l.start + cellSize;
            levelCells[i] = l;
        }

        // Capture all 2D objects in the scene
        List<Collider2D> obstacles = new List<Collider2D>(Resources.FindObjectsOfTypeAll<Collider2D>());
        cellsObjects = new List<CellObject>();

        // A box one cell wide and 100 tall is moved to each cell's middle at y 0 and serves as the
        // cell's area in the overlap test.
        GameObject boundsHelper = new GameObject("Collider");
        var bounderyCollider = boundsHelper.AddComponent<BoxCollider2D>();
        bounderyCollider.size = new Vector2(levelCells[0].Size, 100);

        for (int o = 0; o < obstacles.Count; o++)
        {
            // Create a cell object for us to control.
            if (!IsValidObject(obstacles[o]))
            {
                // Removing rejected colliders keeps obstacles aligned with cellsObjects, so o is
                // also a valid cellsObjects index; o-- revisits the slot the removal shifted down.
                obstacles.RemoveAt(o);
                o--;
                continue;
            }

            cellsObjects.Add(new CellObject(obstacles[o].gameObject));

            for (int l = 0; l < levelCells.Length; l++)
            {
                boundsHelper.transform.position = new Vector2(levelCells[l].Middle, 0);

                // Only bounds are compared. For cellSize 30, an object spanning x 25 to 35 lands
                // in cells 0 and 1, and one whose bounds miss y -50 to 50 lands in no cell.
                if(obstacles[o].bounds.Intersects(bounderyCollider.bounds))
                {
                    levelCells[l].objIDs.Add(o);
                    cellsObjects[o].cellCount++;
                }
            }

        }

        DestroyImmediate(boundsHelper);
    }

    /// <summary>
    /// Level start and end markers, the level data root, special coins, power-ups and assets outside
    /// the scene are left out of culling.
    /// </summary>
    bool IsValidObject(Collider2D c)
    {
        // FindObjectsOfTypeAll also returns prefab assets, which lie in no scene
        if (!c.gameObject.scene.IsValid())
            return false;

        // Check for our level start
        if (c.name.Contains("LevelStart"))
            return false;

        // Contains matches any name that includes the marker, not only exact names.
        if (c.name.Contains("LevelEnd"))
            return false;

        if (c.name.Contains("LEVEL_DATA"))
            return false;

        if (c.GetComponent<SpecialCoin>())
            return false;

        if (c.CompareTag("PowerUp"))
            return false;

        return true;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        if (visualiseCells)
        {
            for (int i = 0; i < levelCells.Length; i++)
                levelCells[i].DrawPoints();
        }
        else if (levelCells.Length != 0 && (cellIndex < levelCells.Length))
        {
            levelCells[cellIndex].DrawPoints();
        }

        if (highlightCellObjects)
        {
            HighlightCellObjects();
        }
    }
}
