using System.Collections;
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
    IEnumerator Start() {
        level_block = GetComponent<LevelBlock>();

        swap_dimension_action += SwapDimension;
        DimensionSwitch.dimension_switch_event.AddListener(swap_dimension_action);

        reset_dimension_action += resetDimension;
        GameManager.reset_switch_state.AddListener(reset_dimension_action);

        // Waits a frame so that LevelBlock.Start, which Unity may run after this one, has filled
        // the block's tile array.
        yield return null;
        SwapDimension();
    }

    void OnDestroy() {
        DimensionSwitch.dimension_switch_event.RemoveListener(swap_dimension_action);
        GameManager.reset_switch_state.RemoveListener(reset_dimension_action);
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
