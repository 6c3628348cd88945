/*
 * Chooses a sprite set for one level tile from the current world dimension, the tile's category
 * and its type. Start caches the SpriteRenderer, loads the sprite folders for both dimensions into
 * paired struct fields, then calls swapToCurrentDimension, which runs assignTiles and then
 * pickLevelSprites. pickLevelSprites picks that dimension's arrays by category. It either passes
 * one array straight to assignSprite, or passes a pair to pickSpriteType, which picks one of the
 * two by tile_type. Every array field stays null until Start has run.
 */
using UnityEngine;

public class LevelTile : MonoBehaviour
{
    public bool is_corrupted;

    public DIMENSION_TYPE tile_dimension_type;
    public TILE_CATEGORY tile_category;
    public TILE_TYPE tile_type;

    private SpriteRenderer sprite_renderer;

    /// <summary>
    /// Corner sprites come in two variants; pickSpriteType chooses between them by tile_type.
    /// </summary>
    private struct CornerTileSpriteData
    {
        public Sprite[] corners_type_1;
        public Sprite[] corners_type_2;
    }

    private struct EdgeTileSpriteData
    {
        public Sprite[] edges;
    }

    private struct ThinsSinglesSpriteData
    {
        public Sprite[] singles;
    }

    private struct ThinsMiddleSpriteData
    {
        public Sprite[] middiles;
    }

    /// <summary>
    /// Three end variants are loaded, and pickLevelSprites passes thins_type_1 and thins_type_2 to
    /// pickSpriteType.
    /// </summary>
    private struct ThinsEndSpriteData
    {
        public Sprite[] thins_type_1;
        public Sprite[] thins_type_2;
        public Sprite[] thins_type_3;
    }

    private struct WallSpriteData
    {
        public Sprite[] walls_type_1;
        public Sprite[] walls_type_2;
    }

    /// <summary>
    /// Each sprite group is held once per dimension: pickLevelSprites reads the A fields when the
    /// world is in dimension A and the B fields when it is in B.
    /// </summary>
    private CornerTileSpriteData dimension_a_corner_sprites;
    private CornerTileSpriteData dimension_b_corner_sprites;

    private EdgeTileSpriteData dimension_a_edge_sprites;
    private EdgeTileSpriteData dimension_b_edge_sprites;

    private ThinsSinglesSpriteData dimension_a_thins_single_sprites;
    private ThinsSinglesSpriteData dimension_b_thins_single_sprites;

    private ThinsMiddleSpriteData dimension_a_thins_middle_sprites;
    private ThinsMiddleSpriteData dimension_b_thins_middle_sprites;

    private ThinsEndSpriteData dimension_a_thins_end_sprites;
    private ThinsEndSpriteData dimension_b_thins_end_sprites;

    private WallSpriteData dimension_a_wall_sprites;
    private WallSpriteData dimension_b_wall_sprites;

    /// <summary>
    /// Per-tile dimension tag compared in assignSprite, kept apart from the world-wide
    /// WORLD_DIMENSION that pickLevelSprites reads.
    /// </summary>
    public enum DIMENSION_TYPE
    {
        A,
        B
    }

    /// <summary>
    /// Selects which sprite group pickLevelSprites uses: WALL, CORNER and THIN_END each have two
    /// variants chosen by tile_type, while END maps to the edge sprites and THIN to the thin middle
    /// sprites.
    /// </summary>
    public enum TILE_CATEGORY
    {
        WALL,
        CORNER,
        END,
        THIN,
        THIN_END
    }

    /// <summary>
    /// Chooses between the type_1 and type_2 arrays of a two-variant group in pickSpriteType.
    /// </summary>
    public enum TILE_TYPE
    {
        ONE,
        TWO
    }

    // Start is called before the first frame update
    void Start()
    {
        // Taken from the same GameObject; GetComponent gives null if that object has no
        // SpriteRenderer.
        sprite_renderer = GetComponent<SpriteRenderer>();
        // Paths are relative to a Resources folder, and LoadAll returns the Sprite assets found at
        // that path as an array.
        dimension_a_corner_sprites.corners_type_1 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/corner/type_1");
        dimension_a_corner_sprites.corners_type_2 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/corner/type_2");

        dimension_b_corner_sprites.corners_type_1 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/corner/type_1");
        dimension_b_corner_sprites.corners_type_2 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/corner/type_2");

        dimension_a_edge_sprites.edges =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/edge");
        dimension_b_edge_sprites.edges =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/edge");

        dimension_a_thins_single_sprites.singles =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/thin/single");
        dimension_b_thins_single_sprites.singles =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/thin/single");

        dimension_a_thins_middle_sprites.middiles =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/thin/middle");
        dimension_b_thins_middle_sprites.middiles =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/thin/middle");

        dimension_a_thins_end_sprites.thins_type_1 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/thin/end/type_1");
        dimension_a_thins_end_sprites.thins_type_2 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/thin/end/type_2");
        dimension_a_thins_end_sprites.thins_type_3 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/thin/end/type_3");

        dimension_b_thins_end_sprites.thins_type_1 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/thin/end/type_1");
        dimension_b_thins_end_sprites.thins_type_2 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/thin/end/type_2");
        dimension_b_thins_end_sprites.thins_type_3 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/thin/end/type_3");

        dimension_a_wall_sprites.walls_type_1 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/wall/type_1");
        dimension_a_wall_sprites.walls_type_2 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_a/wall/type_2");

        dimension_b_wall_sprites.walls_type_1 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/wall/type_1");
        dimension_b_wall_sprites.walls_type_2 =
            Resources.LoadAll<Sprite>("sprites/tiles/dimension_b/wall/type_2");

        // Runs only after all arrays are loaded, since the struct fields start out null and an
        // earlier call would hand null arrays on.
        swapToCurrentDimension();
    }

    private void assignSprite(Sprite[] tile_sprites)
    {
        if (tile_dimension_type.Equals(DIMENSION_TYPE.A))
        {
        }
        else if (tile_dimension_type.Equals(DIMENSION_TYPE.B))
        {
        }
    }

    /// <summary>
    /// A tile_type outside ONE and TWO matches no case, so the method returns without calling
    /// assignSprite.
    /// </summary>
    private void pickSpriteType(Sprite[] sprites_type_1, Sprite[] sprites_type_2)
    {
        switch (tile_type)
        {
            case TILE_TYPE.ONE:
                assignSprite(sprites_type_1);
                return;
            case TILE_TYPE.TWO:
                assignSprite(sprites_type_2);
                return;
        }
    }

    private void pickLevelSprites()
    {
        // Reads the shared world state on each call, so the chosen set follows whatever dimension
        // is current at that moment; if the state is neither A nor B, nothing is picked.
        if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A))
        {
            // Assign the dimension A sprite pallet to this tile
            switch (tile_category)
            {
                case TILE_CATEGORY.WALL:
                    pickSpriteType(dimension_a_wall_sprites.walls_type_1,
                        dimension_a_wall_sprites.walls_type_2);
                    return;

                case TILE_CATEGORY.CORNER:
                    pickSpriteType(dimension_a_corner_sprites.corners_type_1,
                        dimension_a_corner_sprites.corners_type_2);
                    return;

                // END tiles use the single edge array with no type variant, so tile_type has no
                // effect here.
                case TILE_CATEGORY.END:
                    assignSprite(dimension_a_edge_sprites.edges);
                    return;

                case TILE_CATEGORY.THIN:
                    assignSprite(dimension_a_thins_middle_sprites.middiles);
                    return;

                // For example, a THIN_END tile with tile_type TWO in dimension A gets
                // thins_type_2, and with ONE it gets thins_type_1.
                case TILE_CATEGORY.THIN_END:
                    pickSpriteType(dimension_a_thins_end_sprites.thins_type_1,
                        dimension_a_thins_end_sprites.thins_type_2);
                    return;
            }
        }
        else if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B))
        {
            // Assign the dimension B sprite pallet to this tile
            switch (tile_category)
            {
                // Mirrors the dimension A branch case for case using the B fields, so a change to
                // one branch needs the same change in the other.
                case TILE_CATEGORY.WALL:
                    pickSpriteType(dimension_b_wall_sprites.walls_type_1,
                        dimension_b_wall_sprites.walls_type_2);
                    return;

                case TILE_CATEGORY.CORNER:
                    pickSpriteType(dimension_b_corner_sprites.corners_type_1,
                        dimension_b_corner_sprites.corners_type_2);
                    return;

                case TILE_CATEGORY.END:
                    assignSprite(dimension_b_edge_sprites.edges);
                    return;

                case TILE_CATEGORY.THIN:
                    assignSprite(dimension_b_thins_middle_sprites.middiles);
                    return;

                case TILE_CATEGORY.THIN_END:
                    pickSpriteType(dimension_b_thins_end_sprites.thins_type_1,
                        dimension_b_thins_end_sprites.thins_type_2);
                    return;
            }
        }
    }

    /// <summary>
    /// Public entry that redoes the tile's sprite choice from the current world state.
    /// </summary>
    public void assignTiles()
    {
        pickLevelSprites();
    }

    /// <summary>
    /// Call after the world dimension changes so the tile picks the matching sprite set; Start also
    /// calls it once, after loading.
    /// </summary>
    public void swapToCurrentDimension()
    {
        assignTiles();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
