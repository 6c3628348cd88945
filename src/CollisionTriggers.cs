using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects child PlayerCollisionSurface triggers keyed by GameObject name for side checks.
/// </summary>
public class CollisionTriggers : MonoBehaviour
{
    // reference to all the child trigger boxes
    public static Dictionary<string, PlayerCollisionSurface> active_collisions;

    // Start is called before the first frame update
    void Start()
    {
        // instantiate dict
        active_collisions = new Dictionary<string, PlayerCollisionSurface>();

        PlayerCollisionSurface[] collisions = GetComponentsInChildren<PlayerCollisionSurface>();
        foreach(PlayerCollisionSurface collision in collisions)
        {
            // Add throws on a duplicate name, so each child surface needs a unique name.
            active_collisions.Add(collision.gameObject.name, collision);
        }

        // errors if there is no player collision surfaces found on the child components
        if (active_collisions.Count == 0)
        {
            ConsoleManager.LogError("Did not detect any PlayerCollisionSurfaces on this gameobject");
        }

        // log error if not all 4 colliders were found
        if (4 != active_collisions.Count)
        {
            ConsoleManager.LogError("Was expecting to find four PlayerCollisionSurfaces, instead found: " + active_collisions.Count);
        }
    }

    public List<bool> returnTriggerIntersects()
    {
        // trigger collisions return true for is_colliding (changes as the collider collides with objects) and has_collided (stays as a latch variable once aggregation is met)
        bool right_side_collides = (active_collisions["RightCollision"].is_colliding || active_collisions["RightCollision"].has_collided);
        bool left_side_collides = (active_collisions["LeftCollision"].is_colliding || active_collisions["LeftCollision"].has_collided);
        bool top_side_collides = (active_collisions["TopCollision"].is_colliding || active_collisions["TopCollision"].has_collided);
        bool bottom_side_collides = (active_collisions["BottomCollision"].is_colliding || active_collisions["BottomCollision"].has_collided);

        // return
        List<bool> collisions = new List<bool>();
        collisions.Add(right_side_collides);
        collisions.Add(left_side_collides);
        collisions.Add(top_side_collides);
        collisions.Add(bottom_side_collides);

        return collisions;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
