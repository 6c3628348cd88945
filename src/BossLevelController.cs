using UnityEngine;

/// <summary>
/// Waypoints must be sorted by ascending x. Clamping uses the first and last, and segment lookup
/// stops at the first waypoint past the position.
/// </summary>
public class BossLevelController : MonoBehaviour
{

    /// <summary>
    ///     Reference to our level waypoints we calculate our height
    /// </summary>
    public Transform[] wayPoints;

    /// <summary>
    ///     Level triggers for runtime dynamics
    /// </summary>
    public LevelTriggerObject[] triggers;

    /// <summary>
    ///     Mapped for runtime
    /// </summary>
    public int CurrentWaypoint { get; set; }


    /// <summary>
    ///     Updates and checks if we triggered a level event
    /// </summary>
    /// <param name="x">X position of our boss</param>
    public void UpdateTriggerEvents(float x)
    {
        // Each trigger fires once, when x reaches its TriggerPoint, until ResetController. Several
        // can fire in the same frame, in array order.
        for (var i = 0; i < triggers.Length; i++)
        {
            if (triggers[i].IsTriggered)
            {
                continue;
            }

            if (x < triggers[i].TriggerPoint)
            {
                continue;
            }

            OnLevelTrigger(triggers[i]);
        }
    }

    /// <summary>
    ///     Resets the level triggers.
    /// </summary>
    public void ResetController()
    {
        for (var i = 0; i < triggers.Length; i++)
        {
            // Resets the nested trigger field; IsTriggered is expected to follow from it.
            triggers[i].trigger.Reset();
        }
    }

    /// <summary>
    ///     Update where we are on the waypoints we should clamp
    /// </summary>
    /// <param name="position">Position of our target</param>
    public void UpdateWaypointPosition(Vector3 position)
    {
        // Sets the index of the last waypoint whose x is at or below position.x. With waypoints at
        // x 0, 10, 20 and position 12, the result is 1.
        CurrentWaypoint = 0;

        for (var i = 0; i < wayPoints.Length; i++)
        {
            //we found our height point so let's break!
            if (position.x < wayPoints[i].position.x)
            {
                break;
            }

            CurrentWaypoint = i;
        }

        // Only takes effect with an empty array, where the clamp to -1 leaves 0.
        CurrentWaypoint = Mathf.Clamp(CurrentWaypoint, 0, wayPoints.Length - 1);

        // Reaching the last waypoint's x ends the boss's path.
        if (CurrentWaypoint == wayPoints.Length - 1 && BossCharacterController.currentBoss != null)
        {
            BossCharacterController.currentBoss.OnReachedEndOfPath();
        }
    }

    /// <summary>
    ///     Clamps a X position to our points
    /// </summary>
    /// <param name="x">The x parameter.</param>
    public float ClampX(float x)
    {
        var min = wayPoints[0].position.x;
        var max = wayPoints[wayPoints.Length - 1].position.x;

        return Mathf.Clamp(x, min, max);
    }

    /// <summary>
    ///     Returns an updated Y position lerped between our waypoint points
    /// </summary>
    public float GetYPosition(Vector3 currentPosition)
    {
        //on the last waypoint there is no next point to lerp towards
        if (CurrentWaypoint >= wayPoints.Length - 1)
        {
            return wayPoints[CurrentWaypoint].position.y;
        }

        //get our two points we lerp between
        var point1 = wayPoints[CurrentWaypoint].position.x;
        // The line above returns first on the last waypoint, so CurrentWaypoint + 1 is always a
        // valid index here.
        var point2 = wayPoints[CurrentWaypoint + 1].position.x;

        //return the actual lerp so we get the Y position based on our percent of distance
        var percent = Helper.PercentWithinRange(point1, point2, currentPosition.x);
        // With waypoints at (0,0) and (10,4) and x equal to 5, this gives a y of 2, assuming the
        // helper returns the fraction of the way from point1 to point2.
        return Vector2.Lerp(wayPoints[CurrentWaypoint].position, wayPoints[CurrentWaypoint + 1].position, percent).y;
    }

    void OnDrawGizmos()
    {
        DrawWaypoints();
        DrawTriggers();
    }

    void DrawTriggers()
    {
        if (triggers == null)
        {
            return;
        }

        Gizmos.color = Color.red;

        for (var i = 0; i < triggers.Length; i++)
        {
            var x = triggers[i].TriggerPoint;
            Gizmos.DrawLine(new Vector3(x, -1000f), new Vector3(x, 1000f));
        }
    }

    void DrawWaypoints()
    {
        if (wayPoints == null)
        {
            return;
        }

        for (var i = 0; i < wayPoints.Length; i++)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(wayPoints[i].position, .5f);

            if (i + 1 >= wayPoints.Length)
            {
                continue;
            }

            Gizmos.color = Color.green;
            Gizmos.DrawLine(wayPoints[i].position, wayPoints[i + 1].position);
        }
    }

    void OnLevelTrigger(LevelTriggerObject trigger)
    {
        // Marked before dispatch, so a failure in an action does not retrigger the same trigger.
        trigger.IsTriggered = true;

        switch (trigger.TriggerType)
        {

            case LEVEL_TRIGGER_TYPE.SPAWN_POOLED_OBJECT:
                PoolingManager.GetObject(trigger.Param, trigger.PositionParam);
                break;
            case LEVEL_TRIGGER_TYPE.BOSS_SPAWN_MISSILE:
                if (BossCharacterController.currentBoss != null)
                {
                    BossCharacterController.currentBoss.SpawnMissile(trigger.Param);
                }

                break;
            case LEVEL_TRIGGER_TYPE.BOSS_PLAY_ANIMATION:
                if (BossCharacterController.currentBoss != null)
                {
                    BossCharacterController.currentBoss.SetAnimation(trigger.Param);
                }

                break;
            case LEVEL_TRIGGER_TYPE.BOSS_FIRE_LAZOR:
                if (BossCharacterController.currentBoss != null)
                {
                    BossCharacterController.currentBoss.FireLazor(trigger.Param);
                }

                break;
            case LEVEL_TRIGGER_TYPE.BOSS_IN:
                if (BossCharacterController.currentBoss != null)
                {
                    BossCharacterController.currentBoss.bossIn = true;
                }

                break;
            case LEVEL_TRIGGER_TYPE.BOSS_OUT:
                if (BossCharacterController.currentBoss != null)
                {
                    BossCharacterController.currentBoss.bossIn = false;
                }

                break;
            default:
                break;
        }
    }
}
