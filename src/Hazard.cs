/*
 * Raises one shared static event when an object tagged Player enters any hazard's trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class Hazard : MonoBehaviour
{
    public static UnityEvent player_collide_with_hazard_event = new UnityEvent();

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) {return;} // only respond to collisions with player
        player_collide_with_hazard_event.Invoke();
    }
}
