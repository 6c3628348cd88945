/*
 * An agent that plays clips named by an animation word plus characterName and swaps to the skin
 * named by that same word.
 */
using UnityEngine;

public class SwapLordSkerAgent : CreatureGameAgent
{
    public string characterName = "LordSker";
    
    public override void initState()
    {

    }

    public override void updateStep()
    {

    }

    public void SetAnimation(string animation)
    {
        var cr = this.game_controller.creature_renderer;
        cr.counter_clockwise = true;
        cr.should_loop = true;
        cr.counter_clockwise = false;
        // For example, "Idle" blends to "Idle LordSker" over 0.1 and enables the "Idle" skin.
        cr.BlendToAnimation(animation + " " + this.characterName, 0.1f);
        cr.EnableSkinSwap(animation, true); 
    }
}
