/*
 * Swaps this renderer between its starting sprite and darkTexture, using darkTexture only in world
 * B.
 */
using UnityEngine;

public class DimensionSwitchTexture : DimensionSwitcher {

    private Sprite lightTexture;
    public Sprite darkTexture;
    private SpriteRenderer sr;

    protected override void Awake() {

        // Captured before base.Awake, which may call SetToCurrentDimension when switchOnStart is
        // set.
        sr = GetComponent<SpriteRenderer>();
        lightTexture = sr.sprite;

        base.Awake();
    }

    protected override void SetToCurrentDimension() {
        sr.sprite = DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B) ? darkTexture : lightTexture;
    }

}
