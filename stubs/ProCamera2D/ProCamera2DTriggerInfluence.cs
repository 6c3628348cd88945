// Stand-in for ProCamera2D's trigger-influence extension and its TriggerShape enum (the camera
// package is not on this machine): holds the shape, mode and influence the level loader sets.
// Level files name the values (TriggerBox parses them with Enum.Parse).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum TriggerShape
    {
        CIRCLE,
        RECTANGLE
    }

    public class ProCamera2DTriggerInfluence : MonoBehaviour
    {
        public enum TriggerInfluenceMode
        {
            ExclusiveInfluence,
            BlendInfluence
        }

        public TriggerShape TriggerShape;
        public float ExclusiveInfluencePercentage;
        public TriggerInfluenceMode Mode;
    }
}
