/*
 * Shows the child object that matches the global world dimension and, outside the editor, turns on
 * this object's 2D collider only while the world is in the object's own dimension.
 * SetToCurrentDimension runs through the base class. It gets a slot from GetPlatformArrayIndex,
 * activates that slot and deactivates the other non-null slots.
 */
using UnityEngine;
using UnityEngine.Events;

public class DimensionSwitchObject : DimensionSwitcher {

    public GameObject[] dimensionObjects;

    private int currentPlatformIndex = -1;

    protected override void SetToCurrentDimension() {
        // NEUTRAL objects return here, so their child visibility and collider are never changed.
        if (dimensionType == WORLD_DIMENSION.NEUTRAL) {
            return;
        }

        currentPlatformIndex = GetPlatformArrayIndex();

        for (int i = 0; i < dimensionObjects.Length; i++) {
            if (dimensionObjects[i] == null) {
                continue;
            }
            dimensionObjects[i].SetActive(i == currentPlatformIndex);
        }

        if (!editorVersion) {
            Collider2D c2d = GetComponent<Collider2D>();

            if (c2d == null) {
                return;
            }

            if (DimensionSwitch.current_world_dimension_state == WORLD_DIMENSION.A && dimensionType == WORLD_DIMENSION.A) {
                c2d.enabled = true;
            } else if (DimensionSwitch.current_world_dimension_state == WORLD_DIMENSION.B && dimensionType == WORLD_DIMENSION.B) {
                c2d.enabled = true;
            } else {
                c2d.enabled = false;
            }
        }
    }

    protected virtual int GetPlatformArrayIndex() {

        // With exactly two slots the object's own type is ignored: world A shows slot 0, and any
        // other world state shows slot 1.
        if(dimensionObjects.Length == 2) {
            if (DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
                return 0;
            }
            return 1;
        }

        // For any other length a four-slot layout is used. In world A, type A gives 0 and type B
        // gives 1. In any other world, A gives 2 and B gives 3. For example, a type-B object in
        // world B shows slot 3.
        if(DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.A)) {
            switch (dimensionType) {
                case WORLD_DIMENSION.A:
                    return 0;
                case WORLD_DIMENSION.B:
                    return 1;
            }
        } else {
            switch (dimensionType) {
                case WORLD_DIMENSION.A:
                    return 2;
                case WORLD_DIMENSION.B:
                    return 3;
            }
        }

        return 0;
    }

    /// <summary>
    /// Width is the child count of slot 0, so slot 0 must be assigned.
    /// </summary>
    public int GetObjectWidth() {
        return dimensionObjects[0].transform.childCount;
    }

    public int GetObjectHeight() {
        return 1;
    }

}
