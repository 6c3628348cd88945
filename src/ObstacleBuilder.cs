/*
 * Builds spike obstacles as GameObject hierarchies for one obstacle type, world and dimension. The
 * constructor loads the sprites that type needs. BuildObstacle then makes either a single spike or
 * a spike block, places it at the given position and parents it under the LEVEL_OBSTACLES object.
 * A single spike carries one neutral sprite child or up to four dimension children, which are
 * listed in a DimensionSwitchObject when one is added. A spike block is a 2x2 block platform from
 * PlatformBuilder, with spikes attached on the sides its type names.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleBuilder
{
    OBSTACLE_TYPE currentObstacle;

    int worldNumber;

    List<Sprite> requiredSprites;

    Vector2 position;

    WORLD_DIMENSION dimensionType;

    bool manualSwitch;
    /// <summary>
    /// When true, only the children a fixed dimension needs are built and block spikes get
    /// colliders; when false, all four dimension children are built and block roots get an extra
    /// trigger box.
    /// </summary>
    bool isRuntime;

    public ObstacleBuilder(OBSTACLE_TYPE currentObstacle, WORLD_DIMENSION dimensionType, int worldNumber, bool isRuntime)
    {
        this.currentObstacle = currentObstacle;
        this.worldNumber = worldNumber;
        this.isRuntime = isRuntime;
        this.dimensionType = dimensionType;
        LoadRequiredAssets();
    }

    public bool BuildObstacle(Vector2 position, bool manualSwitch)
    {
        // Only spike types load sprites, so any other obstacle type fails here.
        if (requiredSprites == null || requiredSprites.Count <= 0)
            return false;

        Transform obstacle = null;
        // Stored in fields because the build methods read position and manualSwitch from here
        // rather than from parameters.
        this.position = position;
        this.manualSwitch = manualSwitch;

        switch (currentObstacle)
        {
            case OBSTACLE_TYPE.SPIKE_DOWN:
            case OBSTACLE_TYPE.SPIKE_LEFT:
            case OBSTACLE_TYPE.SPIKE_RIGHT:
            case OBSTACLE_TYPE.SPIKE_UP:
                // A standalone spike always gets its collider, whatever isRuntime says.
                obstacle = BuildSpikeOne(true);
                break;
            case OBSTACLE_TYPE.SPIKE_BLOCK_LEFT_RIGHT:
            case OBSTACLE_TYPE.SPIKE_BLOCK_LEFT:
            case OBSTACLE_TYPE.SPIKE_BLOCK_RIGHT:
            case OBSTACLE_TYPE.SPIKE_BLOCK_UP:
            case OBSTACLE_TYPE.SPIKE_BLOCK_DOWN:
            case OBSTACLE_TYPE.SPIKE_BLOCK_LEFT_RIGHT_UP:
            case OBSTACLE_TYPE.SPIKE_BLOCK_CROSS:
                obstacle = BuildSpikeBlock(isRuntime);
                break;
        }

        if (obstacle == null)
            return false;

        // GameObject.Find returns null when no LEVEL_OBSTACLES object exists, and reading its
        // transform then throws.
        Transform holder = GameObject.Find("LEVEL_OBSTACLES").transform;

        // Position is set before parenting, and SetParent keeps world position by default, so the
        // obstacle stays where it was placed.
        obstacle.position = this.position;
        obstacle.SetParent(holder);

        return true;
    }

    #region Assets
    void LoadRequiredAssets()
    {
        requiredSprites = new List<Sprite>();

        switch (currentObstacle)
        {
            // Load the spike one set
            case OBSTACLE_TYPE.SPIKE_DOWN:
            case OBSTACLE_TYPE.SPIKE_LEFT:
            case OBSTACLE_TYPE.SPIKE_RIGHT:
            case OBSTACLE_TYPE.SPIKE_UP:
            case OBSTACLE_TYPE.SPIKE_BLOCK_LEFT_RIGHT:
            case OBSTACLE_TYPE.SPIKE_BLOCK_LEFT:
            case OBSTACLE_TYPE.SPIKE_BLOCK_RIGHT:
            case OBSTACLE_TYPE.SPIKE_BLOCK_UP:
            case OBSTACLE_TYPE.SPIKE_BLOCK_DOWN:
            case OBSTACLE_TYPE.SPIKE_BLOCK_LEFT_RIGHT_UP:
            case OBSTACLE_TYPE.SPIKE_BLOCK_CROSS:
                LoadSpikeOneAssets();
                break;
        }
    }

    void LoadSpikeBlockAssets()
    {

    }

    void LoadSpikeOneAssets()
    {
        // Sprites come from Resources under sprites/spikes/world_N/. Neutral loads one; otherwise
        // four are loaded, in the order the spike's four dimension slots index them.
        string folder = string.Format("sprites/spikes/world_{0}/", worldNumber);
        if (dimensionType == WORLD_DIMENSION.NEUTRAL)
        {
            requiredSprites.Add(Resources.Load<Sprite>(folder + "n_wide"));
            return;
        }

        requiredSprites.Add(Resources.Load<Sprite>(folder + "a_wide_1"));
        requiredSprites.Add(Resources.Load<Sprite>(folder + "b_wide_1"));
        requiredSprites.Add(Resources.Load<Sprite>(folder + "b_wide_2"));
        requiredSprites.Add(Resources.Load<Sprite>(folder + "a_wide_2"));
    }
    #endregion

    Transform BuildSpikeBlock(bool addCollider)
    {
        // The block root carries the Spike tag and Obstacle layer; the block platform and the
        // spikes become its children.
        Transform spikeBlockObj = new GameObject(currentObstacle.ToString()).transform;
        spikeBlockObj.tag = "Spike";
        spikeBlockObj.gameObject.layer = LayerMask.NameToLayer("Obstacle");

        // Create our builder
        PlatformBuilder pB = new PlatformBuilder("BLOCK", 2, 2, position, PLATFORM_TYPE.BLOCK, dimensionType, worldNumber, false, addCollider, true, isRuntime, true);
        // If PlatformBuilder cannot create the platform, no obstacle is returned.
        if (!pB.CreateNewPlatform(true))
            return null;

        GameObject block = pB.CreatedPlatform;
        if (block.GetComponent<DimensionSwitcher>())
        {
            // The block platform's switcher is given this builder's dimension.
            block.GetComponent<DimensionSwitcher>().dimensionType = dimensionType;
        }

        if (block == null)
            return null;

        // Generate necessary children
        CreateSpikeElement(spikeBlockObj, currentObstacle);
        // The platform is centred on the root, which is the point the spike offsets are measured
        // from.
        block.transform.SetParent(spikeBlockObj);
        block.transform.localPosition = Vector3.zero;


        if (!isRuntime)
        {
            // Create our top collider
            BoxCollider2D topCollider = spikeBlockObj.gameObject.AddComponent<BoxCollider2D>();
            topCollider.size = Vector2.one;
            topCollider.isTrigger = true;
        }

        spikeBlockObj.gameObject.AddComponent<DimensionSwitchParent>().dimensionType = dimensionType;

        return spikeBlockObj;
    }

    /// <summary>
    /// Attaches spike children to a block root. Each side builds a spike, points its up axis
    /// outward and places it one unit from the root's centre along that axis. Combined types
    /// recurse into the single sides, so CROSS adds left, right, up and down. These spikes get
    /// colliders only when isRuntime is set.
    /// </summary>
    void CreateSpikeElement(Transform obstacle, OBSTACLE_TYPE type)
    {
        switch (type)
        {
            case OBSTACLE_TYPE.SPIKE_BLOCK_LEFT:
                Transform left = BuildSpikeOne(isRuntime);
                // The up axis is set before parenting, and SetParent keeps world rotation, so the
                // spike's up axis points along -x; the UP case keeps the default orientation.
                left.up = -Vector3.right;
                left.SetParent(obstacle);
                left.localPosition = -Vector3.right;
                break;
            case OBSTACLE_TYPE.SPIKE_BLOCK_RIGHT:
                Transform right = BuildSpikeOne(isRuntime);
                right.up = Vector3.right;
                right.SetParent(obstacle);
                right.localPosition = Vector3.right;
                break;
            case OBSTACLE_TYPE.SPIKE_BLOCK_UP:
                Transform up = BuildSpikeOne(isRuntime);
                up.SetParent(obstacle);
                up.localPosition = Vector3.up;
                break;
            case OBSTACLE_TYPE.SPIKE_BLOCK_DOWN:
                Transform down = BuildSpikeOne(isRuntime);
                down.up = Vector3.down;
                down.SetParent(obstacle);
                down.localPosition = Vector3.down;
                break;
            case OBSTACLE_TYPE.SPIKE_BLOCK_LEFT_RIGHT:
                CreateSpikeElement(obstacle, OBSTACLE_TYPE.SPIKE_BLOCK_LEFT);
                CreateSpikeElement(obstacle, OBSTACLE_TYPE.SPIKE_BLOCK_RIGHT);
                break;
            case OBSTACLE_TYPE.SPIKE_BLOCK_LEFT_RIGHT_UP:
                CreateSpikeElement(obstacle, OBSTACLE_TYPE.SPIKE_BLOCK_LEFT);
                CreateSpikeElement(obstacle, OBSTACLE_TYPE.SPIKE_BLOCK_RIGHT);
                CreateSpikeElement(obstacle, OBSTACLE_TYPE.SPIKE_BLOCK_UP);
                break;
            case OBSTACLE_TYPE.SPIKE_BLOCK_CROSS:
                CreateSpikeElement(obstacle, OBSTACLE_TYPE.SPIKE_BLOCK_LEFT);
                CreateSpikeElement(obstacle, OBSTACLE_TYPE.SPIKE_BLOCK_RIGHT);
                CreateSpikeElement(obstacle, OBSTACLE_TYPE.SPIKE_BLOCK_UP);
                CreateSpikeElement(obstacle, OBSTACLE_TYPE.SPIKE_BLOCK_DOWN);
                break;
            default:
                break;
        }
    }

    Transform BuildSpikeOne(bool addCollider)
    {
        // Non-neutral spikes need all four sprites; with fewer, no spike is made.
        if (dimensionType != WORLD_DIMENSION.NEUTRAL && requiredSprites.Count < 4)
            return null;

        Transform obstacle = new GameObject(currentObstacle.ToString()).transform;
        obstacle.tag = "Spike";
        obstacle.gameObject.layer = LayerMask.NameToLayer("Obstacle");

        DimensionSwitchObject dS = null;
        // A switcher is added to every non-neutral spike and, outside runtime, to neutral ones
        // too. It gets one slot for neutral and four otherwise, filled in the loop below.
        if (dimensionType != WORLD_DIMENSION.NEUTRAL || !isRuntime)
        {
            dS = obstacle.gameObject.AddComponent<DimensionSwitchObject>();
            dS.dimensionType = dimensionType;
            dS.manualSwitch = manualSwitch;
            dS.dimensionObjects = new GameObject[dimensionType == WORLD_DIMENSION.NEUTRAL ? 1 : 4];
            dS.switchOnStart = true;
        }

        // Create our collider for the obstacle
        if (addCollider)
        {
            // Get the polygon collider and set the parameters
            PolygonCollider2D poly = obstacle.gameObject.AddComponent<PolygonCollider2D>();
            poly.isTrigger = true;
            // The trigger is a triangle with its base from x -0.3 to 0.3 at y -0.25 and its apex
            // at y 0.25, shifted down 0.3, so in local space it spans y -0.55 to -0.05.
            poly.offset = Vector2.up * -0.3f;
            poly.pathCount = 1;
            poly.SetPath(0, new Vector2[] { new Vector2(-0.3f, -0.25f), new Vector2(0.3f, -0.25f), new Vector2(0f, 0.25f), new Vector2(0f, 0.25f) });
        }

        GameObject[] parents = BuildObstacleParents();
        
        // Slot i uses parents[i] and requiredSprites[i]; slots 0 and 1 count as dimension A, and
        // slots 2 and 3 as B. A runtime A spike only fills slots 0 and 2, because
        // BuildObstacleParents leaves 1 and 3 null and those are skipped.
        for(int i = 0; i < (dimensionType == WORLD_DIMENSION.NEUTRAL ? 1 : 4); i++)
        {
            WORLD_DIMENSION colorType = i <= 1 ? WORLD_DIMENSION.A : WORLD_DIMENSION.B;

            if (parents[i] == null)
                continue;

            parents[i].transform.SetParent(obstacle);
            parents[i].transform.localPosition = Vector3.zero;

            if (dS != null)
                dS.dimensionObjects[i] = parents[i];

            SpriteRenderer renderer = parents[i].AddComponent<SpriteRenderer>();
            renderer.sprite = requiredSprites[i];

            // Slots of the other dimension are drawn at alpha 0.3: for a B spike, slots 0 and 1
            // are faded. Neutral spikes are never faded.
            switch (colorType)
            {
                case WORLD_DIMENSION.A:
                    if (dimensionType == WORLD_DIMENSION.B)
                    {
                        Color c = renderer.color;
                        c.a = 0.3f;
                        renderer.color = c;
                    }
                    break;
                case WORLD_DIMENSION.B:
                    if (dimensionType == WORLD_DIMENSION.A)
                    {
                        Color c = renderer.color;
                        c.a = 0.3f;
                        renderer.color = c;
                    }
                    break;
                default:
                    break;
            }

            // Non-neutral children all start inactive; nothing here turns any of them on.
            if (dimensionType != WORLD_DIMENSION.NEUTRAL)
                parents[i].SetActive(false);
        }

        // Narrowed to 0.85 in x after the collider is set, so the collider narrows with it.
        obstacle.localScale = new Vector3(0.85f, 1, 1);
        obstacle.gameObject.AddComponent<Obstacle>();

        // Only the single-spike left, right and down types are rotated here. UP and all block
        // types keep the default up, and CreateSpikeElement orients block spikes itself.
        switch (currentObstacle)
        {
            case OBSTACLE_TYPE.SPIKE_LEFT:
                obstacle.up = -Vector3.right;
                break;
            case OBSTACLE_TYPE.SPIKE_RIGHT:
                obstacle.up = Vector3.right;
                break;
            case OBSTACLE_TYPE.SPIKE_DOWN:
                obstacle.up = Vector3.down;
                break;

        }

        return obstacle;
    }

    /// <summary>
    /// Returns one neutral parent, or four slots in the order DIMENSION_A_A, DIMENSION_A_B,
    /// DIMENSION_B_A, DIMENSION_B_B. Runtime A keeps only slots 0 and 2, and runtime B only slots 1
    /// and 3; the other slots are null.
    /// </summary>
    GameObject[] BuildObstacleParents()
    {
        // Create our obstacle parent
        if (this.dimensionType == WORLD_DIMENSION.NEUTRAL)
        {
            // Create our parent
            GameObject parentNeutral = new GameObject("DIMENSION_N");

            return new GameObject[] { parentNeutral };
        }

        // If dimensionType A, create only A parents
        if (isRuntime && this.dimensionType == WORLD_DIMENSION.A)
        {
            // Create our parent
            GameObject parentA = new GameObject("DIMENSION_A_A");
            GameObject parentB = new GameObject("DIMENSION_B_A");

            return new GameObject[] { parentA, null, parentB, null };
        }
        else if (isRuntime && this.dimensionType == WORLD_DIMENSION.B)
        {
            // Create our parent
            GameObject parentA = new GameObject("DIMENSION_A_B");
            GameObject parentB = new GameObject("DIMENSION_B_B");

            return new GameObject[] { null, parentA, null, parentB };
        }

        GameObject parentA1 = new GameObject("DIMENSION_A_A");
        GameObject parentA2 = new GameObject("DIMENSION_A_B");
        GameObject parentB1 = new GameObject("DIMENSION_B_A");
        GameObject parentB2 = new GameObject("DIMENSION_B_B");

        return new GameObject[] { parentA1, parentA2, parentB1, parentB2 };
    }
}
