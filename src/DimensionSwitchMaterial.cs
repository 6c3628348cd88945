/*
 * Blends a sprite's material between its base texture and darkTexture through the shader's _Blend
 * float, toward 1 in dimension B and 0 in A, each time SetToCurrentDimension runs. Each Awake also
 * resets the shared dimension to A.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DimensionSwitchMaterial : DimensionSwitcher
{
    public float blendTime = 1.0f;
    public Texture darkTexture;

    Material switchMaterial;
    Coroutine blendCoroutine;

    protected override void Awake()
    {
        // Renderer.material gives this renderer its own material instance, which is why OnDestroy
        // destroys it.
        switchMaterial = GetComponent<SpriteRenderer>().material;
        
        if (!switchMaterial.HasProperty("_Blend"))
        {
            enabled = false;
        }
        switchMaterial.SetTexture("_Texture2", darkTexture);
        DimensionSwitch.current_world_dimension_state = WORLD_DIMENSION.A;
        base.Awake();
    }

    protected override void OnDestroy() {
        Destroy(switchMaterial);
        base.OnDestroy();
    }

    protected override void SetToCurrentDimension() {
        if (blendCoroutine != null) {
            // Stopping the previous blend keeps two coroutines from writing _Blend at the same
            // time.
            StopCoroutine(blendCoroutine);
        }
        blendCoroutine = StartCoroutine(BlendMaterials());
    }

    IEnumerator BlendMaterials()
    {
        if (!switchMaterial.HasProperty("_Blend"))
        {
            yield break;
        }
        float blendTo = DimensionSwitch.current_world_dimension_state.Equals(WORLD_DIMENSION.B) ? 1 : 0;
        float t = 0;
        while(t < 1)
        {
            // With blendTime 1, t reaches 1 in 0.25 seconds. Each frame lerps from the current
            // value, so the blend moves fast at first, and it lands exactly on the target when t
            // reaches 1 because Mathf.Lerp clamps.
            t += Time.deltaTime * 4 / blendTime;
            float blendValue = switchMaterial.GetFloat("_Blend");
            blendValue = Mathf.Lerp(blendValue, blendTo, t);
            switchMaterial.SetFloat("_Blend", blendValue);
            yield return null;
        }
    }
}
