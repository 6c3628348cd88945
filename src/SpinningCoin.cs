/*
 * Spins the coin about its vertical axis each physics step, faster after collection; enabling
 * resets the rotation and the flag.
 */
using UnityEngine;

public class SpinningCoin : MonoBehaviour
{
    public bool wasCollected;
    private Vector3 savedPosition;

    void OnEnable()
    {
        transform.rotation = Quaternion.identity;
        wasCollected = false;
    }

    void FixedUpdate()
    {
        transform.Rotate(Vector3.up, wasCollected ? 10f: 1.5f);
    }
}
