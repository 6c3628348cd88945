/*
 * Unity component that adds no fields, methods or behaviour to its GameObject.
 */
using UnityEngine;

public class SmallPlatformCollision : MonoBehaviour
{

}
