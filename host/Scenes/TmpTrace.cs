using UnityEngine;
public class TmpTrace : MonoBehaviour
{
    float next;
    void Update()
    {
        if (Time.time < next) return;
        next = Time.time + 0.1f;
        var p = transform.position; var r = GetComponent<Rigidbody2D>();
        HostLog.Print("Trace", string.Format("t={0:F2} x={1:F2} y={2:F2} vy={3:F2} {4} {5} g={6}", Time.time, p.x, p.y, r.velocity.y, r.bodyType, DimensionSwitch.current_world_dimension_state, GetComponent<MovementController>().IsGrounded));
    }
}
