// Stand-in for ProCamera2D's forward-focus extension (the camera package is not on this machine):
// holds the focus amounts the game sets.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DForwardFocus : MonoBehaviour
    {
        public float TopFocus;
        public float BottomFocus;
    }
}
