/*
 * Collects the LevelTile components under this object in Start. On every switch and reset event,
 * and once right away, each of those tiles swaps to the current dimension.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelFloorDimensionSwitch : MonoBehaviour {

    Animator animator;

    UnityAction swap_dimension_action;
    UnityAction reset_dimension_action;

    LevelTile[] level_tiles;

    // Start is called before the first frame update
    void Start() {
        // Tiles are gathered only once, so tiles added as children later are not updated.
        level_tiles = GetComponentsInChildren<LevelTile>();

        swap_dimension_action += SwapDimension;
        DimensionSwitch.dimension_switch_event.AddListener(swap_dimension_action);

        reset_dimension_action += resetDimension;
        GameManager.reset_switch_state.AddListener(reset_dimension_action);

        SwapDimension();
    }

    void OnDestroy() {
        DimensionSwitch.dimension_switch_event.RemoveListener(swap_dimension_action);
        GameManager.reset_switch_state.RemoveListener(reset_dimension_action);
    }

    private void resetDimension() {
        foreach (LevelTile tile in level_tiles) {
            tile.swapToCurrentDimension();
        }
    }

    private void SwapDimension() {
        foreach(LevelTile tile in level_tiles) {
            tile.swapToCurrentDimension();
        }
    }
}
