using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Updates SurfaceCollision from the overlap boxes each frame.
/// </summary>
public class WorldCollision : MonoBehaviour
{
    public Dictionary<string, PlayerCollisionSurface> active_collisions;


    // Start is called before the first frame update
    void Start()
    {
        this.active_collisions = new Dictionary<string, PlayerCollisionSurface>();
    }

    /// <summary>
    /// Check for raycast ontrigger enter with collsions
    /// </summary>
    /// <param name="collision">Detect collisions between the GameObjects' Colliders.</param>
    private void RayCastOnEnter(Collision2D collision)
    {
        // The raycast result list must hold at least four values, ordered right, left, top, floor.
        List<bool> results = GetComponent<CollisionRaycast>().returnRaycastIntersect();
        SurfaceCollision.CalculateSurfaceCollision(results[0], results[1], results[2], results[3]);
    }

    /// <summary>
    /// Check for triggers onTriggerEnter with collisions
    /// </summary>
    /// <param name="collision">Detect collisions between the GameObjects' Colliders.</param>
    private void TriggerOnEnter(Collision2D collision)
    {
        // Quits without touching the surface state when no CollisionTriggers component exists.
        if (GetComponent<CollisionTriggers>())
        {
            List<bool> results = GetComponent<CollisionTriggers>().returnTriggerIntersects();
            SurfaceCollision.CalculateSurfaceCollision(results[0], results[1], results[2], results[3]);
        }
    }


    /// <summary>
    /// Check for raycast ontrigger stay with collisions
    /// </summary>
    /// <param name="collision">Detect collisions between the GameObjects' Colliders.</param>
    private void RayCastOnStay(Collision2D collsion)
    {
        List<bool> results = GetComponent<CollisionRaycast>().returnRaycastIntersect();
        SurfaceCollision.CalculateSurfaceCollision(results[0], results[1], results[2], results[3]);

    }

    void Update()
    {
        // Boxes are cleared before each query so results from the last frame do not carry over.
        this.GetComponent<CollisionOverlapBox>().boxes.Clear();
        List<bool> results = this.GetComponent<CollisionOverlapBox>().returnBoxesOverlap();
        // Side contacts are always passed as false, so only TOP, FLOOR or NONE can come out of
        // this per-frame pass.
        SurfaceCollision.CalculateSurfaceCollision(false, false, results[2], results[3]);

        if (SurfaceCollision.surface_hit.Equals(SurfaceCollision.SURFACE_HIT.NONE))
        {
            SurfaceCollision.surface_hit = SurfaceCollision.SURFACE_HIT.NONE;
        }
    }
}
