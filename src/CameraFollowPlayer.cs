using UnityEngine;

/// <summary>
/// Follows the player horizontally at a height fixed at start.
/// </summary>
public class CameraFollowPlayer : MonoBehaviour
{
    float yOffset;
    GameObject player;
    GameObject world_tile;
    private float player_offset;
    private float border_offset;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (player == null)
        {
            Debug.LogWarning("There is no player in the scene - aborting camera follow function");
            enabled = false;
            return;
        }
        // The height is taken once, 4 units above the player's starting y, so later jumps do not
        // move the camera vertically.
        yOffset = player.transform.position.y + 4f;
    }

    private void LateUpdate()
    {
        //Don't do anything if we don't have access to the player
        if (player == null)
        {
            Debug.LogWarning("Camera follow has not been initialised - aborting Camera follow function");
            enabled = false;
            return;
        }
        transform.position = new Vector3(player.transform.position.x, yOffset, -10); // Camera's z must be - to see stuff in 2D space
    }
}
