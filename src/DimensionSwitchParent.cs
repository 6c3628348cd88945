/*
 * Passes dimension updates on to every DimensionSwitcher below this object.
 * GetComponentsInChildren also returns this object's own component, so both loops skip the parent
 * to avoid calling into itself.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DimensionSwitchParent : DimensionSwitcher {

    List<DimensionSwitcher> switchObjects = new List<DimensionSwitcher>();

    protected override void Awake() {
        base.Awake();
        switchObjects.AddRange(GetComponentsInChildren<DimensionSwitcher>());
    }

    protected override void SetToCurrentDimension() {
        // Refills the list when it is empty, covering a call that comes from base.Awake with
        // switchOnStart set, before Awake has collected the children.
        if (switchObjects.Count <= 0) {
            switchObjects.AddRange(GetComponentsInChildren<DimensionSwitcher>());
        }

        for (int i = 0; i < switchObjects.Count; i++) {
            if (switchObjects[i] == this) {
                continue;
            }

            switchObjects[i].OnSwapDimension();
        }
    }

    public override void InvertDimension() {
        base.InvertDimension();

        for(int i = 0; i < switchObjects.Count; i++) {
            if (switchObjects[i] == this) {
                continue;
            }

            // Children copy the parent's new type instead of flipping their own, so children of
            // mixed types all end up with the same type.
            switchObjects[i].dimensionType = this.dimensionType;
        }
    }
}
