// Stand-in for ProCamera2D's camera component (the camera package is not on this machine): the
// scene's instance, which can be switched off and jumped to a point; it follows nothing by itself.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        private static ProCamera2D instance;

        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ProCamera2D>();
                }
                return instance;
            }
        }

        // Moves the camera's x and y there at once; depth is kept.
        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
        {
            transform.position = new Vector3(cameraPos.x, cameraPos.y, transform.position.z);
        }
    }
}
