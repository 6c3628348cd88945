/*
 * Drives the parallax layers from the main camera. Each frame it passes the camera's horizontal
 * movement since the last frame to every layer, and on each dimension switch event it flips every
 * layer between light and dark art. A local lightDimension flag tracks which art is shown; it
 * starts false, toggles on each switch event and returns to false on the reset event. If there is
 * no main camera at Start, the component disables itself and subscribes to nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class ParallaxBackground : MonoBehaviour
{
    private Transform cameraTransform;
    private Vector3 camLastPosition;
    public ParallaxLayer[] parallaxLayers;
    UnityAction swap_dimension_action, reset_dimension_action;
    bool lightDimension;
    // Start is called before the first frame update
    void Start()
    {
        if (Camera.main == null)
        {
            ConsoleManager.LogError("Parallex Background Error: There is no camera in the scene - aborting parallex camera function.", false);
            this.enabled = false;
            return;
        }
        Init();
    }

    void Init()
    {
        cameraTransform = Camera.main.transform;
        camLastPosition = cameraTransform.position;
        // The delegates are kept in fields so that OnDestroy removes the same instances that were
        // added.
        swap_dimension_action += SwapDimension;
        DimensionSwitch.dimension_switch_event.AddListener(swap_dimension_action);
        reset_dimension_action += resetDimension;
        GameManager.reset_switch_state.AddListener(reset_dimension_action);
    }

    void OnDestroy()
    {
        DimensionSwitch.dimension_switch_event.RemoveListener(swap_dimension_action);
        GameManager.reset_switch_state.RemoveListener(reset_dimension_action);
    }

    // Update is called once per frame
    void Update()
    {
        // Only x movement reaches the layers; vertical camera movement is ignored.
        if(camLastPosition != cameraTransform.position)
        {
            float xDiff = cameraTransform.position.x - camLastPosition.x;
            UpdateLayers(xDiff);
        }
        camLastPosition = cameraTransform.position;
    }

    private void resetDimension() {
        foreach (ParallaxLayer layer in parallaxLayers)
        {
            layer.SwitchDimension(false);
            lightDimension = false;
        }
    }

    private void UpdateLayers(float xDiff)
    {
        foreach(ParallaxLayer layer in parallaxLayers)
        {
            layer.UpdatePosition(xDiff);
        }
    }

    public void SwitchDimension(bool toLight) {
        foreach(ParallaxLayer layer in parallaxLayers) {
            layer.SwitchDimension(toLight);
        }
    }

    /// <summary>
    /// Passes straight to each layer; only tiles that blend through _Blend change, and they change
    /// with no transition.
    /// </summary>
    public void SwitchDimensionImmediately(bool toLight) {
        foreach(ParallaxLayer layer in parallaxLayers) {
            layer.SwitchDimensionImmediately(toLight);
        }
    }

    private void SwapDimension()
    {
        lightDimension = !lightDimension;
        SwitchDimension(lightDimension);
    }

}
