/*
 * Builds a tiled platform GameObject from its width, height, type and dimension. CreateNewPlatform
 * sets the order: SetObjectCount picks one neutral slot or four dimension slots,
 * PreloadPlatformData loads sprites per slot, BuildPlatformParent makes the root and its slot
 * children under a DimensionSwitchObject, and BuildPlatformData places border tiles, a stretched
 * fill tile, a collider and the final transform. GetTile maps each grid cell to a sprite slot,
 * flips and quarter turns, and BuildTile turns that into a placed SpriteRenderer.
 * RuntimePlatformInfo and PlatformAsset are small data holders used alongside.
 */
using UnityEngine;

public class PlatformBuilder
{
	// ----- Publics ----- //
	public GameObject CreatedPlatform { get; protected set; }

	/// <summary>
	/// Indices into PlatformAssetData.sprites, which LoadAssetData sizes to 3, so these must stay 0
	/// to 2.
	/// </summary>
	public const int CORNER_TILE = 0;
	public const int EDGE_TILE = 1;
	public const int FILL_TILE = 2;

	// ----- Protecteds ----- //
	protected string name;
	protected int width;
	protected int height;
	protected int worldNumber;

	protected bool createColliders;
	protected bool createPrefab;
	protected bool manualSwitch;
	protected bool isRunTime;
	protected bool switchOnStart;

	protected GameObject[] platformParents;
	protected PLATFORM_TYPE platformType;
	protected WORLD_DIMENSION platformDimension;
	protected Vector2 position;
	/// <summary>
	/// Incremented once per finished build at the integer value of the platform type.
	/// </summary>
	protected int[] platformCounts = new int[3];
	protected int dimensionObjectCount; // 1 for neutral, 4 for dimensional

	// We use a 2D array for storing script references because otherwise it'd be a jagged array!
	protected DimensionSwitchObject[,] masterPlatformScripts = new DimensionSwitchObject[3, 2];

	/// <summary>
	/// One entry per slot, in the same order as platformParents; a null entry marks a slot that is
	/// not built, and BuildEdges and CreateFillTile skip it.
	/// </summary>
	protected PlatformAssetData[] assetData;

	/***********************************************/
	/************ Main Platform Building ***********/
	/***********************************************/

	public PlatformBuilder()
	{
	}

	public PlatformBuilder(string name, int width, int height, Vector2 position, PLATFORM_TYPE platformType,
		WORLD_DIMENSION platformDimension, int worldNumber, bool createPrefab,
		bool createColliders = true, bool manualSwitch = false, bool isRunTime = false,
		bool switchOnStart = false)
	{
		this.name = name;
		this.width = width;
		this.height = height;
		this.platformType = platformType;
		this.createPrefab = createPrefab;
		this.isRunTime = isRunTime;

		this.position = position;
		this.worldNumber = worldNumber;
		this.createColliders = createColliders;
		this.manualSwitch = manualSwitch;
		this.platformDimension = platformDimension;
		this.switchOnStart = switchOnStart;
	}

	/// <summary>
	/// Sets the same fields as the constructor, so an existing builder can be given new settings
	/// before CreateNewPlatform runs again.
	/// </summary>
	public void Init(string name, int width, int height, Vector2 position, PLATFORM_TYPE platformType,
	WORLD_DIMENSION platformDimension, int worldNumber, bool createPrefab,
	bool createColliders = true, bool manualSwitch = false, bool isRunTime = false,
	bool switchOnStart = false)
	{
		this.name = name;
		this.width = width;
		this.height = height;
		this.platformType = platformType;
		this.createPrefab = createPrefab;
		this.isRunTime = isRunTime;

		this.position = position;
		this.worldNumber = worldNumber;
		this.createColliders = createColliders;
		this.manualSwitch = manualSwitch;
		this.platformDimension = platformDimension;
		this.switchOnStart = switchOnStart;
	}

	public bool CreateNewPlatform(bool loadAssets = true)
	{
		if (CreatedPlatform != null)
		{
			// Only drops the reference; the earlier GameObject is not destroyed and stays in the
			// scene.
			CreatedPlatform = null;
		}

        // Must run first because preloading and parent building both switch on
        // dimensionObjectCount.
        SetObjectCount();

        // With loadAssets false the assetData from an earlier call is reused, so a builder's first
        // build needs it true or assetData is null when tiles are placed.
        if (loadAssets)
        {
            if (!PreloadPlatformData())
            {
                Debug.Log("Create platform error: Failed to load the assets!");
                return false;
            }
        }

        BuildPlatformParent();
		return BuildPlatformData();
	}

	/***********************************************/
	/************** Callable functions *************/
	/***********************************************/

	public void LogPlatformCounts()
	{
	}

	/// <summary>
	/// Height only has to match in thickness: height 1 matches only height 1, and any height above
	/// 1 matches any other above 1; e.g. a stored height of 3 accepts 5 but not 1.
	/// </summary>
	public bool CanRecycle(PLATFORM_TYPE platformType, WORLD_DIMENSION platformDimension, int height)
	{
		if (CreatedPlatform == null)
		{
			return false;
		}

		if (height == 1 && this.height > 1)
		{
			return false;
		}

		if (height > 1 && this.height == 1)
		{
			return false;
		}

		return this.platformType == platformType && this.platformDimension == platformDimension;
	}

    protected virtual void SetObjectCount()
    {
        // Neutral platforms use one slot; other dimensions use four, ordered world dimension by
        // tile dimension: A_A, A_B, B_A, B_B.
        this.dimensionObjectCount = this.platformDimension == WORLD_DIMENSION.NEUTRAL ? 1 : 4;
    }

    /***********************************************/
    /************** Platform Components ************/
    /***********************************************/
    protected virtual void BuildPlatformColliders()
	{
		if (!this.createColliders)
			return;

		this.BuildPlatformCollider();
	}

    protected virtual void BuildPlatformCollider(GameObject parent = null, bool isTrigger = false)
    {
        // Half the tile counts, because BuildTile spaces tiles 0.5 units apart; e.g. width 4 and
        // height 2 give a 2 x 1 box.
        float size_x = this.width / 2.0f;
        float size_y = this.height / 2.0f;

        // Without a parent, the collider goes on the root platform object.
        BoxCollider2D collider = parent != null ? parent.AddComponent<BoxCollider2D>() : this.CreatedPlatform.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(size_x, size_y);
        collider.isTrigger = isTrigger;
    }

	/***********************************************/
	/************ Platform Object Building *********/
	/***********************************************/

	protected virtual void BuildPlatformParent()
	{
		// Instantiate empty game object with name
		this.CreatedPlatform = new GameObject(this.name);
		this.CreatedPlatform.tag = "Floor";
		this.CreatedPlatform.layer = LayerMask.NameToLayer("Floor");

		this.BuildDimensionTransforms();

		// Attaches to the LEVEL_PLATFORMS object when one exists; otherwise the platform stays at
		// the scene root.
		if(GameObject.Find("LEVEL_PLATFORMS"))
			CreatedPlatform.transform.SetParent(GameObject.Find("LEVEL_PLATFORMS").transform);
	}

	protected virtual void BuildDimensionTransforms()
	{
		DimensionSwitchObject master = null;
        switch(this.dimensionObjectCount)
        {
            case 1:
                platformParents = new GameObject[1] { new GameObject("DIMENSION_PARENT") };
                platformParents[0].transform.SetParent(CreatedPlatform.transform);

                // The single neutral parent is the only object the switch component controls.
                master = CreatedPlatform.AddComponent<DimensionSwitchObject>();
                master.manualSwitch = this.manualSwitch;
                master.switchOnStart = switchOnStart;
                master.dimensionType = this.platformDimension;

                master.dimensionObjects = new GameObject[] { platformParents[0] };

                break;

            case 4:
                master = CreatedPlatform.AddComponent<DimensionSwitchObject>();
                master.manualSwitch = manualSwitch;
                master.dimensionType = platformDimension;
                master.switchOnStart = switchOnStart;

                master.dimensionObjects = new GameObject[4];

                // At run time, only the slots whose tile dimension matches the platform are
                // created, matching the null entries PreloadPlatformData leaves; e.g. dimension A
                // keeps slots 0 and 2.
                if(isRunTime && this.platformDimension == WORLD_DIMENSION.A)
                {
                    platformParents = new GameObject[4]
                    {
                        new GameObject("DIMENSION_A_A"), null,
                        new GameObject("DIMENSION_B_A"), null,
                    };
                }
                else if(isRunTime && this.platformDimension == WORLD_DIMENSION.B)
                {
                    platformParents = new GameObject[4]
                    {
                        null, new GameObject("DIMENSION_A_B"),
                        null, new GameObject("DIMENSION_B_B"),
                    };
                }
                else
                {
                    platformParents = new GameObject[4]
                    {
                        new GameObject("DIMENSION_A_A"), new GameObject("DIMENSION_A_B"),
                        new GameObject("DIMENSION_B_A"), new GameObject("DIMENSION_B_B"),
                    };
                }

                for (int i = 0; i < this.dimensionObjectCount; i++)
                {
                    if (platformParents[i] == null)
                        continue;

                    platformParents[i].transform.SetParent(CreatedPlatform.transform);
                    master.dimensionObjects[i] = platformParents[i];

                    // Ensure that only correct dimension is activated: the first parent built
                    if (i != (platformParents[0] != null ? 0 : 1))
                    {
                        platformParents[i].SetActive(false);
                    }
                }
                break;
        }
	}

    

    /***********************************************/
    /************** Platform Data Setup ************/
    /***********************************************/

    protected virtual bool BuildPlatformData()
	{
		// Fill the platform accordingly
		this.BuildEdges();
		// CreateFillTile and the collider step rely on platformParents and CreatedPlatform, which
		// BuildPlatformParent set up.
		this.CreateFillTile();
		this.BuildPlatformColliders();
		// Runs last so that position and the ceiling flip apply to the root after every child is
		// attached.
		this.PostBuildEvents();

		return true;
	}

	protected virtual void PostBuildEvents()
	{
		if (this.CreatedPlatform != null && this.platformType == PLATFORM_TYPE.CEILING)
		{
			// A ceiling is the floor layout mirrored by a negative Y scale, which also flips the
			// child tiles and the collider.
			this.CreatedPlatform.transform.localScale = new Vector3(1, -1, 1);
		}

		if(this.CreatedPlatform != null)
			this.CreatedPlatform.transform.position = this.position;

        this.platformCounts[(int)platformType]++;

    }

	/***********************************************/
	/************** Edges/Fill Tiling **************/
	/***********************************************/

	protected virtual void BuildEdges()
	{
		// Visits every cell, but cells IsFillTile reports as interior are skipped; the single
		// stretched tile from CreateFillTile covers them.
		for (int r = 0; r < height; r++)
		{
			for (int c = 0; c < width; c++)
			{
				if (!this.IsFillTile(r, c))
				{
					// The polish must be done once per dimension
					for (int i = 0; i < this.dimensionObjectCount; i++)
					{
						// doing this to ensure that I don't even try to confingure unloaded platform data
						if (this.assetData[i] == null)
							continue;

						// A failed tile is only logged, and building carries on with the remaining
						// cells and slots.
						if(!BuildTile(r, c, i, this.platformDimension))
						{
							Debug.Log("Build Platform error: Failed to spawn border tile");
						}
					}
				}
			}
		}
	}

	protected virtual void CreateFillTile()
	{
		for (int k = 0; k < this.dimensionObjectCount; k++)
		{
			if (this.assetData[k] == null)
				continue;

			// Cell (1,1) is looked up only to learn the fill sprite: on a 3x3 or larger platform
			// it is the fill slot, on a 2x2 it is the bottom-right border cell, and on a height-1
			// platform it has no sprite.
			PlatformAsset fillAsset = this.GetTile(k, 1, 1);

			// e.g. height-1 platforms reach this and get no fill tile.
			if (fillAsset.sprite == null)
			{
				continue;
			}

			float size_x = width;
			float size_y = height;

			// Special case: thing platforms of size 2x2 will not have a fill tile
			if (fillAsset.sprite.name.Equals("edge_b") && width == 2 && height == 2)
				continue;

			// For a 2x2 block the lookup gives the bottom-right corner, whose sprite is named
			// edge_ plus the tile dimension letter; this is what the name check above compares
			// against.
			GameObject fillTile = new GameObject(fillAsset.sprite.name);
			fillTile.transform.SetParent(platformParents[k].transform);
			fillTile.tag = "FloorTile";
			fillTile.layer = LayerMask.NameToLayer("Floor");
			// Centred on the parent at z 0.1, apart from the border tiles at z 0.
			fillTile.transform.localPosition = new Vector3(0, 0, 0.1f);

			SpriteRenderer fillRenderer = fillTile.AddComponent<SpriteRenderer>();
			fillRenderer.sprite = fillAsset.sprite;
			// Slots 0 and 1 are world dimension A and slots 2 and 3 are B; the colour depends on
			// that and on the platform's own dimension.
			fillRenderer.color = Helper.GetFillTileColour(this.worldNumber, k <= 1 ? WORLD_DIMENSION.A : WORLD_DIMENSION.B, platformDimension);

			// Scaled by tile counts; e.g. a 6x3 platform stretches the fill sprite 6 times wide
			// and 3 times tall.
			fillTile.transform.localScale = new Vector3(size_x, size_y, 1);
		}

	}

	/***********************************************/
	/******************** Helpers ******************/
	/***********************************************/

	protected virtual bool IsFillTile(int r, int c)
	{
		int startRowIndex = 1;
		int startColumnIndex = 1;
		int endRowIndex = this.height - 2;
		int endColumnIndex = this.width - 2;

		// Horizontal and ceiling platforms also count the bottom row as interior, so only their
		// top row and side columns get border tiles; blocks keep a one-tile border on all four
		// sides.
		if (this.platformType == PLATFORM_TYPE.HORIZONTAL || this.platformType == PLATFORM_TYPE.CEILING)
		{
			endRowIndex = this.height - 1;
		}

		return Helper.InRange(r, startRowIndex, endRowIndex) && Helper.InRange(c, startColumnIndex, endColumnIndex);
	}

    protected virtual bool BuildTile(int r, int c, int index, WORLD_DIMENSION platformDimension)
    {
        PlatformAsset tileAsset = this.GetTile(index, r, c);

        if (tileAsset.sprite == null)
        {
            // A missing sprite counts as success only for a fill-slot cell; a missing border
            // sprite or an unmapped cell reports failure.
            return tileAsset.isFillTile;
        }

        GameObject sprite = new GameObject(tileAsset.sprite.name);
        sprite.transform.SetParent(this.platformParents[index].transform);
        sprite.tag = "FloorTile";
        sprite.layer = LayerMask.NameToLayer("Floor");

        // Sprite configuration
        SpriteRenderer renderer = sprite.AddComponent<SpriteRenderer>();
        renderer.sprite = tileAsset.sprite;
        renderer.flipX = tileAsset.flipX;
        renderer.flipY = tileAsset.flipY;

        // Entity transform
        float firstTileOffset_x = ((float)this.width - 1) / 2.0f * -0.5f;
        float firstTileOffset_y = this.height <= 1 ? 0 : ((float)this.height - 1) / 2.0f * 0.5f;
        float tileOffset_x = c * 0.5f + firstTileOffset_x;
        float tileOffset_y = r * -0.5f + firstTileOffset_y; // Negative because rows go downwards as they go up

        sprite.transform.localPosition = new Vector3(tileOffset_x, tileOffset_y, 0);
        // angle counts quarter turns about Z, so 1 is 90 degrees and 3 is 270.
        sprite.transform.localRotation = Quaternion.Euler(0, 0, tileAsset.angle * 90);

        // A cell that resolves to the fill slot takes the fill colour and skips the fading below.
        if (tileAsset.isFillTile)
        {
            WORLD_DIMENSION dimension = index <= 1 ? WORLD_DIMENSION.A : WORLD_DIMENSION.B;

            renderer.color = Helper.GetFillTileColour(this.worldNumber, dimension, platformDimension);

            return true;
        }

        // Tiles in world-A slots (0, 1) are drawn at 30% alpha on a B platform, and world-B slots
        // (2, 3) on an A platform; a neutral platform uses only slot 0 and is never faded.
        switch (index <= 1 ? WORLD_DIMENSION.A : WORLD_DIMENSION.B)
        {
            case WORLD_DIMENSION.A:
                if (platformDimension != WORLD_DIMENSION.B)
                    break;

                Color sampleColour = renderer.color;
                sampleColour.a = 0.3f;
                renderer.color = sampleColour;
                break;

            case WORLD_DIMENSION.B:
                if (platformDimension != WORLD_DIMENSION.A)
                    break;

                Color sampleColourB = renderer.color;
                sampleColourB.a = 0.3f;
                renderer.color = sampleColourB;

                break;
        }

        return true;
    }

    string GetTileName(int index)
    {
        if (index == 0)
        {
            return "TILE_EDGE_LEFT";
        }
        else if (index == this.width - 1)
        {
            return "TILE_EDGE_RIGHT";
        }

        return "TILE_MIDDLE";
    }

    /***********************************************/
    /******************** Assets *******************/
    /***********************************************/

    protected virtual bool PreloadPlatformData()
	{
        // Fills slots in world-by-tile order; at run time, slots whose tile dimension differs from
        // the platform stay null, so nothing is loaded or drawn for them.
        switch(this.dimensionObjectCount)
        {
            case 1:
                this.assetData = new PlatformAssetData[1]
                {
                    new PlatformAssetData(this.platformType, (int)WORLD_DIMENSION.NEUTRAL, (int)WORLD_DIMENSION.NEUTRAL, worldNumber, this.height)
                };

                break;

            case 4:
                if (this.platformDimension == WORLD_DIMENSION.A)
                {
                    this.assetData = new PlatformAssetData[4]
                    {
                        new PlatformAssetData(this.platformType, (int)WORLD_DIMENSION.A, (int)WORLD_DIMENSION.A, worldNumber, this.height),
                        isRunTime ? null : new PlatformAssetData(this.platformType, (int)WORLD_DIMENSION.A, (int)WORLD_DIMENSION.B, worldNumber, this.height),
                        new PlatformAssetData(this.platformType, (int)WORLD_DIMENSION.B, (int)WORLD_DIMENSION.A, worldNumber, this.height),
                        isRunTime ? null : new PlatformAssetData(this.platformType, (int)WORLD_DIMENSION.B, (int)WORLD_DIMENSION.B, worldNumber, this.height)
                    };
                }
                else
                {
                    this.assetData = new PlatformAssetData[4]
                    {
                        isRunTime ? null : new PlatformAssetData(this.platformType, (int)WORLD_DIMENSION.A, (int)WORLD_DIMENSION.A, worldNumber, this.height),
                        new PlatformAssetData(this.platformType, (int)WORLD_DIMENSION.A, (int)WORLD_DIMENSION.B, worldNumber, this.height),
                        isRunTime ? null : new PlatformAssetData(this.platformType, (int)WORLD_DIMENSION.B, (int)WORLD_DIMENSION.A, worldNumber, this.height),
                        new PlatformAssetData(this.platformType, (int)WORLD_DIMENSION.B, (int)WORLD_DIMENSION.B, worldNumber, this.height)
                    };
                }

                break;
        }

        
		for (int i = 0; i < this.dimensionObjectCount; i++)
		{
			if (this.assetData[i] == null)
				continue;

			// One failed slot fails the whole build; LoadAssetData returns true even when a sprite
			// is missing, and that shows up later as a null sprite in GetTile.
			if (!this.assetData[i].LoadAssetData())
				return false;
		}

		return true;
	}

	private PlatformAsset GetTile(int index, int r, int c)
	{
		int spriteIndex = -1;
		bool flipx = false;
		bool flipy = false;
		int angle = 0;

		// Interior cells default to the fill slot; no branch below matches them, so the default
		// stands, while border cells are overridden.
		if (Helper.InRange(r, 1, height - 2) && Helper.InRange(c, 1, width - 2))
		{
			spriteIndex = FILL_TILE;
		}

		if (r == 0 && c == 0)
		{
			spriteIndex = CORNER_TILE;
			// Left and right corners share one sprite, mirrored; the top-left is flipped in X
			// except for height-1 blocks, whose thin end is flipped on the right instead.
			flipx = (height == 1 && this.platformType == PLATFORM_TYPE.BLOCK) ? false : true;
		}
		else if (r == 0 && Helper.InRange(c, 1, width - 2))
		{
			spriteIndex = EDGE_TILE;
		}
		else if (r == 0 && c == width - 1)
		{
			spriteIndex = CORNER_TILE;
			flipx = (height == 1 && this.platformType == PLATFORM_TYPE.BLOCK) ? true : false;
		}
		// Check for thick platform
		else if (height > 1 && Helper.InRange(r, 1, height - 2) && c == width - 1)
		{
			// Side cells reuse the edge sprite rotated: angle 3 on the right column, angle 1 on
			// the left.
			spriteIndex = EDGE_TILE;
			angle = 3;
		}
		else if (height > 1 && r == height - 1 && c == width - 1)
		{
			// Blocks close the bottom with Y-flipped corners and edges; other types turn the
			// bottom corners into rotated side edges and leave the bottom middle as fill.
			if (this.platformType == PLATFORM_TYPE.BLOCK)
			{
				spriteIndex = CORNER_TILE;
				flipy = true;
			}
			else
			{
				spriteIndex = EDGE_TILE;
				angle = 3;
			}
		}
		else if (height > 1 && r == height - 1 && Helper.InRange(c, 1, width - 2))
		{
			if (this.platformType == PLATFORM_TYPE.BLOCK)
			{
				spriteIndex = EDGE_TILE;
				flipy = true;
			}
			else
			{
				spriteIndex = FILL_TILE;
			}
		}
		else if (height > 1 && r == height - 1 && c == 0)
		{
			if (this.platformType == PLATFORM_TYPE.BLOCK)
			{
				spriteIndex = CORNER_TILE;
				flipx = true;
				flipy = true;
			}
			else
			{
				spriteIndex = EDGE_TILE;
				angle = 1;
			}
		}
		else if (height > 1 && Helper.InRange(r, 1, height - 2) && c == 0)
		{
			spriteIndex = EDGE_TILE;
			angle = 1;
		}
		else if (spriteIndex < 0)
		{
			// Reached for cells the grid does not cover, e.g. row 1 of a height-1 platform;
			// callers detect it by the null sprite with isFillTile false.
			return new PlatformAsset(null, false, false, 0, false);
		}

		// The sprite can still be null if Resources.Load found nothing for this slot.
		return new PlatformAsset(
			this.assetData[index].sprites[spriteIndex],
			flipx, flipy, angle,
			spriteIndex == FILL_TILE
		);
	}

}

// During runtime, these are the values I need from which to build the transform structure
public struct RuntimePlatformInfo
{
	public Transform masterParent;
	public GameObject[] platformParents;
	public DimensionSwitchObject dimensionScript;

	/// <summary>
	/// Parents the master under the given transform. With dimension A it creates slot objects 0 and
	/// 2 and registers them; other dimensions get no slot objects, and NEUTRAL also gets no
	/// DimensionSwitchObject.
	/// </summary>
	public RuntimePlatformInfo(Transform masterParent, Transform parent, WORLD_DIMENSION dimension)
	{
		this.masterParent = masterParent;
		masterParent.SetParent(parent);

		if (dimension == WORLD_DIMENSION.A)
		{
			platformParents = new GameObject[4] { new GameObject("DIMENSION_A"), null, new GameObject("DIMENSION_B"), null };
		}
		else
		{
			platformParents = null;
		}

		dimensionScript = dimension == WORLD_DIMENSION.NEUTRAL ? null :
			this.masterParent.gameObject.AddComponent<DimensionSwitchObject>();

		if (dimensionScript != null)
		{
			dimensionScript.dimensionObjects = new GameObject[4];
		}

		if (platformParents != null)
		{
			InitTransforms(dimension);
		}
	}

	public void InitTransforms(WORLD_DIMENSION dimension)
	{
		for (int i = 0; i < 4; i++)
		{
			if (platformParents[i] != null)
			{
				platformParents[i].transform.SetParent(masterParent);
				dimensionScript.dimensionObjects[i] = platformParents[i];

				// With dimension A, slot 0 stays active and slot 2 is hidden.
				if (!(i == 0 && dimension == WORLD_DIMENSION.A) && !(i == 2 && dimension == WORLD_DIMENSION.B))
				{
					platformParents[i].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// The index must name a slot that exists; an A master has only slots 0 and 2.
	/// </summary>
	public void ParentTransform(Transform t, int index)
	{
		t.SetParent(platformParents[index].transform);
	}

	public void ParentTransform(Transform t)
	{
		t.SetParent(masterParent);
	}
};

/// <summary>
/// Result of GetTile: the sprite, its flips, its quarter-turn count, and whether it came from the
/// fill slot.
/// </summary>
public struct PlatformAsset
{
	public Sprite sprite;
	public bool flipX, flipY;
	public int angle;
	public bool isFillTile;


	public PlatformAsset(Sprite sprite, bool flipX, bool flipY, int angle, bool isFillTile)
	{
		this.isFillTile = isFillTile;
		this.sprite = sprite;
		this.flipX = flipX;
		this.flipY = flipY;
		this.angle = angle;
	}
};
