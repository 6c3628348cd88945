/*
 * Casts a ray to the right against the Floor layers each frame. If it stays blocked for timeValue
 * seconds (0.5 by default), the object deactivates itself and fires the shared static obstacle
 * event.
 */
using UnityEngine;
using UnityEngine.Events;


public class Player_Collision_Check : MonoBehaviour
{
    public static UnityEvent player_collide_with_obstacle_event = new UnityEvent();
    public LayerMask Floor;
    public float range = .6f , timeValue;
    private float time = .5f;
    bool colliding = false;
    void Start()
    {
        // Keeps the starting countdown length so it can be restored after a hit or once the path
        // is clear.
        timeValue = time;
    }
    // Update is called once per frame
    void Update()
    {
        if (colliding)
        {    
            ColTrue();
        }
        // Checked after ColTrue, so the countdown begins on the frame after the first hit.
        if (Physics2D.Raycast(transform.position, Vector2.right, range, Floor))
        {
            colliding = true;
        }
        else
        {
            colliding = false;
            // A clear frame resets the countdown, so the block must last unbroken for the full
            // time.
            time = timeValue;
        }
    }

    void ColTrue()
    {
        time -= Time.deltaTime;
        if (time <= 0f)
        { if (Physics2D.Raycast(transform.position, Vector2.right, range, Floor))
            {
                Debug.Log("collision");
                time = timeValue;
                gameObject.SetActive(false);
                player_collide_with_obstacle_event.Invoke();
            }
            else
            {
                colliding = false;
            }
        }
    }
}
