/*
 * Draws editor gizmos for a level: a red horizontal line at killY and a yellow vertical line at
 * each trigger's x position.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameplayLevelBake : MonoBehaviour
{
    public List<TriggerEvent> levelTriggers = new List<TriggerEvent>();
    public int killY;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Spans x from -1000 to 1000 at the kill height.
        Gizmos.DrawLine(new Vector3(-1000, killY), new Vector3(1000, killY));

        Gizmos.color = Color.yellow;
        for (int i = 0; i < levelTriggers.Count; i++)
        {
            Gizmos.DrawLine(new Vector3(levelTriggers[i].triggerPoint, -1000), new Vector3(levelTriggers[i].triggerPoint, 1000));
        }
    }
}
