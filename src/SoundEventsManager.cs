/*
 * Plays the menu-cycle sound from OnMenuCycle only when Unity's Mouse X or Mouse Y axis is
 * non-zero.
 */
using UnityEngine;

public class SoundEventsManager : MonoBehaviour
{
    public void OnMenuCycle()
    {
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            SoundManager.PlaySound("SFX_Menu_Cycle");
        }
    }
}
