// Stand-in for the boss laser asset's LaserController2D (the asset is not on this machine):
// nothing is drawn; it records the laser phase last asked of it.
using UnityEngine;

public class LaserController2D : MonoBehaviour
{
    public string HostState { get; private set; } = "Stopped";

    public void OnChargeLaser()
    {
        HostState = "Charging";
    }

    public void OnLaserAlive()
    {
        HostState = "Alive";
    }

    public void OnFireLaser()
    {
        HostState = "Firing";
    }

    public void OnStopLaser()
    {
        HostState = "Stopped";
    }
}
