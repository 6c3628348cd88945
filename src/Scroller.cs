using UnityEngine;

public class Scroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Gravity is set globally for every 2D body, not just this object, and stays in effect
        // after this object is gone.
        Physics2D.gravity = new Vector2(0f, -2000f);
        MovementData.SetMoveData("horizontal_speed", 6f, true);
    }

    // Update is called once per frame
    void Update()
    {
        // Horizontal speed is re-read every frame so a changed value in MovementData takes effect
        // at once; vertical velocity is left to physics.
        Rigidbody2D rbd = GetComponent<Rigidbody2D>();
        rbd.velocity = new Vector2(MovementData.GetMoveData("horizontal_speed"), rbd.velocity.y);
    }
}
