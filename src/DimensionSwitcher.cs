/*
 * Base component for objects that follow the global world dimension. Unless manualSwitch is set,
 * Awake subscribes to the static switch and reset events. Both handlers call the overridable
 * SetToCurrentDimension, which subclasses fill in. OnDestroy removes both listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class DimensionSwitcher : MonoBehaviour {

    public WORLD_DIMENSION dimensionType;
    public bool manualSwitch;
    public bool switchOnStart;
    public bool editorVersion;

    public static UnityEvent player_collide_wrong_object_event = new UnityEvent();

    protected virtual void Awake() {

        if (!manualSwitch) {
            DimensionSwitch.dimension_switch_event.AddListener(OnSwapDimension);
            GameManager.reset_switch_state.AddListener(OnResetDimension);
        }

        if (switchOnStart) {
            OnSwapDimension();
        }
    }

    protected virtual void OnDestroy() {
        DimensionSwitch.dimension_switch_event.RemoveListener(OnSwapDimension);
        GameManager.reset_switch_state.RemoveListener(OnResetDimension);
    }

    public void OnSwapDimension() {
        SetToCurrentDimension();
    }

    public void OnResetDimension() {
        SetToCurrentDimension();
    }

    protected virtual void SetToCurrentDimension() {

    }

    /// <summary>
    /// True only when the object belongs to one of A or B and the world is in the other one; a
    /// NEUTRAL object or a NEUTRAL world state gives false.
    /// </summary>
    protected bool WrongObjectCollision() {
        if (dimensionType == WORLD_DIMENSION.NEUTRAL) {
            return false;
        }

        return (dimensionType == WORLD_DIMENSION.A && DimensionSwitch.current_world_dimension_state == WORLD_DIMENSION.B) ||
               (dimensionType == WORLD_DIMENSION.B && DimensionSwitch.current_world_dimension_state == WORLD_DIMENSION.A);
    }

    /// <summary>
    /// Flips A to B and B to A; NEUTRAL stays unchanged.
    /// </summary>
    public virtual void InvertDimension() {
        if (dimensionType == WORLD_DIMENSION.NEUTRAL) {
            return;
        }

        this.dimensionType = this.dimensionType == WORLD_DIMENSION.A ? WORLD_DIMENSION.B : WORLD_DIMENSION.A;
    }
}
