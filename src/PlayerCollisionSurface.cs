/*
 * Tracks contact with trigger colliders tagged CollisionZone: has_collided is set on entry,
 * is_colliding on each stay, and exiting any tagged zone clears both, even if another still
 * overlaps.
 */
using UnityEngine;

public class PlayerCollisionSurface : MonoBehaviour
{
    public bool has_collided;
    public bool is_colliding;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("CollisionZone"))
        {
            has_collided = true;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("CollisionZone"))
        {
            is_colliding = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("CollisionZone"))
        {
            has_collided = false;
            is_colliding = false;
        }
    }
}
