// Stand-in for the boss laser asset's LaserController2D (the asset is not on this machine):
// nothing is drawn; each laser phase asked of it is printed through HostLog ("Laser").
using UnityEngine;

public class LaserController2D : MonoBehaviour
{
    public void OnChargeLaser()
    {
        HostLog.Print("Laser", "charge");
    }

    public void OnLaserAlive()
    {
        HostLog.Print("Laser", "alive");
    }

    public void OnFireLaser()
    {
        HostLog.Print("Laser", "fire");
    }

    public void OnStopLaser()
    {
        HostLog.Print("Laser", "stop");
    }
}
