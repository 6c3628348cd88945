/*
 * A character agent that turns on its Default skin swap at init and does nothing on each step.
 */
using UnityEngine;

public class SwapProfessorAgent : DPSCharacterAgent
{
    public override void initState()
    {
        base.initState();
        creature_renderer.EnableSkinSwap("Default", true);
    }

    public override void updateStep()
    {
    }
}
