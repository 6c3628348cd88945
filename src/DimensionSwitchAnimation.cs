/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class DimensionSwitchAnimation:MonoBehaviour
{
    void Start(){}

    void Update(){}
}
