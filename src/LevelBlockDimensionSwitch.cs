using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Drives a LevelBlock's tiles on dimension switch and reset.
/// </summary>
public class LevelBlockDimensionSwitch : MonoBehaviour {

    Animator animator;

    UnityAction swap_dimension_action;
    UnityAction reset_dimension_action;

    LevelBlock level_block;

    // Start is called before the first frame update
    void Start() {
        level_block = GetComponent<LevelBlock>();

        swap_dimension_action += SwapDimension;
        DimensionSwitch.dimension_switch_event.AddListener(swap_dimension_action);

        reset_dimension_action += resetDimension;
        GameManager.reset_switch_state.AddListener(reset_dimension_action);

        // Relies on LevelBlock.Start having filled its children already; otherwise the block's
        // tile array is still null.
        SwapDimension();
    }

    // Update is called once per frame
    void Update() {
    }

    private void resetDimension() {
        level_block.swapToCurrentDimension();
    }

    private void SwapDimension() {
        level_block.swapToCurrentDimension();
    }
}
