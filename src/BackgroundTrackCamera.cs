using UnityEngine;

/// <summary>
/// Keeps the background locked to the camera in x and y at a fixed depth of 2.
/// </summary>
public class BackgroundTrackCamera : MonoBehaviour
{
    GameObject world_camera;
    Camera world_camera_component;
    // Start is called before the first frame update
    void Start()
    {
        world_camera = GameObject.FindGameObjectWithTag("MainCamera");
        world_camera_component = world_camera.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Uses the camera's current position every frame, so the background never lags behind it.
        transform.position = new Vector3(world_camera_component.transform.position.x, world_camera_component.transform.position.y, 2);
    }
}
