/*
 * Exposes a TriggerEvent's data through properties; the trigger point is this object's x position,
 * and IsTriggered writes through to the event.
 */
using UnityEngine;

public class LevelTriggerObject : MonoBehaviour
{
    public TriggerEvent trigger;

    public float TriggerPoint { get { return transform.position.x; } }
    public bool IsTriggered { get { return trigger.IsTriggered; } set { trigger.IsTriggered = value; } }
    public LEVEL_TRIGGER_TYPE TriggerType { get { return trigger.type; } }
    public string Param { get { return trigger.param; } }
    public Vector2 PositionParam { get { return trigger.positionParam; } }
}
