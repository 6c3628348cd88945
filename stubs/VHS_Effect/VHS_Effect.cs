// Stand-in for the VHS_Effect camera image effect (the asset is not on this machine): nothing is
// drawn; the game only switches it on and off.
using UnityEngine;

public class VHS_Effect : MonoBehaviour
{
}
