using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Put on spikes by ObstacleBuilder. Touching one tells every listener that the player hit an
/// obstacle, unless the player wears the bubble shield, which the touch takes instead.
/// </summary>
public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// Static, so listeners hear touches from every obstacle in the scene.
    /// </summary>
    public static UnityEvent player_collide_with_obstacle_event = new UnityEvent();

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) { return; }
        PowerUpManager powerUps = other.GetComponent<PowerUpManager>();
        if (powerUps != null && powerUps.HasShield())
        {
            powerUps.RemoveShield();
            return;
        }
        player_collide_with_obstacle_event.Invoke();
    }
}
