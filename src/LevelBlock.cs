/*
 * Applies the block's dimension to its child tiles. In Start, each tile marked is_corrupted takes
 * the block's A or B type, and then assignTiles is called on every tile. swapToCurrentDimension
 * forwards to every child.
 */
using UnityEngine;

public class LevelBlock : MonoBehaviour {

    public enum DIMENSION_TYPE { A,B };
    public DIMENSION_TYPE level_block_dimension_type;

    LevelTile[] children;

    public float size_animate_default;
    public float brightness_animate_default;

    // Start is called before the first frame update
    void Start() {
        children = GetComponentsInChildren<LevelTile>();

        foreach (LevelTile tile in children) {
            if (tile.is_corrupted) {
                // Block and tile enums match by name, with A mapping to A and B mapping to B.
                switch (level_block_dimension_type) {
                    case DIMENSION_TYPE.A: {
                        tile.tile_dimension_type = LevelTile.DIMENSION_TYPE.A;
                        break;
                    }
                    case DIMENSION_TYPE.B: {
                        tile.tile_dimension_type = LevelTile.DIMENSION_TYPE.B;
                        break;
                    }
                }
            }

            tile.assignTiles();
        }

        // Records the starting x scale as the default size.
        size_animate_default = transform.localScale.x;
    }

    public void swapToCurrentDimension() {
        foreach(LevelTile child in children) {
            child.swapToCurrentDimension();
        }
    }
}
