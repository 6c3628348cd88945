/*
 * A creature agent that takes its CreatureRenderer from the game controller in initState and
 * blends to named animations using the Default skin.
 */
using UnityEngine;

public class DPSCharacterAgent : CreatureGameAgent
{
    protected CreatureRenderer creature_renderer;

    public override void initState()
    {
        creature_renderer = game_controller.creature_renderer;
    }

    /// <summary>
    /// Leaves the renderer looping and playing forward, then blends over 0.1.
    /// </summary>
    public virtual void SwitchAnimation(string animation){
        creature_renderer.counter_clockwise = true;
        creature_renderer.should_loop = false;
        creature_renderer.should_loop = true;
        creature_renderer.counter_clockwise = false;
        creature_renderer.BlendToAnimation(animation, 0.1f);
        creature_renderer.EnableSkinSwap("Default", true); 
    }
}
