// Stand-in for the Creature animation runtime's CreatureRenderer (the runtime is not on this
// machine): nothing is drawn; it prints each animation and skin asked of it
// through HostLog ("Animation").
using UnityEngine;

public class CreatureRenderer : MonoBehaviour
{
    public bool should_loop = true;
    public bool counter_clockwise;
    public float local_time_scale = 1f;

    public void BlendToAnimation(string animation_name, float blend_delta = 0.1f)
    {
        HostLog.Print("Animation", gameObject.name + " " + animation_name + (should_loop ? " loop" : ""));
    }

    public void EnableSkinSwap(string swap_name_in, bool active)
    {
        HostLog.Print("Animation", gameObject.name + " skin " + (active ? swap_name_in : "off"));
    }
}
