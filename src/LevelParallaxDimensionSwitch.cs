/*
 * Forwards dimension switch and reset events to the LevelParallaxLayer on the same object. It
 * makes no call in Start, because LevelParallaxLayer.Start already shows the sprite for the
 * current dimension.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelParallaxDimensionSwitch : MonoBehaviour {

    /// <summary>
    /// Kept in fields so OnDestroy removes the same delegates it added.
    /// </summary>
    UnityAction swap_dimension_action;
    UnityAction reset_dimension_state;

    LevelParallaxLayer parallax_layer;

    // Start is called before the first frame update
    void Start() {
        parallax_layer = GetComponent<LevelParallaxLayer>();

        swap_dimension_action += SwapDimension;
        DimensionSwitch.dimension_switch_event.AddListener(swap_dimension_action);

        reset_dimension_state += resetDimension;
        GameManager.reset_switch_state.AddListener(reset_dimension_state);
    }

    void OnDestroy() {
        DimensionSwitch.dimension_switch_event.RemoveListener(swap_dimension_action);
        GameManager.reset_switch_state.RemoveListener(reset_dimension_state);
    }

    private void resetDimension() {
        parallax_layer.swapToCurrentDimension();
    }

    private void SwapDimension() {
        parallax_layer.swapToCurrentDimension();
    }
}
