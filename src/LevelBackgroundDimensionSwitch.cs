/*
 * Relays the global dimension switch and reset events to the LevelBackground on the same object,
 * so its sprite follows the current dimension. Start also applies the current dimension once right
 * away.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelBackgroundDimensionSwitch : MonoBehaviour {

    Animator animator;

    /// <summary>
    /// Kept in fields so the same delegate can be passed to RemoveListener in OnDestroy.
    /// </summary>
    UnityAction swap_dimension_action;
    UnityAction reset_dimension_action;

    LevelBackground level_background;

    // Start is called before the first frame update
    void Start() {
        level_background = GetComponent<LevelBackground>();

        swap_dimension_action += SwapDimension;
        DimensionSwitch.dimension_switch_event.AddListener(swap_dimension_action);

        reset_dimension_action += OnResetSwitch;
        // The reset listener is added and removed with the OnResetSwitch method group directly,
        // matching on target and method.
        GameManager.reset_switch_state.AddListener(OnResetSwitch);

        SwapDimension();
    }

    void OnDestroy() {
        DimensionSwitch.dimension_switch_event.RemoveListener(swap_dimension_action);
        GameManager.reset_switch_state.RemoveListener(OnResetSwitch);
    }

    private void OnResetSwitch() {
        level_background.swapToCurrentDimension();
    }

    private void SwapDimension() {
        level_background.swapToCurrentDimension();
    }
}
